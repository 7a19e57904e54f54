/*
 * Drives a rifle-armed enemy that keeps rotate_obj turned toward the object named "Father" and
 * fires on a random timer by setting the Animator integer "Talib" from 1 to -1 (crouched) or -2
 * (standing). Update then sets playAnim, which pauses the shot timer until the public
 * RecoveryDefaultState clears it; that method also uses the bullet count to start the Sitdown,
 * Getup or Reload coroutines. Those coroutines blend animator layer 1, ease the aim back to the
 * target and set enabled to true at the end. Fire plays the muzzle effect and rolls damage against
 * the player, and Damage counts down life until the death path runs once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Talib01Anim : TalibanDamage {
	[SerializeField]
	private Transform rotate_obj;
	private Transform aim_fire;
	private Animator animator;
	[SerializeField]
	private float minTimeShoot;
	[SerializeField]
	private float maxTimeShoot;
	private float timer_shoot;
	[SerializeField]
	private GameObject bang_fire;
	[SerializeField]
	private Transform weapon_aim;

	[SerializeField]
	private bool dead_mirror = false;
	[SerializeField]
	private HPindicatorAndDie playerHp;
	[SerializeField]
	private HammerSparks hammer_sparks;

	/// <summary>
	/// Bullet count at which RecoveryDefaultState toggles crouching; NextBulletSitdown picks it
	/// again after each toggle.
	/// </summary>
	private int nextSitdownBullet;
	private bool sitdown = false;
	/// <summary>
	/// Yaw in degrees at full layer-1 weight; at the 0.7 crouch weight the body turns 0.7 × 30 = 21
	/// degrees.
	/// </summary>
	private float sitdown_rotate = 30f;
	private float dampWeight = 0;
	/// <summary>
	/// True while a shot or reload plays; Update keeps aiming but skips the shot timer until
	/// RecoveryDefaultState clears it.
	/// </summary>
	private bool playAnim;
	/// <summary>
	/// Makes the no-target branch of Update change the animator speed only once.
	/// </summary>
	private bool updateClosed;

	public int life = 50;

	private int max_bullet = 10;
	private int bullet = 10;

	private TalibsFireSoundsPlayer fireSound;

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		enabled = true;
		transform.localRotation = Quaternion.Euler(0,0,0);
		animator = GetComponent<Animator> ();
		GameObject anim_operator = GameObject.Find ("Father");
		if (anim_operator != null) {
			aim_fire = anim_operator.transform;
		}
		timer_shoot = UnityEngine.Random.Range (minTimeShoot, maxTimeShoot);
		if (dead_mirror) {
			animator.SetBool ("mirror", true);
		}
		playerHp = FindObjectOfType<HPindicatorAndDie> ();
		hammer_sparks = FindObjectOfType<HammerSparks> ();
		// Layer 1 holds the crouch pose; it starts at zero and only Sitdown, Getup and GetuptTwo
		// blend it.
		animator.SetLayerWeight (1, 0);
		// Crouching needs a target; integer Random.Range(0, 2) returns 0 or 1, so this is an even
		// coin flip.
		if (aim_fire != null)
			if (UnityEngine.Random.Range (0, 2) == 1) {
				StartCoroutine (Sitdown());
			}
		// The integer upper bound is excluded, so the first magazine holds 2 to 9 rounds rather
		// than max_bullet.
		bullet = UnityEngine.Random.Range (2, max_bullet);
		NextBulletSitdown();
	}

	void NextBulletSitdown() {
		// Sets the next posture change 2 to 5 shots ahead and wraps it into the next magazine when
		// negative. Example: bullet 3 and a roll of 5 give -2, and adding 10 gives 8, which is
		// reached after a reload refills to 10 and two more shots.
		nextSitdownBullet = bullet - UnityEngine.Random.Range (2, 6);
		while (nextSitdownBullet < 0) {
			nextSitdownBullet += max_bullet;
		}
	}

	void Update () {
		// With no target the animator is left in -2, its speed is multiplied once by 1.2 to 2.5,
		// and above 2 the crouch layer goes to full weight.
		if (aim_fire == null) {
			animator.SetInteger ("Talib", -2);
			if (!updateClosed) {
				updateClosed = true;
				animator.speed *= UnityEngine.Random.Range (1.2f, 2.5f);
				if (animator.speed > 2) {
					animator.SetLayerWeight (1, 1);
				}
			}
			return;
		}
		Vector3 _vec = aim_fire.position - transform.position;
		// Fixing y at -1 gives the look direction a constant downward part instead of the real
		// height difference.
		_vec.y = -1f;
		Quaternion quat = Quaternion.LookRotation(_vec, Vector3.up);
		rotate_obj.rotation = quat;
		if (playAnim) {
			return;
		}

		// A shot starts only from state 1; in any other state the timer has already been reset, so
		// the shot waits one more full interval.
		if (timer_shoot <= 0 &&  !playerHp.IsDead()) {
			timer_shoot = UnityEngine.Random.Range (minTimeShoot, maxTimeShoot);
			int ani_id = animator.GetInteger ("Talib");
			if (ani_id == 1) {
				if (sitdown) {
					animator.SetInteger ("Talib", -1);
				} else {

					animator.SetInteger ("Talib", -2);
				}
			} else {
				return;
			}
			playAnim = true;
			// The round is counted when the shot starts, not in Fire.
			bullet--;
		} else {
			timer_shoot -= Time.deltaTime;
		}
	}
	public void Fire() {
		fireSound.Ak();
		GameObject bang = Instantiate (bang_fire, weapon_aim.position, weapon_aim.rotation);
		bang.GetComponent<effect_fire> ().SetScale (600);
		bang.transform.SetParent (weapon_aim);
		if (playerHp == null) {
			return;
		}
		// The roll is 0 to 7: a 7 (one in eight) deals 9, a roll of 4 to 6 (three in eight) deals
		// 5 with the true flag plus sparks, and 0 to 3 deal nothing.
		int hitRoll = UnityEngine.Random.Range (0, 8);
		if (hitRoll == 7) {
			playerHp.Damage (9);
		} else if (hitRoll > 3) {
			playerHp.Damage (5, true);
			hammer_sparks.SparksFury (UnityEngine.Random.Range (90, 270));
		}

	}
	IEnumerator Sitdown() {
		yield return new WaitForSeconds (UnityEngine.Random.Range (0.6f, 2f));
		float weight = 0;
		// Raises the weight by 1.6 per second up to 0.7, which takes about 0.44 s, and turns the
		// body in step with it.
		while (weight < 0.7f) {
			weight += 1.6f * Time.deltaTime;
			if (weight > 0.7f)
				weight = 0.7f;
			animator.SetLayerWeight (1, weight);
			transform.localRotation = Quaternion.Euler(0, (sitdown_rotate * weight), 0);
			yield return null;
		}
		Quaternion quat;
		// Eases rotate_obj toward the target at 3 × deltaTime per frame until the two yaw angles
		// are within 0.4 degrees.
		do {
			yield return null;
			Vector3 _vec = aim_fire.position - transform.position;
			_vec.y = -1f;
			quat = Quaternion.LookRotation(_vec, Vector3.up);
			rotate_obj.rotation = Quaternion.Lerp (rotate_obj.rotation, quat, 3.0f * Time.deltaTime);
		} while (Mathf.Abs (rotate_obj.rotation.eulerAngles.y - quat.eulerAngles.y) > 0.4f);

		sitdown = true;
		enabled = true;
	}
	IEnumerator Getup() {
		yield return new WaitForSeconds (UnityEngine.Random.Range (0.6f, 2f));
		// Starts from the current weight, so a partly blended crouch falls back from where it
		// stopped.
		float weight = animator.GetLayerWeight(1);
		while (weight > 0) {
			weight -= 1.6f * Time.deltaTime;
			if (weight < 0)
				weight = 0;
			animator.SetLayerWeight (1, weight);
			transform.localRotation = Quaternion.Euler(0, (sitdown_rotate * weight), 0);
			yield return null;
		}
		Quaternion quat;
		do {
			yield return null;
			Vector3 _vec = aim_fire.position - transform.position;
			_vec.y = -1f;
			quat = Quaternion.LookRotation(_vec, Vector3.up);
			rotate_obj.rotation = Quaternion.Lerp (rotate_obj.rotation, quat, 3.0f * Time.deltaTime);
		} while (Mathf.Abs (rotate_obj.rotation.eulerAngles.y - quat.eulerAngles.y) > 0.4f);

		sitdown = false;
		enabled = true;
	}

	IEnumerator Reload() {
		yield return new WaitForSeconds (1.0f);
		FindObjectOfType<ManagedChaseScene> ().TalibScream ();
		// State 3 is death; the -3 reload animation is not set over it.
		if (animator.GetInteger ("Talib") != 3) {
			animator.SetInteger ("Talib", -3);
		}
		// The magazine refills before the 2.5 s wait, and the re-aim loop runs after it.
		bullet = max_bullet;
		yield return new WaitForSeconds (2.5f);
		Quaternion quat;
		do {
			yield return null;
			Vector3 _vec = aim_fire.position - transform.position;
			_vec.y = -1f;
			quat = Quaternion.LookRotation(_vec, Vector3.up);
			rotate_obj.rotation = Quaternion.Lerp (rotate_obj.rotation, quat, 3.0f * Time.deltaTime);
		} while (Mathf.Abs (rotate_obj.rotation.eulerAngles.y - quat.eulerAngles.y) > 0.4f);
		enabled = true;
	}
	/// <summary>
	/// Returns to idle unless dead and clears playAnim. The posture check comes first: if
	/// nextSitdownBullet is 0 and bullet reaches 0, the posture toggles and the reload starts only
	/// on the next recovery, at bullet -1.
	/// </summary>
	public void RecoveryDefaultState() {
		if (animator.GetInteger ("Talib") != 3) {
			animator.SetInteger ("Talib", 1);
		}
		playAnim = false;
		if (bullet == nextSitdownBullet) {
			NextBulletSitdown();
			if (!sitdown) {
				StartCoroutine (Sitdown ());
			} else {
				StartCoroutine (Getup ());
			}
		} else if (bullet <= 0) {
			// Setting playAnim again stops Update from starting shots while Reload runs.
			playAnim = true;
			StartCoroutine (Reload ());
		}
	}

	/// <summary>
	/// Death-time standing: it lowers layer 1 weight with no delay, no body rotation and no re-aim.
	/// </summary>
	IEnumerator GetuptTwo() {
		sitdown = false;
		float weight = animator.GetLayerWeight(1);
		while (weight > 0) {
			weight -= 1.6f * Time.deltaTime;
			if (weight < 0)
				weight = 0;
			animator.SetLayerWeight (1, weight);
			yield return null;
		}
	}

	public override void Helmet() {
		fireSound.Helmet();
	}

	/// <summary>
	/// head only adds a sound; the full damage is applied either way.
	/// </summary>
	public override void Damage(int damage, bool head) {
		if (head) {
			fireSound.Head();
		}
		life -= damage;
		// The enabled check makes the death path run only once. GetuptTwo starts after
		// StopAllCoroutines so it is not cancelled with the others.
		if (life <= 0 && enabled) {
			StopAllCoroutines ();
			StartCoroutine (GetuptTwo ());
			GetComponentInParent<TalibanCarMove> ().TalibDestroy ();
			animator.SetInteger ("Talib", 3);
			enabled = false;
		}
	}
}
