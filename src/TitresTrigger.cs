/*
 * When a collider tagged Hero enters, fires the animator's Show trigger. With oneShot set, the
 * object is then destroyed, so the trigger works only once.
 */
using UnityEngine;

public class TitresTrigger : MonoBehaviour
{
	private const string ANIM_SHOW_TRIGGER = "Show";

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private bool oneShot;

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Hero"))
		{
			animator.SetTrigger(ANIM_SHOW_TRIGGER);
			if (oneShot)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
