/*
 * Moves a car in level two's second scene: Start caches the animator, the manager on the main
 * camera and a CarMoved helper, and StartCar sets the "go" flag and runs the speed coroutine.
 */
using UnityEngine;
using DorvoTec;

namespace DorvoTec.Scripting
{
public class Lvl2Scene2Car : MonoBehaviour {
	public float speed;
	public float acceleration;
	private CarMoved car_moved;
	public float end_point;
	private ManagerLvlBase manager;

	private Animator anim;

	void Start () {
		anim = GetComponent<Animator>();
		manager = Camera.main.GetComponent<ManagerLvlBase> ();
		car_moved = new CarMoved (gameObject);
	}
		
	public void StartCar()
	{
		anim.SetBool ("go", true);
		StartCoroutine(car_moved.ChangeSpeed(speed, acceleration, -1));
	}

	void Update () {
		// Disabling this component stops Update, so event 2 reaches the manager only once.
		if (transform.position.x < end_point) {
			this.enabled = false;
			manager.EventAdd (2);
		}
	}

	public void UpdateAnim()
	{
		anim.speed = Random.Range(0.2f,0.7f);
	}

}
}
