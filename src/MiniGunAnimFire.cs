/*
 * Fire and Fire2 each clone their effect prefab and attach the clone to fire_point, so it appears
 * at that point and moves with it.
 */
using UnityEngine;

public class MiniGunAnimFire : MonoBehaviour
{
	[SerializeField]
	private Transform fire_point;
	[SerializeField]
	private GameObject fire;
	[SerializeField]
	private GameObject fire2;
	[SerializeField]
	private GameObject trasser;

	public void Fire()
	{
		GameObject fire_clone = Instantiate(fire);
		// SetParent keeps the world position by default, which is why the local position and
		// rotation are reset afterward.
		fire_clone.transform.SetParent(fire_point);
		fire_clone.transform.localPosition = Vector3.zero;
		fire_clone.transform.localRotation = Quaternion.identity;
	}

	public void Fire2()
	{
		GameObject fire_clone = Instantiate(fire2);
		fire_clone.transform.SetParent(fire_point);
		fire_clone.transform.localPosition = Vector3.zero;
		fire_clone.transform.localRotation = Quaternion.identity;
	}
}
