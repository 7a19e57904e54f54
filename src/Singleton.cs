/*
 * Gives lazy access to one instance of T: Instance returns a T found in the scene, or creates a
 * cube, adds T, and removes its renderer and collider.
 */
using UnityEngine;

using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T instance;
	protected static bool instantiated = false;

	public static T Instance {
		get {
			CreateInstance ();
			return instance;
		}
	}

	public static void CreateInstance() {
		if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));

				if (instance == null) {
					// Set only when the instance is created here.
					instantiated = true;
					instance = GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<T>();
					instance.gameObject.name = instance.GetType().ToString();
					instance.transform.position = Vector3.zero;
					Destroy(instance.GetComponent<MeshRenderer>());
					Destroy(instance.GetComponent<Collider>());
				}
			}
	}

	public static bool IsInstantiated() {
		return instantiated;
	}
}
