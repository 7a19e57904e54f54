/*
 * Lets the player pass through a doorway between two depths on the z axis when use is pressed
 * inside the trigger. The trigger callbacks record the player and choose which icon to offer.
 * OnUse picks a direction from which side of the midpoint the player stands on. OutDoor or InDoor
 * then walks the player to the far depth while fading the walls and scaling the player, and a
 * locked door first runs UnlockDoor against the inventory. The component disables itself while a
 * passage runs, which drops its onUse subscription, so presses are ignored until it ends.
 */
using System.Collections;
using UnityEngine;

namespace DorvoTec.Scripting
{
	/// <summary>
	/// Movement in game world
	/// </summary>
	public class ActionDoor : MonoBehaviour
	{
		/// <summary>
		/// This action game object
		/// </summary>
		private GameObject thisGO;			// This action game object

		/// <summary>
		/// Work flag for disable icons and interactions
		/// </summary>
		public bool workEnabled;

		/// <summary>
		/// Outside door pos
		/// </summary>
		public float pos_out_door;

		/// <summary>
		/// Inside door pos
		/// </summary>
		public float pos_in_door;

		/// <summary>
		/// For smooth hide wall
		/// </summary>
		public SpriteRenderer wall_hide;	// For smooth hide wall
											/// <summary>
											/// For additional transparency of brick when passing the doorway (step para)
											/// </summary>
		public SpriteRenderer wall_hide_additionally;

		/// <summary>
		/// show wall
		/// </summary>
		public SpriteRenderer wall_show;

		/// <summary>
		/// Scail when enter door by -Z
		/// </summary>
		public float scale_in_door;

		/// <summary>
		/// Flag for show exit dialog
		/// </summary>
		public bool show_exit_dialog;

		/// <summary>
		/// Event id for exit dialog
		/// </summary>
		public int event_exit_dialog;

		/// <summary>
		/// Event id for enter dialog
		/// </summary>
		public int event_enter_dialog;

		/// <summary>
		/// Event flag for enter dialog is showed
		/// </summary>
		private bool event_enter_showed;

		/// <summary>
		/// Main camera
		/// </summary>
		public GameObject mainCameraGameObject;

		/// <summary>
		/// Offered while in_door is true, which holds at start and after OutDoor; icon_out is
		/// offered after InDoor.
		/// </summary>
		[SerializeField]
		private IconAction icon_in;

		[SerializeField]
		private IconAction icon_out;

		/// <summary>
		/// Null or empty means the door never needs a key; otherwise the first use checks the
		/// inventory for this item.
		/// </summary>
		[SerializeField]
		private string keyItemName;

		/// <summary>
		/// Flag for deep doors than need no effects
		/// </summary>
		[SerializeField]
		private bool deepDoor;

		/// <summary>
		/// Event queued when the key is missing; -1 means none.
		/// </summary>
		[SerializeField]
		private int onClosedEvent;

		/// <summary>
		/// Work flag for door
		/// </summary>
		private bool opened;

		/// <summary>
		/// Flag for change order on draw layers
		/// </summary>
		public bool in_door = true;

		/// <summary>
		///  scale for free moment when enter to out part game level
		/// </summary>
		private float scale_out_door = 1f;

		/// <summary>
		/// Game object with player
		/// </summary>
		private GameObject player;

		/// <summary>
		/// Game manager for showing events
		/// </summary>
		private ManagerLvlBase manager;

		/// <summary>
		/// Flag for check is door execute now
		/// </summary>
		private bool isExecutingNow;

		/// <summary>
		/// Whether the player is inside the trigger; a passage that ends with the player gone
		/// leaves the door off.
		/// </summary>
		private bool playerInside;

		private GameObject Solder;

		private GameObject[] Solders;

		/// <summary>
		/// The component starts enabled only if workEnabled is set, and that also decides whether
		/// OnUse is subscribed.
		/// </summary>
		private void Start()
		{
			thisGO = gameObject;
			mainCameraGameObject = Camera.main.gameObject;
			manager = mainCameraGameObject.GetComponent<ManagerLvlBase>();
			
			enabled = workEnabled;
		}

		private void OnEnable()
		{
			InputManager.onUse += OnUse;
		}

		private void OnDisable()
		{
			InputManager.onUse -= OnUse;
		}

		private void OnUse()
		{
			if (!workEnabled)
			{
				return;
			}
			if (player == null)
			{
				return;
			}
			// Once opened is set, later uses go straight to the passage without another inventory
			// check.
			if (opened || string.IsNullOrEmpty(keyItemName))
			{
				// Example: pos_out_door 0 and pos_in_door 4 give a midpoint of 2, so a player at z
				// 3 walks out toward 0 and one at z 1 walks in toward 4.
				StartCoroutine(((pos_out_door + pos_in_door) / 2f < player.GetComponent<Transform>().position.z) ? OutDoor() : InDoor());
			}
			else
			{
				StartCoroutine(UnlockDoor());
			}
		}

		/// <summary>
		/// Flag is action on gameplay or not
		/// </summary>
		/// <param name="w"></param>
		public void SetWork(bool w)
		{
			workEnabled = w;

			// With no player in the trigger only the flag changes; OnTriggerEnter applies it when
			// the player arrives.
			if (player != null)
			{

				enabled = workEnabled;
			
				icon_in.OffAnimation(false);
				icon_out.OffAnimation(false);

			if (workEnabled)
				{
					if (in_door)
						icon_in.OnAnimation();
					else
						icon_out.OnAnimation();
				}
			}
		}

		private IEnumerator UnlockDoor()
		{
			isExecutingNow = true;
			// Disabling drops the onUse handler so the unlock cannot be started twice.
			enabled = false;
			AutoMovement autoMovement = player.GetComponent<AutoMovement>();
			autoMovement.SetAutoMovement(true);
			autoMovement.TurnUpAI();

			// Waits two frames between checks until the turn toward the door finishes.
			do
			{
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
			}
			while (autoMovement.IsTurning());
			bool exists = Inventory.Instance.IsItemExists(keyItemName);
			
			// opened latches true on success, so the key is checked only once per door.
			opened = exists;
			autoMovement.UnlockDoor(exists);
			// The 1 and 0.5 second waits space out the closed event and the return of control
			// after the unlock attempt.
			yield return new WaitForSeconds(1f);
			if (!exists && onClosedEvent != -1)
				manager.EventAdd(onClosedEvent);
			yield return new WaitForSeconds(.5f);
			autoMovement.SetAutoMovement(on: false);
			// On failure the door re-enables so the player can try again; on success it continues
			// straight into the passage.
			if (!exists)
			{
				isExecutingNow = false;
				enabled = true;
				yield break;
			}
			
			StartCoroutine(((pos_out_door + pos_in_door) / 2f < player.GetComponent<Transform>().position.z) ? OutDoor() : InDoor());
		}

		private IEnumerator OutDoor()
		{
			AutoMovement autoMovement = player.GetComponent<AutoMovement>();
			autoMovement.SetAutoMovement(on: true);
			autoMovement.StopOnAI();
			isExecutingNow = true;
			enabled = false;
			Transform heroTransform = player.transform;
			Rigidbody playerRigidbody = player.GetComponent<Rigidbody>();

			icon_in.OffAnimation(false);
			icon_out.OffAnimation(false);

			// Repeats TurnDownAI until IsTurnedDown, waiting two frames before polling IsTurning
			// on each attempt.
			do
			{
				autoMovement.TurnDownAI();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				while (autoMovement.IsTurning())
				{
					yield return null;
				}
				yield return new WaitForEndOfFrame();
			}
			while (!autoMovement.IsTurnedDown());
			// Freezing X position instead of Z lets the player travel along z through the doorway;
			// the end of the coroutine swaps them back.
			playerRigidbody.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX);
			autoMovement.MoveOnAI(false);
			if (!deepDoor)
			{
				mainCameraGameObject.GetComponent<IndoorEffectsHandler>().FadeOut();
			}
			// Adds scale_in_door back to restore the size from before InDoor, e.g. 0.8 + 0.2 gives
			// 1.0.
			scale_out_door = heroTransform.localScale.x + scale_in_door;
			float distance = pos_in_door - pos_out_door;
			// Runs until the player reaches pos_out_door; col rises from 0 at pos_in_door to 1 at
			// pos_out_door, so the hide walls turn opaque white again.
			while (heroTransform.position.z > pos_out_door)
			{
				float currentDistance = pos_in_door - heroTransform.position.z;
				float col = Mathf.Clamp(currentDistance / distance, 0f, 1f);
				Color colorWall = new Color(col, col, col, col);
				wall_hide.color = colorWall;
				if (wall_hide_additionally != null)
				{
					wall_hide_additionally.color = colorWall;
				}
				if (wall_show != null)
				{
					// Moves a deltaTime fraction of the way toward clear each frame, so wall_show
					// eases out with no fixed end point.
					wall_show.color = Color.Lerp(wall_show.color, Color.clear, Time.deltaTime);
				}
				// Scale grows with col, from scale_out_door - scale_in_door at pos_in_door to
				// scale_out_door at pos_out_door.
				float scal = scale_out_door - scale_in_door * (1f - colorWall.a);
				heroTransform.localScale = scal * Vector3.one;
				// Steps 0.1 units per frame toward the door's x, so the player passes near its
				// centre.
				if (heroTransform.position.x > thisGO.GetComponent<Transform>().position.x)
				{
					heroTransform.position = new Vector3(heroTransform.position.x - 0.1f, heroTransform.position.y, heroTransform.position.z);
				}
				if (heroTransform.position.x < thisGO.GetComponent<Transform>().position.x)
				{
					heroTransform.position = new Vector3(heroTransform.position.x + 0.1f, heroTransform.position.y, heroTransform.position.z);
				}
				yield return null;
			}
			isExecutingNow = false;
			// Sets the exact end scale, because the last loop frame is computed while z is still
			// above pos_out_door and col is below 1.
			heroTransform.localScale = scale_out_door * Vector3.one;
			in_door = true;
			enabled = playerInside;
			autoMovement.SetAutoMovement(on: false);
			autoMovement.SetBool("MoveInDoor", b: false);
			playerRigidbody.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ);
			// The exit event fires only once because show_exit_dialog is then cleared; -1 means no
			// event.
			if (show_exit_dialog && event_exit_dialog != -1)
			{
				manager.EventAdd(event_exit_dialog);
				show_exit_dialog = false;
			}
			if (playerInside)
				icon_in.OnAnimation();
			else
				player = null;
			autoMovement.StopOnAI();
		}

		private void SimulateInDoor()
		{
			icon_in.OffAnimation(false);
		}

		private IEnumerator InDoor()
		{
			AutoMovement autoMovement = player.GetComponent<AutoMovement>();
			autoMovement.SetAutoMovement(on: true);
			autoMovement.StopOnAI();
			isExecutingNow = true;
			enabled = false;

			SimulateInDoor();

			Transform playerTransform = player.transform;
			Rigidbody playerRigidbody = player.GetComponent<Rigidbody>();

			icon_in.OffAnimation(false);
			icon_out.OffAnimation(false);

			do
			{
				autoMovement.TurnUpAI();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				while (autoMovement.IsTurning())
				{
					yield return null;
				}
				yield return new WaitForEndOfFrame();
			}
			while (!autoMovement.IsTurnedUp());
			autoMovement.SetBool("MoveInDoor", b: true);
			playerRigidbody.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX);
			
			autoMovement.MoveOnAI(false);
			// Stores the current size as the outside scale that OutDoor later rebuilds.
			scale_out_door = player.transform.localScale.x;
			float distance = pos_in_door - pos_out_door;
			Color colorWall = Color.white;
			
			if (!deepDoor)
				mainCameraGameObject.GetComponent<IndoorEffectsHandler>().FadeIn();

			// Runs until the player reaches pos_in_door while col falls from 1 to 0. Example: with
			// pos_out_door 0, pos_in_door 4, scale_out_door 1 and scale_in_door 0.2, at z 2 col is
			// 0.5 and the scale is 1 - 0.2 * 0.5 = 0.9.
			while (playerTransform.position.z < pos_in_door)
			{
				float currentDistance = pos_in_door - playerTransform.position.z;
				float col = Mathf.Clamp(currentDistance / distance, 0f, 1f);

				colorWall = new Color(col, col, col, col);
				wall_hide.color = colorWall;
		
				if (wall_hide_additionally != null)
				{
					wall_hide_additionally.color = colorWall;
				}
				if (wall_show != null)
				{
					wall_show.color = Color.Lerp(wall_show.color, Color.white, Time.deltaTime);
				}
				float scal = scale_out_door - scale_in_door * (1f - colorWall.a);
				playerTransform.localScale = scal * Vector3.one;
				if (playerTransform.position.x > GetComponent<Transform>().position.x)
				{
					playerTransform.position = new Vector3(playerTransform.position.x - 0.1f, playerTransform.position.y, playerTransform.position.z);
				}
				if (playerTransform.position.x < GetComponent<Transform>().position.x)
				{
					playerTransform.position = new Vector3(playerTransform.position.x + 0.1f, playerTransform.position.y, playerTransform.position.z);
				}
				yield return null;
			}
			isExecutingNow = false;
			// Forces the walls fully transparent and sets the final scale, which the last loop
			// frame falls short of.
			colorWall.a = 0f;
			wall_hide.color = colorWall;
			float scale = scale_out_door - scale_in_door;
			playerTransform.localScale = scale * Vector3.one;
			autoMovement.SetAutoMovement(on: false);
			autoMovement.SetBool("MoveInDoor", b: false);
			playerRigidbody.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ);
			// in_door false marks the player as on the pos_in_door side, so icon_out is offered
			// next.
			in_door = false;
			
			if (!playerInside)
				player = null;
			else if (in_door)
				icon_in.OnAnimation();
			else
				icon_out.OnAnimation();

			enabled = playerInside;
			// The enter event fires at most once per door; -1 means none.
			if (!event_enter_showed && event_enter_dialog != -1)
			{
				manager.EventAdd(event_enter_dialog);
				event_enter_showed = true;
			}
			autoMovement.StopOnAI();
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.tag.Equals("Player"))
			{
				// OnUse and the coroutines act on this stored player.
				player = other.gameObject;
				playerInside = true;

				icon_in.OffAnimation(false);
				icon_out.OffAnimation(false);

				if (workEnabled)
				{
					if (in_door)
						icon_in.OnAnimation();
					else
						icon_out.OnAnimation();
				}

				enabled = workEnabled;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.gameObject.tag.Equals("Player"))
			{
				// The player is kept while a passage or unlock runs, because UnlockDoor reads it
				// again to start OutDoor or InDoor; a passage drops it when it ends.
				playerInside = false;
				if (!isExecutingNow)
				{
					player = null;
				}

				icon_in.OffAnimation(false);
				icon_out.OffAnimation(false);

				// Disabling removes the onUse handler, so presses made out of range do nothing.
				enabled = false;
			}
		}
	}
}
