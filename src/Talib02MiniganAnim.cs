/*
 * Runs a minigun enemy with 600 life that faces the object named "Father" each frame and fires the
 * "ShootOnce" trigger with a sound whenever its random timer runs out. Once the player's
 * AnimSolider reports dead, or this enemy dies, Update stops turning and shooting. Damage reports
 * the death to the parent TalibanCarMove, and GetMureder exposes that death to other code.
 */
using UnityEngine;
using System;

public class Talib02MiniganAnim : TalibanDamage {
	private Transform aim_fire;
	private Animator animator;
	[SerializeField]
	private float minTimeShoot;
	[SerializeField]
	private float maxTimeShoot;
	private float timer;
	private AnimSolider anim_solider;
	private bool murder;

	public int life = 600;
	private TalibsFireSoundsPlayer fireSound;

	public override void Helmet() {
		fireSound.Helmet();
	}

	public override void Damage(int damage, bool head) {
		if (head) {
			fireSound.Head();
		}
		life -= damage;
		if (life <= 0 && enabled) {
			GetComponentInParent<TalibanCarMove> ().TalibDestroy ();
			// Range(0, 2) + 1 picks "Death1" or "Death2" with equal odds.
			animator.SetTrigger ("Death"+(UnityEngine.Random.Range(0,2)+1));
			enabled = false;
			murder = true;
		} else if (damage > 110){
			animator.SetTrigger ("Damage");
		}
	}

	public bool GetMureder() {
		return murder;
	}

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		anim_solider = GameObject.Find ("Father").GetComponent<AnimSolider> ();
		aim_fire = GameObject.Find ("Father").transform;
		// The Animator is on a fixed child path, so renaming that hierarchy breaks Start.
		animator = transform.Find ("GameObject/Talib01Rot (3)/AKTaliban1").gameObject.GetComponent<Animator> ();
		timer = UnityEngine.Random.Range (minTimeShoot, maxTimeShoot);
		// Moves the car's centre of movement to x = 108.
		GetComponentInParent<TalibanCarMove> ().SetCenterPosition (108);
	}

	void Update () {

		if (anim_solider.IsDead () || murder) {
			return;
		}
		Vector3 _vec = aim_fire.position - transform.position;
		_vec.y = -1f;
		Quaternion quat = Quaternion.LookRotation(_vec, Vector3.up);
		transform.rotation = quat;	

		if (timer < 0) {
			timer = UnityEngine.Random.Range (minTimeShoot, maxTimeShoot);
			animator.SetTrigger ("ShootOnce");
			fireSound.Mgun();
		} else {
			timer -= Time.deltaTime;
		}
	}
}
