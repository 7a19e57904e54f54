/*
 * Shows an icon while the player stands in the trigger. On a use press it queues evendId with the
 * level manager the first time. Later presses must each come more than delayForSecondUse seconds
 * after the last one. If usedEventId is positive, such a press queues it and deactivates the
 * object; otherwise it queues evendId again.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ActionEvent : MonoBehaviour
	{
		[SerializeField]
		private IconAction iconAction;

		[SerializeField]
		private int evendId;

		[SerializeField]
		private int usedEventId;

		[SerializeField]
		private float delayForSecondUse;

		private ManagerLvlBase manager;

		private bool used;

		private float lastUsedTime;

		private bool work;

		private void Start()
		{
			manager = Camera.main.GetComponent<ManagerLvlBase>();
		}

		private void OnEnable()
		{
			InputManager.onUse += OnUse;
		}

		private void OnDisable()
		{
			InputManager.onUse -= OnUse;
		}

		/// <summary>
		/// Hides the icon during the cooldown after a use and shows it again once the cooldown
		/// ends.
		/// </summary>
		private void Update()
		{
			if (!work)
			{
				return;
			}
			if (!used || Time.time > lastUsedTime + delayForSecondUse)
			{
				if (!iconAction.IsShown())
				{
					iconAction.OnAnimation();
				}
			}
			else
			{
				iconAction.OffAnimation(false);
			}
		}

		private void OnUse()
		{
			if (!work)
			{
				return;
			}
			if (!used || Time.time > lastUsedTime + delayForSecondUse)
			{
				lastUsedTime = Time.time;
				if (used && usedEventId > 0)
				{
					manager.EventAdd(usedEventId);
					gameObject.SetActive(false);
				}
				else
				{
					used = true;
					manager.EventAdd(evendId);
				}
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.tag.Equals("Player"))
			{
				iconAction.OnAnimation();
				work = true;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.gameObject.tag.Equals("Player"))
			{
				iconAction.OffAnimation(false);
				work = false;
			}
		}
	}
}
