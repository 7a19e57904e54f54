/*
 * Slides the bus along x to point_break while slowing it down and its wheel spin, then sends event
 * 0 to the ManagerLvlBase on the named canvas. Start caches the components and the starting speed,
 * then starts BreakBus. BreakBus starts SpeedControl, so both run in parallel: SpeedControl lowers
 * the shared speed field, and BreakBus moves the bus by it every frame.
 */
using System.Collections;
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class BusSchool : MonoBehaviour
	{
		[SerializeField]
		private float point_break;

		[SerializeField]
		private float speed;

		private Rigidbody rigid;

		private float save_speed;

		private Animator anim;

		private bool play_anim;

		private ManagerLvlBase manager;

		private WheelsRotate wheel;

		private void Start()
		{
			manager = GameObject.Find("Canvas_5475269").GetComponent<ManagerLvlBase>();
			anim = GetComponent<Animator>();
			rigid = GetComponent<Rigidbody>();
			wheel = GetComponent<WheelsRotate>();
			save_speed = speed;
			StartCoroutine(BreakBus());
		}

		private IEnumerator SpeedControl()
		{
			// Every 0.15 s the speed drops by about 1 and is clamped at 1.5. From 10 it reaches
			// the floor on the 9th step, about 1.35 s in.
			while (speed > 1.5f)
			{
				yield return new WaitForSeconds(0.15f);
				speed -= 1.0009999f;
				if (speed < 1.5f)
				{
					speed = 1.5f;
				}
				// Wheel spin is scaled by the ratio of current to starting speed, so it is -30 at
				// full speed and proportionally less as the bus slows.
				wheel.SetSpeedRotate(-30f * (speed / save_speed));
			}
		}

		private IEnumerator BreakBus()
		{
			Vector3 stop_pos = base.transform.position;
			stop_pos.x = point_break;
			StartCoroutine(SpeedControl());
			// The bus has to start at an x above point_break. Otherwise the loop ends at once and
			// the event fires after a one-second wait.
			while (rigid.position.x > point_break)
			{
				// The play_anim flag makes the "play" bool get set only once, when the bus comes
				// within 0.4 of the stop.
				if (!play_anim && rigid.position.x - point_break < 0.4f)
				{
					play_anim = true;
					anim.SetBool("play", true);
				}
				rigid.position = Vector3.MoveTowards(rigid.position, stop_pos, speed * Time.deltaTime);
				yield return new WaitForEndOfFrame();
			}
			wheel.SetSpeedRotate(0f);
			yield return new WaitForSeconds(1f);
			manager.EventAdd(0);
		}
	}
}
