/*
 * Runs level 1 scene 5. The ids are not used in numeric order: the fade-in leads to 1 (think
 * dialog), then 2, a 1 s wait, then 6 (teacher angry, Joe's head animation, teacher dialog). After
 * that come 3 (teacher calm, second thought), 4 (fade) and 5 (load scene 6).
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene5 : ManagerLvlBase
	{
		private SubtitlesLvl1 subtitles;

		private Animator anim_teacher;

		private YoungJoeClassSit joe;

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
				StartCoroutine(hv.ShowDialog(2, subtitles.scene5_think));
				break;
			case 2:
				// Event 2 goes to 6, not 3. Event 6's dialog is what then leads to 3.
				StartCoroutine(hv.WaitNextEvent(6, 1f));
				break;
			case 3:
				anim_teacher.SetInteger("emotion", 0);
				StartCoroutine(hv.ShowDialog(4, subtitles.scene5_think2, 1f));
				break;
			case 4:
				StartCoroutine(hv.HideFon(5, fast: false));
				break;
			case 5:
				Debug.Log("ManagerLvl1Scene5: scene finished.");
				CoreManager.LoadLevel(1, 6);
				break;
			case 6:
				anim_teacher.SetInteger("emotion", 1);
				joe.OnHead();
				StartCoroutine(hv.ShowDialog(3, subtitles.scene5_teacher));
				break;
			}
		}

		public override void LoadNextLevel()
		{
			// Skipping reuses case 5, so it logs and loads scene 6.
			EventAdd(5);
		}

		protected override void Start()
		{
			lvlNumber = 1;
			sceneNumber = 5;
			base.Start();
			joe = GameObject.Find("YoungJoe").GetComponent<YoungJoeClassSit>();
			anim_teacher = GameObject.Find("Teacher547").GetComponent<Animator>();
			subtitles = new SubtitlesLvl1();
			StartCoroutine(hv.OpenFon(1));
		}
	}
}
