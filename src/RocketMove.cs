/*
 * Launches an RPG rocket in slow motion, either at the player's vehicle or at an aim point.
 * GoRocket sets the time scale to 0.35 and starts MoveRocket, which restores normal time through
 * Invoke after 1.25 scaled seconds, about 3.6 real seconds. ReloadRocket stops the flight and puts
 * the rocket back under the launcher. Without a "Humvee" object, the launcher destroys itself at
 * Start.
 */
using System.Collections;
using UnityEngine;

public class RocketMove : MonoBehaviour
{
	[SerializeField]
	private Transform rocket;
	[SerializeField]
	private Transform aim;
	[SerializeField]
	private Transform parent_rpg;

	private float speed = 10;
	private Coroutine move_rocket;
	private Transform hammer_transform;
	private bool dead;
	private AnimSolider anim_solider;

	void Start()
	{
		GameObject car = GameObject.Find("Humvee");
		if (car == null)
		{
			Destroy(gameObject);
			return;
		}
		hammer_transform = car.transform;
		anim_solider = GameObject.Find("Father").GetComponent<AnimSolider>();
	}

	/// <summary>
	/// Prevents a second launch while a flight is running.
	/// </summary>
	private bool coroutineExists;

	public void GoRocket()
	{
		if (coroutineExists)
			return;
		Time.timeScale = 0.35f;
		move_rocket = StartCoroutine(MoveRocket());
	}

	void fTimeScale()
	{
		Time.timeScale = 1.00f;
	}

	IEnumerator MoveRocket()
	{
		coroutineExists = true;
		Invoke("fTimeScale", 1.25f);
		// Range(0, 101) gives 0–100, so 80 of the 101 values take the hit path. That path aims 2
		// units short in x at height 2 with a fixed speed of 4. The other path grants the "rocket"
		// achievement and flies toward the aim point at 42, speeding up by 20 per second.
		int proc = UnityEngine.Random.Range(0, 101);
		Vector3 direction;
		if (proc < 80)
		{
			speed = 4;
			direction = hammer_transform.position;
			direction.x -= 2;
			direction.y = 2;
			direction -= rocket.position;
			rocket.rotation = Quaternion.Euler(-9.6f, rocket.rotation.eulerAngles.y, rocket.rotation.eulerAngles.z);
			dead = true;
		}
		else
		{
			if (DorvoTec.CoreManager.platformClient != null)
			{
				DorvoTec.CoreManager.platformClient.Achieve("rocket");
			}
			speed = 42;
			direction = aim.position - rocket.position;
		}
		// Once unparented, localPosition is the world position. The direction is not normalized,
		// so each step also scales with the launch distance.
		rocket.SetParent(null);
		while (true)
		{
			yield return null;
			Vector3 pos = rocket.localPosition;
			pos += direction * speed * Time.deltaTime;
			if (!dead)
			{
				speed += 20 * Time.deltaTime;
			}
			if (pos.z < -25f)
			{
				// Once z drops below −25, the rocket is moved far off to z −200. On the hit path,
				// the car death animation plays.
				pos.z = -200;
				if (dead)
				{
					anim_solider.CarDead(false);
				}
				rocket.localPosition = pos;
				break;
			}
			rocket.localPosition = pos;
			Vector3 scale = rocket.localScale;
			// The rocket grows by 0.05 units of scale per second while in flight.
			scale += Vector3.one * 0.05f * Time.deltaTime;
			rocket.localScale = scale;
		}
		coroutineExists = false;
	}

	public void ReloadRocket()
	{
		if (move_rocket != null)
		{
			StopCoroutine(move_rocket);
			coroutineExists = false;
		}
		rocket.SetParent(parent_rpg);
		rocket.localPosition = Vector3.zero;
		rocket.localRotation = Quaternion.identity;
		rocket.localScale = Vector3.one;
	}
}
