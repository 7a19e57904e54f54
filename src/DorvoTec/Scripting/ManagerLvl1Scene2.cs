/*
 * Runs level 1 scene 2. Start fades in, event 1 starts the bus, event 2 plays the bus-arrival line
 * with its voice clip and sends the hero running, event 3 fades out, and event 4 loads scene 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorvoTec.Scripting
{
	public class ManagerLvl1Scene2 : ManagerLvlBase
	{
		private BusMove bus;

		private Image panelBlack;

		private show_subtitles tableSubtitle;

		private SubtitlesLvl1 subtitles;

		private AutoMovement hero;

		private float fadingSpeedModificator = 0.5f;

		private bool busAdd = true;

		protected override void Start()
		{
			lvlNumber = 1;
			sceneNumber = 2;
			base.Start();
			bus = GameObject.Find("schoolBusHalf").GetComponent<BusMove>();
			panelBlack = GameObject.Find("Panel254").GetComponent<Image>();
			tableSubtitle = GameObject.Find("subtitles65").GetComponent<show_subtitles>();
			subtitles = new SubtitlesLvl1();
			hero = GameObject.Find("YoungJoe").GetComponent<AutoMovement>();
			StartCoroutine(hv.OpenFon());
		}

		public override void EventAdd(int id)
		{
			switch (id)
			{
			case 1:
				AddBus();
				break;
			case 2:
				SubtitlesComeBus();
				break;
			case 3:
				StartCoroutine(hv.HideFon(4, fast: false));
				break;
			case 4:
				CoreManager.LoadLevel(1, 3);
				break;
			}
		}

		public override void LoadNextLevel()
		{
			CoreManager.LoadLevel(1, 3);
		}

		private void SubtitlesComeBus()
		{
			tableSubtitle.SetText(subtitles.bus_come[0]);
			// The voice clip name comes from the subtitle path. "Subtitles/Lvl1/mst001" loses its
			// prefix and its slashes become underscores, giving "Lvl1_mst001", which is loaded
			// from "Voices/Lvl1_mst001".
			string fileName = subtitles.bus_come[0].Replace("Subtitles/", string.Empty).Replace('/', '_');
			AudioClip clip = Resources.Load("Voices/" + fileName) as AudioClip;
			((AudioSource)Object.FindObjectOfType(typeof(AudioSource))).PlayOneShot(clip);
			// The hero is switched to AI movement and run mode after the voice starts.
			hero.SetRunning(run: true);
			hero.SetAutoMovement(on: true);
			hero.MoveOnAI(run: true);
		}

		private void AddBus()
		{
			// busAdd stays false after the first call, so repeated event 1 calls start the bus
			// only once.
			if (busAdd)
			{
				busAdd = false;
				bus.StartMove();
			}
		}
	}
}
