/*
 * Runs level 1 scene 4. It fades in through its own coroutine on the black panel instead of
 * hv.OpenFon. Event 0, the id BusSchool reports once the bus halts, starts the dialog and stops
 * the wheels. Event 1 fades out after a delay and grants an achievement, and event 2 loads scene
 * 5.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene4 : ManagerLvlBase
	{
		private Image panel_black;

		private show_subtitles table_subtitle;

		private SubtitlesLvl1 subtitles;

		protected override void Start()
		{
			lvlNumber = 1;
			sceneNumber = 4;
			base.Start();
			panel_black = GameObject.Find("Panel254").GetComponent<Image>();
			table_subtitle = GameObject.Find("subtitles65").GetComponent<show_subtitles>();
			subtitles = new SubtitlesLvl1();
			StartCoroutine(OpenFon());
		}

		private IEnumerator OpenFon()
		{
			Color fon_color = panel_black.color;
			// Alpha falls by 0.2 per second, so a fully opaque panel clears in about 5 s. The
			// clamp at 0 is what lets the loop end.
			while (fon_color.a > 0f)
			{
				yield return null;
				fon_color.a -= 0.2f * Time.deltaTime;
				if (fon_color.a < 0f)
				{
					fon_color.a = 0f;
				}
				panel_black.color = fon_color;
			}
		}

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 0:
				// After the dialog starts, the first WheelsRotate found in the scene is stopped.
				StartCoroutine(hv.ShowDialog(1, subtitles.scene4, 1f, 1f));
				((WheelsRotate)Object.FindObjectOfType(typeof(WheelsRotate))).Stop();
				break;
			case 1:
				StartCoroutine(hv.HideFonDelayed(2, 1f, fast: false));
				// The "Back2s" achievement is granted when event 1 arrives.
				CoreManager.platformClient.Achieve("Back2s");
				break;
			case 2:
				CoreManager.LoadLevel(1, 5);
				break;
			}
		}

		public override void LoadNextLevel()
		{
			CoreManager.LoadLevel(1, 5);
		}
	}
}
