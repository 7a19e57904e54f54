/*
 * Exposes one method, Exit, which quits the running application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	public void Exit()
	{
		Application.Quit();
	}
}
