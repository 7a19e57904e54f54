/*
 * Runs a scripted RPG enemy that faces the object named "Father" every frame and fires only when
 * Shoot is called. Damage plays the head sound but keeps no life, so this enemy never dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TalibanFakeRPGanim : TalibanDamage {
	[SerializeField]
	private Transform rotate_obj;
	private Transform aim_fire;
	private Animator animator;
	[SerializeField]
	private GameObject bang_fire;
	[SerializeField]
	private Transform weapon_aim;
	private TalibsFireSoundsPlayer fireSound;

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		enabled = true;
		transform.localRotation = Quaternion.Euler(0,0,0);
		animator = GetComponent<Animator> ();
		aim_fire = GameObject.Find ("Father").transform;
	}

	void Update () {
		// Aims every frame, so no shot timer is involved.
		Vector3 _vec = aim_fire.position - transform.position;
		_vec.y = -1f;
		Quaternion quat = Quaternion.LookRotation(_vec, Vector3.up);
		rotate_obj.rotation = quat;
	}
	public void Shoot() {
		animator.SetTrigger ("Fire");
	}
	public void ShootSound() {
		fireSound.Rpg();
	}
	/// <summary>
	/// Same easing re-aim as the rifle enemy: it closes in until the yaw is within 0.4 degrees,
	/// then sets enabled to true.
	/// </summary>
	IEnumerator ReturnToTarget() {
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
	public void RecoveryDefaultState() {
		// Resets "Talib" to 0, the idle value for this animator.
		animator.SetInteger("Talib", 0);
	}

	public override void Damage(int damage, bool head) {
		if (head) {
			fireSound.Head();
		}
	}

	public override void Helmet() {
		fireSound.Helmet();
	}
}
