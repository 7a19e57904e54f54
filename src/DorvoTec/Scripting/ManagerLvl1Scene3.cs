/*
 * Plays level 1 scene 3 as three dialogs in a row. Start fades in and calls event 1 after 1 s, and
 * the end of each dialog triggers the next id. Event 4 fades out and event 5 loads scene 4.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene3 : ManagerLvlBase
	{
		private SubtitlesLvl1 sub;

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
				StartCoroutine(hv.ShowDialog(2, sub.scene3_1, 6f, 1f));
				break;
			case 2:
				StartCoroutine(hv.ShowDialog(3, sub.scene3_2, 3f));
				break;
			case 3:
				StartCoroutine(hv.ShowDialog(4, sub.scene3_3, 6f, 0.8f));
				break;
			case 4:
				StartCoroutine(hv.HideFon(5, fast: false));
				break;
			case 5:
				Debug.Log("ManagerLvl1Scene3: scene finished.");
				CoreManager.LoadLevel(1, 4);
				break;
			}
		}

		/// <summary>
		/// Skipping loads scene 4 directly, without the fade or the log.
		/// </summary>
		public override void LoadNextLevel()
		{
			CoreManager.LoadLevel(1, 4);
		}

		protected override void Start()
		{
			lvlNumber = 1;
			sceneNumber = 3;
			base.Start();
			sub = new SubtitlesLvl1();
			StartCoroutine(hv.OpenFon());
			StartCoroutine(hv.WaitNextEvent(1, 1f));
		}
	}
}
