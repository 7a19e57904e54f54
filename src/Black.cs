/*
 * Once on start, makes every TextMesh found under Vopros_s_obj opaque black, then disables this
 * component.
 */
using UnityEngine;

public class Black : MonoBehaviour
{
	public GameObject Vopros_s_obj;
	void Start ()
	{
		TextMesh[] TextMesh_s = Vopros_s_obj.GetComponentsInChildren<TextMesh>();
		for (int i = 0; i < TextMesh_s.Length; i++)
		{
			TextMesh_s[i].GetComponent<Renderer>().material.color = new Color(0, 0, 0, 1);
		}
		enabled = false;
	}
	void Update ()
	{
	
	}
}
