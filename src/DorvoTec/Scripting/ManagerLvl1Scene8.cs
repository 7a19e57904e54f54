/*
 * Runs level 1 scene 8. Start turns on the hero's AI movement, shows a dialog picked by the test
 * result and fades in to event 1, which stops the movement. Event 2 fades out, and event 3 loads
 * level 2 scene 1.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene8 : ManagerLvlBase
	{
		private SubtitlesLvl1 sub;

		private AutoMovement hero;

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
				hero.SetAutoMovement(on: false);
				break;
			case 2:
				StartCoroutine(hv.HideFon(3, fast: false));
				break;
			case 3:
				Debug.Log("ManagerLvl1Scene8: scene finished.");
				CoreManager.LoadLevel(2, 1, true);
				break;
			}
		}

		private string[] ResultToDialog()
		{
			// A 5 gives the excellent lines, a 4 the good lines, and a 3 or any other value the
			// bad lines.
			switch (CoreManager.profile.testResult)
			{
			case 5:
				return sub.scene8_excellent;
			case 4:
				return sub.scene8_good;
			case 3:
				return sub.scene8_bad;
			default:
				return sub.scene8_bad;
			}
		}

		public override void LoadNextLevel()
		{
			EventAdd(3);
		}

		protected override void Start()
		{
			lvlNumber = 1;
			sceneNumber = 8;
			base.Start();
			sub = new SubtitlesLvl1();
			hero = GameObject.Find("YoungJoe").GetComponent<AutoMovement>();
			hero.SetAutoMovement(on: true);
			StartCoroutine(hv.ShowDialog(-1, ResultToDialog(), 0.07f));
			StartCoroutine(hv.OpenFon(1));
		}
	}
}
