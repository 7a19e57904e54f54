/*
 * Runs level 1 scene 1 as a chain of numbered events. Start shows the first dialog, and each
 * EventAdd case either acts or hands a later id to a coroutine on hv, whose first argument is the
 * event to continue with. Case 6 loads scene 2, and LoadNextLevel goes through that same case.
 */
using System.Collections;
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene1 : ManagerLvlBase
	{
		private SubtitlesLvl1 sub;

		private AutoMovement hero;

		private Animator mother_anim;

		[SerializeField]
		private Vector3 nearMotherPosition;

		[SerializeField]
		private GameObject stairs;

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
				StartCoroutine(hv.OpenFon());
				hero.SetAutoMovement(false);
				break;
			case 2:
				hero.SetAutoMovement(true);
				hero.TurnLeftAI(false);
				// The hero is placed beside the mother. Event 3 follows after 1 s, and event 4
				// follows once the bag dialog ends.
				hero.transform.position = nearMotherPosition;
				StartCoroutine(hv.WaitNextEvent(3, 1f));
				StartCoroutine(hv.ShowDialog(4, sub.scene1_bag));
				break;
			case 3:
				mother_anim.SetBool("take", true);
				// The hero turns right 1.5 s after the mother's "take" animation starts.
				StartCoroutine(hv.WaitNextEvent(7, 1.5f));
				break;
			case 4:
				StartCoroutine(MoveHero());
				StartCoroutine(hv.WaitNextEvent(5, 2f));
				break;
			case 5:
				StartCoroutine(hv.HideFon(6, false));
				break;
			case 6:
				Debug.Log("ManagerLvl1Scene1: scene finished.");
				CoreManager.LoadLevel(1, 2);
				break;
			case 7:
				hero.TurnRightAI(false);
				break;
			case 22:
				Object.Destroy(stairs);
				// Once the stairs are destroyed, MovementController has to be told the hero is off
				// them.
				hero.GetComponent<MovementController>().SetOnStairs(stairs: false, rtl: true);
				break;
			}
		}

		public override void LoadNextLevel()
		{
			EventAdd(6);
		}

		/// <summary>
		/// The hero turns left first and starts walking 0.8 s later.
		/// </summary>
		private IEnumerator MoveHero()
		{
			hero.TurnLeftAI(withMove: true);
			yield return new WaitForSeconds(0.8f);
			hero.MoveOnAI(run: false);
		}

		protected override void Start()
		{
			// The level and scene numbers are set before base.Start runs.
			lvlNumber = 1;
			sceneNumber = 1;
			base.Start();
			mother_anim = GameObject.Find("Mother").GetComponent<Animator>();
			hero = GameObject.Find("YoungJoe").GetComponent<AutoMovement>();
			hero.SetAutoMovement(true);
			sub = new SubtitlesLvl1();
			StartCoroutine(hv.ShowDialog(1, sub.scene1_first));
		}
	}
}
