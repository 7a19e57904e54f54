/*
 * Runs a minigun gunner's firing animation. FuryOn and FuryOff start and stop the sustained fire
 * sound and the "Shooting" flag, and FuryOff also lets the barrel smoke play for SmokeTimer
 * seconds. Each call to Shoot damages the player, with a heavier hit on every fifth shot.
 */
using UnityEngine;

public class TalibAnimMiniGunShoot : MonoBehaviour {
	/// <summary>
	/// Shot count at which Shoot deals its heavier 17 damage and resets the counter.
	/// </summary>
	const int CRITICAL_SHOOT_NUMBER = 5;
	[SerializeField]
	private Animator anim;
	public ParticleSystem Smoke;

	Animator animator;
	TalibMinigunRotate talib_rotate;
	HammerSparks hammer_sparks;
	bool fury;
	int shootNum = 0;
	HPindicatorAndDie player;
	TalibsFireSoundsPlayer fireSound;
	public float SmokeTimer = 10f;

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		Smoke.Stop ();
		animator = GetComponent<Animator> ();
		talib_rotate = GetComponentInParent<TalibMinigunRotate> ();
		hammer_sparks = GameObject.Find ("Humvee").GetComponent<HammerSparks> ();
		player = FindObjectOfType<HPindicatorAndDie> ();
		if (GetComponent<SoundPlayer> () == null) {
			gameObject.AddComponent <SoundPlayer>();
		}
	}

	public void FuryOn() {
	    // Swallows MissingReferenceException so a call that arrives after parts of the object are
	    // gone does not throw.
	    try {
	        fury = true;
	        gameObject.GetComponent<AudioSource>().Play();
	        animator.SetBool("Shooting", true);
	        gameObject.GetComponent<MiniGunAnimFire>().Fire2();
	    } catch (MissingReferenceException) {
	    }
	}

	public void FuryOff() {
        gameObject.GetComponent<AudioSource>().Stop();
        fury = false;
		ShootStop ();
		Smoke.Play ();
		// StopSmoke runs SmokeTimer seconds later through a name-based Invoke, so renaming that
		// method breaks the call.
		Invoke ("StopSmoke", SmokeTimer);
	}

	public void DestroySoldier() {
		Destroy (gameObject);
	}

	public void Shoot() {
		fireSound.Mgun();
		gameObject.GetComponent<MiniGunAnimFire>().Fire();
		shootNum++;
		// Shots 1 to 4 deal 10 with the true flag and sparks, and shot 5 deals 17 with no sparks.
		if (shootNum == CRITICAL_SHOOT_NUMBER) {
			shootNum = 0;
			player.Damage (17);
		} else {
			hammer_sparks.SparksFury (transform.position.x - talib_rotate.GetAngle ());
			player.Damage (10, true);
		}
	}

	void StopSmoke() {
		Smoke.Stop ();
	}

	public void ShootStop() {
		// While fury is on, the "Shooting" flag stays set.
		if (!fury)
			animator.SetBool ("Shooting", false);
	}
}
