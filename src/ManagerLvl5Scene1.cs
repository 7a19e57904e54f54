/*
 * Runs a chase scene. It fades in from black, plays intro subtitles with voice clips, and then
 * spawns enemy cars from the enemyCars plan, one entry at a time. When the plan runs out, it plays
 * the ending lines and fades out to the next level. Between cars, the Waiting coroutine shows nag
 * lines whenever its timer runs down. The ammo count reported to CountBullet drives the hint and
 * the help lines, and player death reloads the scene.
 */
using System.Collections;
using DorvoTec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagerLvl5Scene1 : ManagedChaseScene
{
	/// <summary>
	/// One entry of the spawn plan: count cars of the type prefab are spawned before the next entry
	/// starts.
	/// </summary>
	[System.Serializable]
	public class TalibsInCarSet
	{
		public GameObject type;

		public int count;
	}

	[SerializeField]
	private TalibsInCarSet[] enemyCars;

	[SerializeField]
	[Space(10f)]
	private PlayerInCarPostionController playerInCarPostionController;

	[SerializeField]
	private Image blackPanel;

	[SerializeField]
	private CarSpawn carSpawner;

	[SerializeField]
	private HintController hintCar;

	[SerializeField]
	private Text month;

	private AudioSource audioSource;

	/// <summary>
	/// Number of cars already spawned from the entry at curSetPointer.
	/// </summary>
	private int curSetCarCount;

	private int curSetPointer;

	private ChaseSubtitles chaseSubtitleses;

	private show_subtitles tableSubtitle;

	/// <summary>
	/// These flags make the car-coming lines at index 2 and index 5 play at most once per scene.
	/// </summary>
	private bool carIsComing3Scape;

	private bool carIsComing6Scape;

	private bool firstHelpShow;

	private AIM aim;

	private Coroutine waiting;

	[SerializeField]
	private float showCar = 0.04f;

	/// <summary>
	/// Set to false only by ShowHelp. Setting it back to true ends ShowHelp's out-of-ammo loop.
	/// </summary>
	private bool reload = true;

	/// <summary>
	/// Seconds left before Waiting shows its next line. SpawnCar sets it to 10 and RecoveryWaiting
	/// sets it to 6.
	/// </summary>
	private float timerWaiting = 5f;

	private void Start()
	{
		StartCoroutine(OpenFon());
		CoreManager.OnStartLevel(5, 1);
		Cursor.lockState = CursorLockMode.Locked;
		hintCar.Hide();
	}

	private IEnumerator OpenFon()
	{
		Color fonColor = blackPanel.color;
		month.CrossFadeAlpha(0f, 3.5f, ignoreTimeScale: true);
		// The scene objects are looked up after one frame, before the fade starts.
		yield return new WaitForEndOfFrame();
		chaseSubtitleses = new ChaseSubtitles();
		tableSubtitle = GameObject.Find("subtitles65").GetComponent<show_subtitles>();
		carSpawner = GameObject.Find("CarSpawn").GetComponent<CarSpawn>();
		aim = Object.FindObjectOfType<AIM>();
		Cursor.visible = false;
		GameObject.Find("LoadingText").GetComponent<Text>().CrossFadeAlpha(0f, 1f, ignoreTimeScale: false);
		audioSource = base.gameObject.AddComponent<AudioSource>();
		while (fonColor.a > 0f)
		{
			yield return null;
			// Alpha drops 0.2 per second, so a fully black panel takes 5 seconds to clear.
			fonColor.a -= 0.2f * Time.deltaTime;
			if (fonColor.a < 0f)
			{
				fonColor.a = 0f;
			}
			blackPanel.color = fonColor;
		}
		StartCoroutine(IntroductorySubtitles());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator HideFon()
	{
		Color fonColor = blackPanel.color;
		CoreManager.platformClient.Achieve("chase");
		while (fonColor.a < 1f)
		{
			yield return null;
			// Alpha rises 0.4 per second, so the panel goes from clear to black in 2.5 seconds
			// before level 6 loads.
			fonColor.a += 0.4f * Time.deltaTime;
			if (fonColor.a > 1f)
			{
				fonColor.a = 1f;
			}
			blackPanel.color = fonColor;
		}
		CoreManager.LoadLevel(6, 1, withComics: true);
	}

	private void CarIsComingSubtitles()
	{
		int num;
		// Rerolls the index when it lands on a once-only line that has already been used.
		while (true)
		{
			num = Random.Range(0, chaseSubtitleses.car_is_coming_firstscene.Length);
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
		tableSubtitle.SetText(chaseSubtitleses.car_is_coming_firstscene[num]);
		// The voice clip name comes from the subtitle key: "Subtitles/" is removed and slashes
		// become underscores, so "Subtitles/a/b" loads Voices/a_b. If no clip is found, only the
		// text is shown.
		string text = chaseSubtitleses.car_is_coming_firstscene[num].Replace("Subtitles/", string.Empty).Replace('/', '_');
		AudioClip clip = Resources.Load("Voices/" + text) as AudioClip;
		if (clip != null)
		{
			audioSource.PlayOneShot(clip);
		}
	}

	private IEnumerator IntroductorySubtitles()
	{
		for (int i = 0; i < chaseSubtitleses.Introductory_subtitles_firstscene.Length; i++)
		{
			tableSubtitle.SetText(chaseSubtitleses.Introductory_subtitles_firstscene[i]);
			string audioFileName = chaseSubtitleses.Introductory_subtitles_firstscene[i].Replace("Subtitles/", string.Empty).Replace('/', '_');
			AudioClip audioClip = Resources.Load("Voices/" + audioFileName) as AudioClip;
			if (audioClip != null)
			{
				audioSource.PlayOneShot(audioClip);
			}
			// Without a clip, each line stays 0.12 seconds per character of the localized text, so
			// 50 characters give 6 seconds.
			float show_time = audioClip != null ? audioClip.length : (I2.Loc.ScriptLocalization.Get(chaseSubtitleses.Introductory_subtitles_firstscene[i]).Length * 0.12f);
			while (show_time > 0f)
			{
				yield return null;
				show_time -= Time.deltaTime;
			}
		}
		// The first car spawns and firing is enabled only after the intro lines finish.
		SpawnCar();
		aim.SetFireOn();
	}

	private void ShowSubtitles(string[] showsubtitles)
	{
		int num = Random.Range(0, showsubtitles.Length);
		tableSubtitle.SetText(showsubtitles[num]);
		string text = showsubtitles[num].Replace("Subtitles/", string.Empty).Replace('/', '_');
		AudioClip clip = Resources.Load("Voices/" + text) as AudioClip;
		if (clip != null)
		{
			audioSource.PlayOneShot(clip);
		}
	}

	private void ShowSubtitles(string[] showsubtitles, int number)
	{
		tableSubtitle.SetText(showsubtitles[number]);
		string text = showsubtitles[number].Replace("Subtitles/", string.Empty).Replace('/', '_');
		AudioClip clip = Resources.Load("Voices/" + text) as AudioClip;
		if (clip != null)
		{
			audioSource.PlayOneShot(clip);
		}
	}

	private IEnumerator EndSceneSuccessfully()
	{
		// Waits 6 seconds, shows each ending line for its clip length or its text-based time,
		// waits 4 more seconds and then fades out.
		yield return new WaitForSeconds(6f);
		foreach (string text in chaseSubtitleses.end_subtitle_firstdcene)
		{
			tableSubtitle.SetText(text);
			string audioFileName = text.Replace("Subtitles/", string.Empty).Replace('/', '_');
			AudioClip audioClip = Resources.Load("Voices/" + audioFileName) as AudioClip;
			if (audioClip != null)
			{
				audioSource.PlayOneShot(audioClip);
			}
			yield return new WaitForSeconds(audioClip != null ? audioClip.length : (I2.Loc.ScriptLocalization.Get(text).Length * 0.12f));
		}
		yield return new WaitForSeconds(4f);
		StartCoroutine(HideFon());
	}

	public override IEnumerator ReloadScene()
	{
		// Stops the nag loop so no subtitle appears during the reload. The panel goes black at
		// once and the scene reloads 4 seconds later.
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}
		Color fonColor = blackPanel.color;
		fonColor.a = 1f;
		blackPanel.color = fonColor;
		yield return new WaitForSeconds(4f);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public IEnumerator ReloadSceneDelayed()
	{
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}
		// Unlike ReloadScene, this leaves 2.3 seconds before the panel goes black.
		yield return new WaitForSeconds(2.3f);
		Color fonColor = blackPanel.color;
		fonColor.a = 1f;
		blackPanel.color = fonColor;
		yield return new WaitForSeconds(4f);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Example with the plan [A×2, B×1]: the first two calls spawn A; the third finds the count
	/// equal to 2, moves to B and spawns it; the fourth moves past the end and starts the ending
	/// instead of spawning.
	/// </summary>
	public override void SpawnCar()
	{
		if (carSpawner != null)
		{
			TalibsInCarSet talibsInCarSet = enemyCars[curSetPointer];
			if (curSetCarCount == talibsInCarSet.count)
			{
				curSetPointer++;
				curSetCarCount = 0;
				if (curSetPointer < enemyCars.Length)
				{
					talibsInCarSet = enemyCars[curSetPointer];
					carSpawner.SpawnCar(talibsInCarSet.type);
					curSetCarCount++;
				}
				else
				{
					StartCoroutine(EndSceneSuccessfully());
					return;
				}
			}
			else if (curSetPointer < enemyCars.Length)
			{
				carSpawner.SpawnCar(talibsInCarSet.type);
				curSetCarCount++;
			}
			else
			{
				StartCoroutine(EndSceneSuccessfully());
				return;
			}
		}
		// Every spawn restarts the nag loop with a 10-second timer, and half the time it also
		// plays a car-coming line.
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}
		waiting = StartCoroutine(Waiting());
		timerWaiting = 10f;
		if (Random.Range(0, 100) < 50)
		{
			CarIsComingSubtitles();
		}
	}

	public override void RecoveryWaiting()
	{
		timerWaiting = 6f;
	}

	private IEnumerator Waiting()
	{
		while (true)
		{
			// A timer that ran out is reset to 6 seconds, so nag lines repeat every 6 seconds
			// until something resets the timer. While the player is hidden, the first waiting line
			// is always used.
			if (timerWaiting < 1f)
			{
				timerWaiting = 6f;
			}
			while (timerWaiting > 0f)
			{
				timerWaiting -= Time.deltaTime;
				yield return null;
			}
			int number = ((!playerInCarPostionController.GetHide()) ? Random.Range(0, chaseSubtitleses.waiting.Length) : 0);
			ShowSubtitles(chaseSubtitleses.waiting, number);
		}
	}

	public override void DeadCar()
	{
		if (waiting != null)
		{
			StopCoroutine(waiting);
		}
		// Destroyed-car lines are skipped when the first subtitle line is busy, so they never cut
		// off another line.
		if (!tableSubtitle.IsBusyLine1())
		{
			ShowSubtitles(chaseSubtitleses.car_is_down);
		}
	}

	public override void SetPlayerDeadWithCar(bool carIsDead)
	{
		// Ending ShowHelp's loop here stops help lines from playing over the death line.
		reload = true;
		ShowSubtitles((!carIsDead) ? chaseSubtitleses.player_dead : chaseSubtitleses.car_dead);
		StartCoroutine(ReloadSceneDelayed());
	}

	public override void DeadTaliban()
	{
		// A kill line plays 30% of the time, and only when the first subtitle line is free.
		if (!tableSubtitle.IsBusyLine1() && Random.Range(0, 100) < 30)
		{
			ShowSubtitles(chaseSubtitleses.kill_talib_firstscene);
		}
	}

	public override void CountBullet(int bullet)
	{
		// Any positive ammo count ends a running ShowHelp loop.
		if (!reload && bullet > 0)
		{
			reload = true;
		}
		if (bullet > 10)
		{
			hintCar.Hide();
		}
		// With 1 to 5 bullets and a free subtitle line, help plays 40% of the time. The first time
		// uses the first_help lines; later times use help_5_bullet.
		if (bullet <= 5 && bullet > 0 && !tableSubtitle.IsBusyLine1())
		{
			if (Random.Range(0, 100) < 40)
			{
				if (!firstHelpShow)
				{
					ShowSubtitles(chaseSubtitleses.first_help);
					firstHelpShow = true;
					hintCar.Show();
				}
				else
				{
					ShowSubtitles(chaseSubtitleses.help_5_bullet);
					hintCar.Show();
				}
			}
		}
		else if (bullet == 0)
		{
			StartCoroutine(ShowHelp());
		}
	}

	private IEnumerator ShowHelp()
	{
		// After 3 seconds the hint is shown and highlighted. Then a no-ammo line repeats every 5
		// seconds, each one waiting for the first subtitle line to be free, until reload becomes
		// true.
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

	/// <summary>
	/// These hooks have no effect in this scene; EndScene2 only yields one frame.
	/// </summary>
	public override void DriverHelp(bool on)
	{
	}

	public override void RecoveryDriverTimer()
	{
	}

	public override IEnumerator EndScene2()
	{
		yield return null;
	}
}
