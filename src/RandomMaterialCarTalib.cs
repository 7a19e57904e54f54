/*
 * Picks one material by weighted chance when the object starts and applies it to the child
 * "FRWhiB".
 */
using UnityEngine;

public class RandomMaterialCarTalib : MonoBehaviour
{
	[SerializeField]
	private Material[] random_material;
	[SerializeField]
	private int[] procent;

	void Start()
	{
		print("start skin");
		int procent_sum = 0;
		foreach (var pr in procent)
		{
			procent_sum += pr;
		}
		// With weights 70 and 30, rand is 0–99; values 0–69 pick material 0 and 70–99 pick
		// material 1.
		int rand = Random.Range(0, procent_sum);
		procent_sum = 0;
		for (int i = 0; i < procent.Length; i++)
		{
			procent_sum += procent[i];
			if (rand < procent_sum)
			{
				GameObject buff = transform.Find("FRWhiB").gameObject;
				buff.GetComponent<MeshRenderer>().material = random_material[i];
				break;
			}
		}
	}
}
