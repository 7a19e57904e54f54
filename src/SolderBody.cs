/*
 * Finds the chase scene manager on the named canvas at Start. ReloadScene runs the manager's
 * reload coroutine on this object, so disabling or destroying this object stops it.
 */
using UnityEngine;

public class SolderBody : MonoBehaviour
{
	private ManagedChaseScene managedChaseScene;

	private void Start()
	{
		managedChaseScene = GameObject.Find("Canvas_5475269").GetComponent<ManagedChaseScene>();
	}

	public void ReloadScene()
	{
		StartCoroutine(managedChaseScene.ReloadScene());
	}

}
