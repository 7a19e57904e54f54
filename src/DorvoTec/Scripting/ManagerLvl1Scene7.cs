/*
 * Runs level 1 scene 7, the result dialog. It feeds lines one at a time: event 1 picks an array by
 * the profile's test result, shows the next line and schedules itself again after a random delay.
 * When the lines run out, event 3 sets dialogb. Event 5, sent when each line ends, clears it, and
 * event 4 plays random waiting chatter only while it is clear.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene7 : ManagerLvlBase
	{
		private int dialog;

		private SubtitlesLvl1 sub;

		private bool dialogb;

		public float minTime = 5f;

		public float maxTime = 7f;

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
			{
				string[] sub_to_show;
				// A result of 5 picks the excellent lines, 4 or 3 picks the good lines, and
				// anything else picks the default set.
				if (CoreManager.profile.testResult == 5)
				{
					sub_to_show = this.sub.scene7_dialog_excellent;
				}
				else if (CoreManager.profile.testResult == 4)
				{
					sub_to_show = this.sub.scene7_dialog_good;
				}
				else if (CoreManager.profile.testResult == 3)
				{
					sub_to_show = this.sub.scene7_dialog_good;
				}
				else
				{
					sub_to_show = this.sub.scene7_dialog;
				}
				int next_event = (dialog >= sub_to_show.Length) ? (-1) : 1;
				if (next_event == -1)
				{
					EventAdd(3);
				}
				else
				{
					// Each line is wrapped in a one-element array, so every ShowDialog call shows
					// exactly one line.
					string[] s = new string[1]
					{
						sub_to_show[dialog++]
					};
					StartCoroutine(hv.ShowDialog(5, s, 0.07f));
					// The next line comes after a random delay between minTime and maxTime, which
					// is 5 to 7 s by default.
					StartCoroutine(hv.WaitNextEvent(next_event, Random.Range(minTime, maxTime)));
				}
				break;
			}
			case 2:
				StartCoroutine(hv.WaitNextEvent(1, 5f));
				break;
			case 3:
				dialogb = true;
				break;
			case 4:
				if (!dialogb)
				{
					StartCoroutine(hv.ShowRandomDialog(-1, sub.scene7_wait));
				}
				break;
			case 5:
				dialogb = false;
				break;
			case 6:
				StartCoroutine(hv.HideFon(7, fast: false));
				break;
			case 7:
				Debug.Log("ManagerLvl1Scene7: scene finished.");
				CoreManager.LoadLevel(1, 8);
				break;
			}
		}

		public override void LoadNextLevel()
		{
			EventAdd(7);
		}

		protected override void Start()
		{
			lvlNumber = 1;
			sceneNumber = 7;
			base.Start();
			sub = new SubtitlesLvl1();
			StartCoroutine(hv.OpenFon(2));
		}
	}
}
