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
		int rand_v = 0;
		foreach (var pr in procent)
		{
			rand_v += pr;
		}
		int rand = Random.Range(0, rand_v);
		rand_v = 0;
		for (int i = 0; i < procent.Length; i++)
		{
			rand_v += procent[i];
			if (rand < rand_v)
			{
				GameObject buff = transform.Find("FRWhiB").gameObject;
				buff.GetComponent<MeshRenderer>().material = random_material[i];
				break;
			}
		}
	}
}
