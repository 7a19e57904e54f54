/*
 * Runs an RPG enemy that faces the object named "Father" and fires the "Fire" trigger on a random
 * timer while that object's AnimSolider is alive. With life 1, any hit kills it: the parent car is
 * notified, a death trigger plays, and the component is disabled.
 */
using UnityEngine;
using System;

public class TalibanRPGanim : TalibanDamage {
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
	private AnimSolider anim_solider;

	public int life = 1;
	private TalibsFireSoundsPlayer fireSound;

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		enabled = true;
		transform.localRotation = Quaternion.Euler(0,0,0);
		animator = GetComponent<Animator> ();
		GameObject father = GameObject.Find ("Father");
		// Without "Father", aim_fire and anim_solider stay null and Update returns before using
		// them.
		if (father != null) {
			aim_fire = GameObject.Find ("Father").transform;
		}
		timer_shoot = UnityEngine.Random.Range (minTimeShoot, maxTimeShoot);
		if (father != null)
			anim_solider = GameObject.Find ("Father").GetComponent<AnimSolider> ();
	}

	void Update () {
		if (aim_fire == null) {
			return;
		}
		Vector3 _vec = aim_fire.position - transform.position;
		_vec.y = -1f;
		Quaternion quat = Quaternion.LookRotation(_vec, Vector3.up);
		rotate_obj.rotation = quat;
		// The timer resets on firing and otherwise counts down, including while the player is
		// dead.
		if (timer_shoot <= 0 && !anim_solider.IsDead ()) {
			timer_shoot = UnityEngine.Random.Range (minTimeShoot, maxTimeShoot);
			animator.SetTrigger ("Fire");
		} else {
			timer_shoot -= Time.deltaTime;
		}
	}
	public void ShootSound() {
		fireSound.Rpg();
	}

	public override void Helmet() {
		fireSound.Helmet();
	}

	public override void Damage(int damage, bool head) {
		if (head) {
			fireSound.Head();
		}
		life -= damage;
		// The enabled check makes TalibDestroy run only once per enemy.
		if (life <= 0 && enabled) {
			GetComponentInParent<TalibanCarMove> ().TalibDestroy ();
			// Range(1, 3) gives "Death1" or "Death2".
			animator.SetTrigger ("Death"+(UnityEngine.Random.Range(1, 3)));
			enabled = false;
		} 
	}
}
