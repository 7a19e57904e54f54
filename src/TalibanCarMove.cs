/*
 * Moves an enemy car along x. Update keeps picking a random target within maxPosition of
 * centerPosition at a random speed and steps toward it without overshooting. Each rider's death
 * calls TalibDestroy; when none are left the car drives off to dead_pos, unless the driver was
 * marked to be killed, in which case the scene is asked for driver help. DriverDestroy sends the
 * car off right away. Either exit disables Update, notifies ManagedChaseScene, and destroys the
 * car once it passes dead_pos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TalibanCarMove : MonoBehaviour {
	[SerializeField]
	private float centerPosition;
	[SerializeField]
	private float maxPosition;

	[SerializeField]
	private float minSpeed;
	[SerializeField]
	private float maxSpeed;

	private Vector3 current_position;
	[SerializeField]
	private float speed;

	[SerializeField]
	private float dead_pos = 80;
	[SerializeField]
	private bool left = true;
	private Rigidbody rigid;

	private Vector3 pos;
	private HPindicatorAndDie hp_indicator;
	private ManagedChaseScene managedChaseScene;

	/// <summary>
	/// Riders still alive; TalibDestroy decrements it and acts at zero or below.
	/// </summary>
	private int amount_talib = 1;

	[SerializeField]
	private int chance_driver;
	private bool kill_driver;
	private float break_speed = 2;
	private TalibsFireSoundsPlayer fireSound;

	public void SetAmounTalib(int count) {
		amount_talib = count;
	}

	public void SetCenterPosition(float x) {
		current_position.x = x;
		centerPosition = x;
	}

	void Start () {
		fireSound = FindObjectOfType<TalibsFireSoundsPlayer>();
		managedChaseScene = GameObject.Find ("Canvas_5475269").GetComponent<ManagedChaseScene> ();
		hp_indicator = GameObject.Find ("Canvas_5475269").GetComponent<HPindicatorAndDie> ();
		current_position = this.transform.position;
		current_position.x = centerPosition;
		enabled = true;
		// chance_driver is a percentage: a value of 30 means rolls 0 to 29 out of 0 to 99 mark the
		// driver to be killed and raise the rider set's indicator time by a factor of 1.6.
		if (chance_driver > 0 && UnityEngine.Random.Range(0, 100) < chance_driver) {
			kill_driver = true;
			GetComponentInChildren<TalibanSet> ().MultipleIndicatorTime (1.6f);
		}
	}

	public void DriverDestroy() {
		enabled = false;
		current_position.x = dead_pos;
		speed = 9;
		StartCoroutine (MoveToDestroyPoint ());
		managedChaseScene.DriverHelp (false);
		// Clearing the flag keeps a later TalibDestroy from asking for driver help again.
		kill_driver = false;
	}

	public void TalibDestroy() {
		managedChaseScene.KillTalib ();
        amount_talib--;
        managedChaseScene.DeadTaliban();
        // With riders dead and no driver target, the car leaves; otherwise it stays until
        // DriverDestroy.
        if (amount_talib <= 0) {
			if (!kill_driver) {
				enabled = false;
				current_position.x = dead_pos;
				speed = 9;
				StartCoroutine (MoveToDestroyPoint ());
			} else {
				managedChaseScene.DriverHelp (true);
			}
		}
	}

	IEnumerator MoveToDestroyPoint() {
		managedChaseScene.DeadCar ();
		fireSound.Car();
		break_speed = 0.1f;
		if (left) {
			// Moves at twice speed, which is 18 units per second after a destroy, until x passes
			// dead_pos in the chosen direction; SpawnCar then runs before this object is
			// destroyed.
			while (current_position.x - transform.position.x < 0) {
				if (break_speed > 1) {
					break_speed = 1;
				} else if (break_speed < 1) {
					break_speed += 1*Time.deltaTime;
				}
				pos = transform.position;
				pos.x -= speed * Time.deltaTime*2;
				transform.position = pos;
				yield return null;
			}
		} else {
			while (current_position.x - transform.position.x > 0) {
				if (break_speed > 1) {
					break_speed = 1;
				} else if (break_speed < 1) {
					break_speed += 1*Time.deltaTime;
				}
				pos = transform.position;
				pos.x += speed * Time.deltaTime*2;
				transform.position = pos;
				yield return null;
			}
		}
		managedChaseScene.SpawnCar ();
		Destroy (gameObject);
	}

	/// <summary>
	/// Eases toward current_position by a speed × deltaTime fraction each frame and re-enables
	/// Update within 0.1.
	/// </summary>
	IEnumerator MoveToCenterPoint() {

		while (Mathf.Abs (current_position.x - transform.position.x) > 0.1f) {
			transform.position = Vector3.Lerp (transform.position, current_position, speed * Time.deltaTime);
			yield return null;
		}
		enabled = true;
	}

	void Update () {
		if (Mathf.Abs (current_position.x - transform.position.x) <= 0.1f) {
			// Example: centre 100, maxPosition 10, sign -1 and offset 4 give a target of 96.
			current_position.x = centerPosition + (UnityEngine.Random.Range (0, 2) > 0 ? -1 : 1) * UnityEngine.Random.Range (0, maxPosition);
			speed = UnityEngine.Random.Range (minSpeed, maxSpeed);
		} 
		pos = transform.position;
		if (current_position.x < pos.x) {
			pos.x -= speed * Time.deltaTime*break_speed;
			// Clamping stops a large step from overshooting the target, which would make the car
			// swing back and forth.
			if (current_position.x > pos.x) {
				pos.x = current_position.x;
			}
		} else if (current_position.x > pos.x) {
			pos.x += speed * Time.deltaTime*break_speed;
			if (current_position.x < pos.x) {
				pos.x = current_position.x;
			}
		}
		transform.position = pos;
	}
}
