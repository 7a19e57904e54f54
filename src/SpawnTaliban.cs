using UnityEngine;

public class SpawnTaliban : MonoBehaviour
{
	[SerializeField]
	private Vector3 spawn = Vector3.zero;
	[SerializeField]
	private Vector3 spawn_rt = Vector3.zero;
	private Quaternion spawn_r = Quaternion.identity;

	/// <summary>
	/// Clones the given prefab under this transform at the serialized local offset, with unit scale
	/// and the rotation from spawn_rt's Euler angles. It then hands the clone's TalibanSet.GetTalib
	/// result to this object's TalibanCarMove, so the prefab and this object must carry those
	/// components.
	/// </summary>
	public void Spawn(GameObject talibType)
	{
		spawn_r.eulerAngles = spawn_rt;
		GameObject talib = Instantiate(talibType);
		talib.transform.SetParent(transform);
		talib.transform.localPosition = spawn;
		talib.transform.localScale = Vector3.one;
		talib.transform.localRotation = spawn_r;
		GetComponent<TalibanCarMove>().SetAmounTalib(talib.GetComponent<TalibanSet>().GetTalib());
	}
}
