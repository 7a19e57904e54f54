/*
 * Runs level 1 scene 6, the test. The dialog flag is true while a scripted dialog plays, and
 * random chatter on event 3 is held back then. Event 3 counts answered questions, and the fifth
 * brings up the half-test dialog. Event 8 cycles through pencil sounds. Event 7 reads the Result
 * object, grants an achievement for a 5, records the score and loads scene 7.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene6 : ManagerLvlBase
	{
		private SubtitlesLvl1 subtitles;

		private bool dialog;

		private int among_vopros;

		[SerializeField]
		private AudioClip[] pencilAnwers;

		[SerializeField]
		private AudioClip pencilEnd;

		[SerializeField]
		private AudioSource audioSource;

		private int pencilCounter;

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
				dialog = true;
				StartCoroutine(hv.ShowDialog(2, subtitles.scene6_think));
				break;
			case 2:
				dialog = false;
				break;
			case 3:
				// Because of the pre-increment, the count equals 5 on the fifth call only, and
				// later calls go past it. On that call, case 4 sets dialog first, so the random
				// line is skipped.
				if (++among_vopros == 5)
				{
					EventAdd(4);
				}
				// Random.Range with ints excludes the maximum, so this draws 0 to 99. The 50
				// values from 50 up give a half chance.
				if (Random.Range(0, 100) >= 50 && !dialog)
				{
					StartCoroutine(hv.ShowRandomDialog(-1, subtitles.scene6_random));
				}
				break;
			case 4:
				dialog = true;
				StartCoroutine(hv.ShowDialog(2, subtitles.scene6_half_test));
				break;
			case 5:
				StartCoroutine(hv.ShowDialog(-1, subtitles.scene6_end_scene));
				break;
			case 6:
				StartCoroutine(hv.HideFon(7, fast: false));
				break;
			case 7:
			{
				Result result = (Result)Object.FindObjectOfType(typeof(Result));
				// Only a result of exactly 5 earns "aplus". Any result is still recorded before
				// scene 7 loads.
				if (result.result == 5)
				{
					CoreManager.platformClient.Achieve("aplus");
				}
				CoreManager.TestResult(result.result);
				CoreManager.LoadLevel(1, 7);
				break;
			}
			case 8:
				// The clips play in order. With 3 clips, calls play 0, 1 and 2, and the fourth
				// call resets the counter and recurses to play clip 0.
				if (pencilCounter < pencilAnwers.Length)
				{
					audioSource.PlayOneShot(pencilAnwers[pencilCounter], 0.8f);
					pencilCounter++;
				}
				else
				{
					pencilCounter = 0;
					EventAdd(8);
				}
				break;
			case 9:
				audioSource.PlayOneShot(pencilEnd, 0.8f);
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
			sceneNumber = 6;
			base.Start();
			subtitles = new SubtitlesLvl1();
			StartCoroutine(hv.OpenFon());
			StartCoroutine(hv.WaitNextEvent(1, 2f));
		}
	}
}
