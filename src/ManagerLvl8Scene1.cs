/*
 * Runs a chase level. It fades the black panel out and plays an introductory subtitle sequence
 * with optional voice clips. It then spawns enemy cars set by set from enemyCars; when the sets
 * run out, it spawns a fake car and blocks firing once that car reaches x 127. The
 * ManagedChaseScene overrides react to events from other scene objects (car and enemy deaths,
 * bullet counts, death, reload) with random subtitles, an ammo hint or a scene reload. Waiting and
 * DriverHelpTimer loop on shared timer fields that other calls reset, which postpones the next
 * prompt without restarting the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DorvoTec;

public class ManagerLvl8Scene1 : ManagedChaseScene
{
	[SerializeField]
	private ManagerLvl5Scene1.TalibsInCarSet[] enemyCars;

	[Space(10f)]
	[SerializeField]
	private PlayerInCarPostionController playerInCarPostionController;

	[SerializeField]
	private Image blackPanel;
	[SerializeField]
	private CarSpawn carSpawner;
	[SerializeField]
	private GameObject fakeTalib;
	[SerializeField]
	private HintController hintCar;
	/// <summary>
	/// Cars already spawned from the set at curSetPointer; it goes back to zero whenever the
	/// pointer advances.
	/// </summary>
	private int curSetCarCount;
	private int curSetPointer;

	private ChaseSubtitles chaseSubtitleses;
	private show_subtitles tableSubtitle;

	[SerializeField]
	private float showCar = 0.04f;

	/// <summary>
	/// False only while ShowHelp is running for an empty magazine; setting it true again ends that
	/// loop.
	/// </summary>
	private bool reload = true;
	/// <summary>
	/// Seconds left before Waiting shows its next prompt; SpawnCar sets it to 10 and
	/// RecoveryWaiting to 6.
	/// </summary>
	private float timerWaiting = 5;

	private bool carIsComing3Scape;
	private bool carIsComing6Scape;

	private bool driverHelpEscape0;
	private bool driverHelpEscape1;

	private bool firstHelpShow;

	private AIM aim;

	/// <summary>
	/// Handle of the running Waiting loop, kept so it can be stopped before a restart, on a car
	/// kill and on any reload.
	/// </summary>
	private Coroutine waiting;

	private float timerDriverHelp;
	private Coroutine driverHelpTimerCoroutine;

	private Transform fakeCar;

	private AudioSource audioSource;

	#region MonoBehaviour

	private void Start()
	{
		UnityEngine.Cursor.lockState = CursorLockMode.Locked;
		CoreManager.OnStartLevel(8, 1);
		StartCoroutine(OpenFon());

		hintCar.Hide();
	}
	#endregion


	#region Fade sequence

	/// <summary>
	/// Waits until the end of the first frame before looking up scene objects by name. It then
	/// lowers the panel alpha by 0.2 per second, so a fully opaque panel clears in 5 seconds, and
	/// then starts the intro lines.
	/// </summary>
	private IEnumerator OpenFon()
	{
		var fonColor = blackPanel.color;
		yield return new WaitForEndOfFrame();

		chaseSubtitleses = new ChaseSubtitles();
		tableSubtitle = GameObject.Find("subtitles65").GetComponent<show_subtitles>();
		carSpawner = GameObject.Find("CarSpawn").GetComponent<CarSpawn>();
		aim = GameObject.Find("Father").GetComponent<AIM>();

		GameObject.Find("LoadingText").GetComponent<Text>().CrossFadeAlpha(0f, 1f, false);
		UnityEngine.Cursor.visible = false;
		// Every subtitle method plays its voice through this source, so none of them can run
		// before this step.
		audioSource = gameObject.AddComponent<AudioSource>();

		while (fonColor.a > 0)
		{

			yield return null;
			fonColor.a -= 0.2f * Time.deltaTime;
			if (fonColor.a < 0)
			{
				fonColor.a = 0;
			}
			blackPanel.color = fonColor;
		}


		StartCoroutine(IntroductorySubtitles());
	}

	/// <summary>
	/// Grants the "devil" achievement when the inherited killedUnneccessary count is below 5. It
	/// then raises the panel alpha by 0.4 per second (2.5 s from clear to opaque) and loads level
	/// 9, scene 1.
	/// </summary>
	IEnumerator HideFon()
	{
		var fonColor = blackPanel.color;
		if (killedUnneccessary < 5 && CoreManager.platformClient != null)
		{
			CoreManager.platformClient.Achieve("devil");
		}
		while (fonColor.a < 1)
		{
			yield return null;

			fonColor.a += 0.4f * Time.deltaTime;
			if (fonColor.a > 1)
			{
				fonColor.a = 1;
			}
			blackPanel.color = fonColor;
		}

		CoreManager.LoadLevel(9, 1, false);
	}
	#endregion

	private void CarIsComingSubtitles()
	{
		int num;
		while (true)
		{
			// Rerolls until the index is not an already used 2 or 5; the first pick of either
			// marks it as used.
			num = Random.Range(0, chaseSubtitleses.car_is_coming_twoscene.Length);
			if (num == 2)
			{
				if (carIsComing3Scape)
				{
					continue;
				}

				carIsComing3Scape = true;
			}

			if (num == 5)
			{
				if (carIsComing6Scape)
				{
					continue;
				}

				carIsComing6Scape = true;
			}

			break;
		}

		tableSubtitle.SetText(chaseSubtitleses.car_is_coming_twoscene[num]);

		// The voice clip name comes from the subtitle key: "Subtitles/Chase/Line1" becomes
		// "Chase_Line1" and is loaded from "Voices/Chase_Line1". A missing clip leaves the text
		// silent.
		var audioFileName = chaseSubtitleses.car_is_coming_twoscene[num].Replace("Subtitles/", string.Empty).Replace('/', '_');
		var audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);
		if (audioClip != null)
		{
			audioSource.PlayOneShot(audioClip);
		}
	}


	#region Subtitles

	IEnumerator IntroductorySubtitles()
	{
		for (int i = 0; i < chaseSubtitleses.Introductory_subtitles_twoscene.Length; i++)
		{
			tableSubtitle.SetText(chaseSubtitleses.Introductory_subtitles_twoscene[i]);

			var audioFileName = chaseSubtitleses.Introductory_subtitles_twoscene[i].Replace("Subtitles/", string.Empty).Replace('/', '_');
			var audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);
			if (audioClip != null)
			{
				audioSource.PlayOneShot(audioClip);
			}
			// Each line stays for its clip's length, or, without a clip, for 0.12 s per character
			// of the localized text: 50 characters give 6 s.
			var show_time = audioClip != null ? audioClip.length : (I2.Loc.ScriptLocalization.Get(chaseSubtitleses.Introductory_subtitles_twoscene[i]).Length * 0.12f);
			while (show_time > 0)
			{
				yield return null;
				show_time -= Time.deltaTime;
			}
		}

		// Only after the last intro line does the first car spawn and the player get to fire.
		SpawnCar();
		aim.SetFireOn();
	}

	/// <summary>
	/// Plays a random line from the array, so the array must not be empty.
	/// </summary>
	private void ShowSubtitles(string[] showsubtitles)
	{
		int num = Random.Range(0, showsubtitles.Length);
		tableSubtitle.SetText (showsubtitles[num]);

		var audioFileName = showsubtitles[num].Replace("Subtitles/", string.Empty).Replace('/', '_');
		var audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);
		if (audioClip != null)
		{
			audioSource.PlayOneShot(audioClip);
		}
	}

	private void ShowSubtitles(string[] showsubtitles, int number)
	{
		tableSubtitle.SetText (showsubtitles[number]);

		var audioFileName = showsubtitles[number].Replace("Subtitles/", string.Empty).Replace('/', '_');
		var audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);
		if (audioClip != null)
		{
			audioSource.PlayOneShot(audioClip);
		}
	}

	#endregion

	#region Override seene managment methods

	/// <summary>
	/// Polls every frame until the fake car's x drops to 127 or below, then blocks the player's
	/// fire. EndScene2 relies on fakeCar being set here.
	/// </summary>
	IEnumerator StartFinalCutscene()
	{
		fakeCar = carSpawner.SpawnFakeCar(fakeTalib);

		while (fakeCar.position.x > 127)
		{
			yield return null;
		}
		aim.BlockFire();
	}


	/// <summary>
	/// With two sets of counts 2 and 1, the calls spawn a set-0 car, a set-0 car and then a set-1
	/// car. The fourth call finds set 1 used up, moves the pointer to 2, finds no set there and
	/// starts the final cutscene. The cutscene paths return before the waiting timer restarts.
	/// </summary>
	public override void SpawnCar()
	{
		if (carSpawner != null)
		{
			var talibInCarSet = enemyCars[curSetPointer];

			try
			{
				if (curSetCarCount == talibInCarSet.count)
				{
					curSetPointer++;
					curSetCarCount = 0;

					if (curSetPointer < enemyCars.Length)
					{
						talibInCarSet = enemyCars[curSetPointer];
						carSpawner.SpawnCar(talibInCarSet.type);
						curSetCarCount++;
					}
					else
					{
						StartCoroutine(StartFinalCutscene());
						return;
					}
				}
				else
				{
					if (curSetPointer < enemyCars.Length)
					{
						carSpawner.SpawnCar(talibInCarSet.type);
						curSetCarCount++;
					}
					else
					{
						StartCoroutine(StartFinalCutscene());
						return;
					}
				}
			}
			catch (System.IndexOutOfRangeException)
			{
				// An out-of-range index inside the try is handled the same way as running out of
				// sets.
				StartCoroutine(StartFinalCutscene());
				return;
			}
		}

		// Each spawn restarts Waiting with a 10-second timer, so the first waiting prompt comes 10
		// s after the car appears.
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}

		waiting = StartCoroutine(Waiting());

		timerWaiting = 10;

		// Random.Range(0, 100) gives 0–99, so values below 50 are an even chance of a
		// car-is-coming line.
		if (Random.Range(0, 100) < 50)
		{
			CarIsComingSubtitles();
		}
	}

	/// <summary>
	/// Sets the timer back to 6 s without restarting the coroutine, so the next prompt moves later.
	/// </summary>
	public override void RecoveryWaiting()
	{
		timerWaiting = 6;
	}

	IEnumerator Waiting()
	{
		while (true)
		{
			if (timerWaiting < 1)
			{
				timerWaiting = 6;
			}

			while (timerWaiting > 0)
			{
				timerWaiting -= Time.deltaTime;
				yield return null;
			}
			
			int number;
			if (playerInCarPostionController.GetHide())
			{
				number = 0;
			}
			else
			{
				number = Random.Range(0, chaseSubtitleses.waiting.Length);
			}
			ShowSubtitles(chaseSubtitleses.waiting, number);
		}
	}


	public override void DeadCar()
	{
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}

		if (!tableSubtitle.IsBusyLine1())
		{
			ShowSubtitles(chaseSubtitleses.car_is_down);
		}
	}

	public override void SetPlayerDeadWithCar(bool carIsDead)
	{
		// Setting reload true ends any running ShowHelp loop before the death line plays.
		reload = true;
		ShowSubtitles(carIsDead ? chaseSubtitleses.car_dead : chaseSubtitleses.player_dead);
		StartCoroutine(ReloadSceneDelayed());
	}

	/// <summary>
	/// The panel turns opaque at once after 2.3 s, and the active scene reloads 4 s later, about
	/// 6.3 s after death.
	/// </summary>
	public IEnumerator ReloadSceneDelayed()
	{
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}

		yield return new WaitForSeconds(2.3f);
		var fonColor = blackPanel.color;
		fonColor.a = 1;
		blackPanel.color = fonColor;
		yield return new WaitForSeconds(4f);

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}


	public override void DeadTaliban()
	{
		if (!tableSubtitle.IsBusyLine1() && Random.Range(0, 100) < 30)
		{
			ShowSubtitles(chaseSubtitleses.kill_talib_secondscene);
		}
	}

	/// <summary>
	/// Every call stops the running timer. Passing true restarts it with the first prompt after 3
	/// s; passing false leaves it stopped.
	/// </summary>
	public override void DriverHelp(bool on)
	{
		timerDriverHelp = 3f;

		if (driverHelpTimerCoroutine != null)
		{
			StopCoroutine(driverHelpTimerCoroutine);
		}

		if (on)
		{
			driverHelpTimerCoroutine = StartCoroutine(DriverHelpTimer());
		}
	}

	public override void RecoveryDriverTimer()
	{
		timerDriverHelp = 10f;
	}

	IEnumerator DriverHelpTimer()
	{
		while (true)
		{
			if (timerDriverHelp < 1f)
			{
				timerDriverHelp = 8f;
			}

			while (timerDriverHelp > 0)
			{
				timerDriverHelp -= Time.deltaTime;
				yield return null;
			}

			int number = 0;

			while (true)
			{
				number = Random.Range(0, chaseSubtitleses.driver_help.Length);
				if (number == 0)
				{
					if (driverHelpEscape0)
					{
						continue;
					}

					driverHelpEscape0 = true;
				}

				if (number == 1)
				{
					if (driverHelpEscape1)
					{
						continue;
					}

					driverHelpEscape1 = true;
				}

				break;
			}
			ShowSubtitles(chaseSubtitleses.driver_help, number);
		}
	}

	/// <summary>
	/// Set once the ending starts so that ReloadScene does nothing afterward.
	/// </summary>
	private bool sceneEnded;

	/// <summary>
	/// Needs fakeCar, so StartFinalCutscene must have run first. Each part-one line is timed like
	/// the intro lines. The first part-two line then holds for 7 s after a 1 s pause, and the fade
	/// to the next level follows.
	/// </summary>
	public override IEnumerator EndScene2()
	{
		sceneEnded = true;
		fakeCar.gameObject.GetComponentInChildren<TalibanFakeRPGanim>().Shoot();

		foreach (var t in chaseSubtitleses.end_secondscene_part1)
		{
			tableSubtitle.SetText(t);

			var audioFileName = t.Replace("Subtitles/", string.Empty).Replace('/', '_');
			var audioClip = (AudioClip)Resources.Load("Voices/" + audioFileName);
			if (audioClip != null)
			{
				audioSource.PlayOneShot(audioClip);
			}

			yield return new WaitForSeconds(audioClip != null ? audioClip.length : (I2.Loc.ScriptLocalization.Get(t).Length * 0.12f));
		}

		yield return new WaitForSeconds(1f);
		tableSubtitle.SetText(chaseSubtitleses.end_secondscene_part2[0]);
		yield return new WaitForSeconds(7f);

		StartCoroutine(HideFon());
	}

	/// <summary>
	/// Like ReloadSceneDelayed without the 2.3 s delay or a death line. The panel turns opaque at
	/// once and the scene reloads 4 s later.
	/// </summary>
	public override IEnumerator ReloadScene()
	{
		if (sceneEnded)
			yield break;

		if (waiting != null)
		{
			StopCoroutine(waiting);
		}

		var fonColor = blackPanel.color;
		fonColor.a = 1;
		blackPanel.color = fonColor;
		yield return new WaitForSeconds(4f);

		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public override void CountBullet(int bullet)
	{
		// Any positive count ends the empty-magazine help. PlayerInCarPostionController reports 10
		// when a reload starts, which ends the help but, not being above 10, leaves the hint
		// shown.
		if (!reload && bullet > 0)
		{
			reload = true;
		}

		if (bullet > 10)
		{
			hintCar.Hide();
		}

		if (bullet <= 5 && bullet > 0)
		{
			if (!tableSubtitle.IsBusyLine1())
			{
			}
		}
		else if (bullet == 0)
		{
			// Each call with zero starts its own ShowHelp.
			StartCoroutine(ShowHelp());
		}
	}

	IEnumerator ShowHelp()
	{
		reload = false;

		yield return new WaitForSeconds(3f);
		hintCar.Show();
		hintCar.Attract();

		while (!reload)
		{
			while (tableSubtitle.IsBusyLine1())
			{
				if (reload)
				{
					yield break;
				}

				yield return null;
			}
			ShowSubtitles(chaseSubtitleses.help_0_bullet);
			yield return new WaitForSeconds(5f);
		}
	}

	#endregion
}
