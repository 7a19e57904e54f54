/*
 * Controls a driver enemy through the Animator integer "Vodila": EndShoot waits a random delay and
 * then picks shot pattern 1 or 2, or sets -5 once the magazine is empty. Reload refills the
 * magazine and restarts the cycle. Shoot spawns the muzzle effect and hurts the player on some
 * shots. Damage resets the scene's driver timer on every hit, and on death it notifies the car,
 * picks a death state and disables the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TalibDriverAnim : TalibanDamage {
	private Animator animator;
	[SerializeField]
	private float min_time_shoot;
	[SerializeField]
	private float max_time_shoot;
	[SerializeField]
	private Transform aim;
	[SerializeField]
	private GameObject fire_shoot_effect;
	[SerializeField]
	private bool shoot;
	private ManagedChaseScene managedChaseScene;
	[SerializeField]
	private HPindicatorAndDie playerHp;
	[SerializeField]
	private HammerSparks hammer_sparks;

	private int life = 350;
	private int max_bullet = 10;
	private int current_bullet = 10;

	private TalibsFireSoundsPlayer fireSound;

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		managedChaseScene = GameObject.Find ("Canvas_5475269").GetComponent<ManagedChaseScene> ();
		animator = GetComponent<Animator> ();
		playerHp = FindObjectOfType<HPindicatorAndDie> ();
	}

	public override void Helmet() {
		fireSound.Helmet();
	}

	public override void Damage(int damage, bool head) {
		if (head) {
			fireSound.Head();
		}
		// Runs on every hit, even after death.
		managedChaseScene.RecoveryDriverTimer ();
		life -= damage;
		if (life <= 0 && enabled) {
			// Awards the "deadeye" achievement only when a platform client exists.
			if (DorvoTec.CoreManager.platformClient != null) {
				DorvoTec.CoreManager.platformClient.Achieve ("deadeye");
			}
			GetComponentInParent<TalibanCarMove> ().DriverDestroy ();
			// Range(-2, 0) gives -2 or -1; negative values also block Shoot.
			animator.SetInteger ("Vodila", UnityEngine.Random.Range(-2, 0));
			animator.SetLayerWeight (0, 0);
			StopAllCoroutines ();
			enabled = false;
		}
	}

	public void OnShoot() {
		if (shoot) {
			animator.SetInteger ("Vodila", 1);
		}
	}

	public void EndShoot() {
		animator.SetInteger ("Vodila", 0);
		// -5 is the empty-magazine state.
		if (current_bullet <= 0) {
			animator.SetInteger ("Vodila", -5);
		} else {
			StartCoroutine (WaitForNextShoot (UnityEngine.Random.Range (min_time_shoot, max_time_shoot)));
		}
	}

	IEnumerator WaitForNextShoot(float wait) {
		yield return new WaitForSeconds (wait);
		// Integer Range(0, 2) picks pattern 1 or 2 with equal odds.
		switch (UnityEngine.Random.Range (0, 2)) {
		case 0:
			animator.SetInteger ("Vodila", 1);
			break;
		case 1:
			animator.SetInteger ("Vodila", 2);
			break;
		default:
			break;
		}
	}

	public void Shoot () {
		// Negative states mean dead or empty, so no effect spawns and no round is used.
		if (animator.GetInteger ("Vodila") < 0) {
			return;
		}
		GameObject bang = Instantiate (fire_shoot_effect, aim.position, aim.rotation);
		bang.GetComponent<effect_fire> ().SetScale (400);
		bang.transform.SetParent (aim);
		current_bullet--;

		// Rolls of 7, 8 or 9 out of 0 to 9 hit, a 30% chance of 5 damage.
		if (UnityEngine.Random.Range (0, 10) > 6) {
			playerHp.Damage (5);
		}
	}

	public void Reload() {
		current_bullet = max_bullet;
		EndShoot ();
	}
}
