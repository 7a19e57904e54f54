/*
 * Toggles the player between hidden and exposed in the car on cover input and keeps AIM, the
 * animation and the HP indicator in step. Hiding takes effect at once. Rising clears hide at once,
 * but aim and the HP indicator learn of it only after OutCar's 1-second delay. A reload runs only
 * while hidden and not rising, and cover changes are ignored until it finishes.
 */
using System.Collections;

using UnityEngine;

public class PlayerInCarPostionController : MonoBehaviour
{
	private AIM aim;
	private bool hide;
	private AnimSolider anim_solider;
	private Coroutine out_play;
	private Coroutine reload;
	private AimCursor aim_cursor;
	private HPindicatorAndDie hp_indicator;
	private ManagedChaseScene managedChaseScene;

	private void Start()
	{
		// Both lookups use a canvas found by name, and they must finish before any input event
		// arrives.
		managedChaseScene = GameObject.Find("Canvas_5475269").GetComponent<ManagedChaseScene>();
		hp_indicator = GameObject.Find("Canvas_5475269").GetComponent<HPindicatorAndDie>();
		aim = GetComponent<AIM>();
		anim_solider = GetComponent<AnimSolider>();
		aim_cursor = GetComponent<AimCursor>();
		DorvoTec.InputManager.onReload += Rel;
		DorvoTec.InputManager.onCover += Cover;
	}

	void OnDisable()
	{
		// Removes the handlers that Start added to the static input events.
		DorvoTec.InputManager.onReload -= Rel;
		DorvoTec.InputManager.onCover -= Cover;
	}

	private void Cover()
	{
		if (!hide)
		{
			Down();
		}
		else
		{
			Up();
		}
	}

	private void Rel()
	{
		if (hide && reload == null && out_play == null)
		{
			reload = StartCoroutine(Reload());
		}
	}
		
	private void Up()
	{
		if (reload == null && hide)
		{
			hide = false;
			anim_solider.SetHideInHammer(false);
			out_play = StartCoroutine(OutCar());
		}
	}
		
	private void Down()
	{
		if (reload == null && !hide)
		{
			// Cancels a pending OutCar so that its delayed exposure cannot override the new hidden
			// state.
			if (out_play != null)
			{
				StopCoroutine(out_play);
				out_play = null;
			}
			hide = true;
			aim.SetHide(hide);
			anim_solider.SetHideInHammer(true);
			hp_indicator.SetHide(hide);
		}
	}

	public bool GetHide()
	{
		return hide;
	}

	public void HideinCar()
	{
		anim_solider.SetHideInHammer(true);
		managedChaseScene.RecoveryWaiting();
	}

	#region Courutines

	private IEnumerator Reload()
	{
		// Reload tells the scene manager at the start and at the end, so the waiting prompt is
		// pushed back while reloading.
		managedChaseScene.RecoveryWaiting();
		managedChaseScene.CountBullet(10);
		var time_reload = 2f;
		var timer = time_reload;
		while (timer > 0)
		{
			// The cursor frame rises from 0 to 20 as the 2-second timer runs down; halfway, with
			// timer 1, it is 20 − 10 = 10.
			aim_cursor.UpdateCursorImage(20 - (int)(20 * (timer / time_reload)));
			yield return null;
			timer -= Time.deltaTime;
		}
		aim.ReloadFull();
		managedChaseScene.RecoveryWaiting();
		reload = null;
	}

	IEnumerator OutCar()
	{
		yield return new WaitForSeconds(1f);
		hide = false;
		hp_indicator.SetHide(hide);
		aim.SetHide(hide);
		out_play = null;
	}
	#endregion
}
