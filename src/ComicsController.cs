/*
 * Runs a comic cutscene as a sequence of photo panels the player steps through with directional
 * input. Each accepted press advances cursorPos. SetCameraToPhoto then starts DelayedCameraMove,
 * which moves and zooms the camera and calls Speak to play that panel's subtitle keys from
 * ComicsSubtitles, chosen by nextScene and panel index. Input stays blocked until EventAdd clears
 * waitForEndText and a cooldown has passed. A press on the last panel calls Exit, which pulls the
 * camera back, fades out and loads nextScene. Update eases each panel's shader effect towards its
 * target every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DorvoTec;
using DorvoTec.Scripting;

public class ComicsController : ManagerLvlBase
{
	/// <summary>
	/// Per-panel settings: zoom above 0 zooms the camera in, 0 or less zooms out; cameraPosition is
	/// where the camera moves for this panel.
	/// </summary>
	[System.Serializable]
	public class ComicsPhoto
	{
		public _2dxFX_GrayScale photo;
		public _2dxFX_BurnFX photoLastComics;
		public GameObject effectObject;
		public float zoom;
		public Vector3 cameraPosition;
	}
	[SerializeField]
	private ComicsPhoto[] photos;
	[SerializeField]
	private Vector3 cameraExitPos;

	[SerializeField]
	private string nextScene;

	[SerializeField]
	private Text notificationEnd;
	[SerializeField]
	private Text notificationStart;

	private ComicsPhoto curPhoto;
	private ComicsPhoto prevPhoto;
	private ComicsCameraController cameraController;
	private float lastMoveTime;
	/// <summary>
	/// Starts at -1 so that the first accepted press lands on panel 0.
	/// </summary>
	private int cursorPos = -1;
	private ManagerTools manager;
	private ComicsSubtitles subtitles;
	private Coroutine dialogCoroutine;
	private Coroutine notificationCoroutine;
	/// <summary>
	/// Set true by Speak and cleared by EventAdd; while true, MovementPossible rejects all input.
	/// </summary>
	private bool waitForEndText;

	[SerializeField]
	private AudioClip next;

	void Start ()
	{
		cameraController = Camera.main.GetComponent<ComicsCameraController> ();

		// These are static events, so they must be removed in OnDisable and Exit or the handlers
		// outlive this scene.
		InputManager.onUp += OnUp;
		InputManager.onDown += OnDown;
		InputManager.onLeft += OnLeft;
		InputManager.onRight += OnRight;

		manager = new ManagerTools (
			this,
			gameObject.AddComponent<AudioSource>(),
			FindObjectsOfType<Speaker>(),
			FindObjectOfType<MusicController>()
		).Start ();

		manager.GetAudioSourceForOneShot ().volume = 0.7f;

		StartCoroutine (manager.OpenFonDelayed (-1, 2F));
		subtitles = new ComicsSubtitles ();

		// Hidden at once so the end notification only appears after DelayedNotification fades it
		// in.
		notificationEnd.CrossFadeAlpha (0F, 0.02F, false);
		if (notificationStart != null) {
			notificationStart.CrossFadeAlpha (0F, 4F, false);
		}
	}

	void OnDisable() {
		InputManager.onUp -= OnUp;
		InputManager.onDown -= OnDown;
		InputManager.onLeft -= OnLeft;
		InputManager.onRight -= OnRight;
	}

	/// <summary>
	/// Lerp by Time.deltaTime eases each value a fraction of the remaining gap per frame, e.g. at
	/// 60 fps with the factor 2 about 3% per frame. In the "MainMenu" variant only the panel being
	/// left is burned; otherwise the current panel loses its grayscale and the previous one regains
	/// it.
	/// </summary>
	private void Update ()
	{
		if (nextScene == "MainMenu") {
			if (prevPhoto != null) {
				prevPhoto.photoLastComics.Destroyed = Mathf.Lerp (prevPhoto.photoLastComics.Destroyed, 1F, Time.deltaTime);
				prevPhoto.effectObject.SetActive (true);
			}
		} else {
			if (curPhoto != null) {
				curPhoto.photo._EffectAmount = Mathf.Lerp (curPhoto.photo._EffectAmount, 0F, Time.deltaTime * 2F);
			}
			if (prevPhoto != null) {
				prevPhoto.photo._EffectAmount = Mathf.Lerp (prevPhoto.photo._EffectAmount, 1F, Time.deltaTime * 2F);
			}
		}
	}

	/// <summary>
	/// The id is ignored. It unblocks input and, unless the last panel is showing, restarts the
	/// 4-second timer that shows notificationEnd.
	/// </summary>
	public override void EventAdd(int id)
	{
		waitForEndText = false;
		if (notificationCoroutine != null) {
			StopCoroutine (notificationCoroutine);
		}
		if (cursorPos < photos.Length - 1) {
			notificationCoroutine = StartCoroutine (DelayedNotification ());
		}
	}

	public override void LoadNextLevel()
	{
	}

	/// <summary>
	/// All four direction handlers are identical, so any direction advances. Example with 3 photos:
	/// -1 to 0, 0 to 1, 1 to 2, and the next press calls Exit instead of moving.
	/// </summary>
	private void OnUp ()
	{
		if (!MovementPossible ()) {
			return;
		}
		notificationEnd.CrossFadeAlpha (0F, 0.3F, false);
		if (cursorPos == photos.Length - 1) {
			Exit ();
			return;
		}
		cursorPos = Mathf.Clamp (cursorPos + 1, 0, photos.Length - 1);
		SetCameraToPhoto ();
	}

	private void OnDown ()
	{
		if (!MovementPossible ()) {
			return;
		}
		notificationEnd.CrossFadeAlpha (0F, 0.3F, false);
		if (cursorPos == photos.Length - 1) {
			Exit ();
			return;
		}
		cursorPos = Mathf.Clamp (cursorPos + 1, 0, photos.Length - 1);
		SetCameraToPhoto ();
	}

	private void OnLeft ()
	{
		if (!MovementPossible ()) {
			return;
		}
		notificationEnd.CrossFadeAlpha (0F, 0.3F, false);
		if (cursorPos == photos.Length - 1) {
			Exit ();
			return;
		}
		cursorPos = Mathf.Clamp (cursorPos + 1, 0, photos.Length - 1);
		SetCameraToPhoto ();
	}

	private void OnRight ()
	{
		if (!MovementPossible ()) {
			return;
		}
		notificationEnd.CrossFadeAlpha (0F, 0.3F, false);
		if (cursorPos == photos.Length - 1) {
			Exit ();
			return;
		}
		cursorPos = Mathf.Clamp (cursorPos + 1, 0, photos.Length - 1);
		SetCameraToPhoto ();
	}

	private void SetCameraToPhoto ()
	{
		// Read by MovementPossible as the start of the input cooldown.
		lastMoveTime = Time.time;
		prevPhoto = curPhoto;
		curPhoto = photos [cursorPos];

		// No page-turn sound for the first panel.
		if (cursorPos != 0 && next != null) {
			manager.GetAudioSourceForOneShot ().PlayOneShot (next);
		}
		// In the "MainMenu" variant the camera waits 1.5 s after leaving a panel, leaving time for
		// the burn effect on prevPhoto.
		StartCoroutine (DelayedCameraMove ((nextScene == "MainMenu" && prevPhoto != null) ? 1.5F : 0F));
	}

	private IEnumerator DelayedCameraMove(float delay)
	{
		yield return new WaitForSeconds (delay);
		cameraController.Move (curPhoto.cameraPosition);
		if (curPhoto.zoom > 0F) {
			cameraController.Zoom (curPhoto.zoom);
		} else {
			cameraController.ZoomOut ();
		}
		// Cancels any dialog or notification still running from the previous panel before the new
		// one speaks.
		if (dialogCoroutine != null) {
			StopCoroutine (dialogCoroutine);
		}
		if (notificationCoroutine != null) {
			StopCoroutine (notificationCoroutine);
		}
		StartCoroutine (manager.StopDialogInComicsOnly ());
		Speak ();
	}

	private void Speak()
	{
		// Stays empty when nextScene or cursorPos matches no case, so ShowDialog gets no lines.
		string[] strings = new string[]{ };
		waitForEndText = true;

		switch (nextScene) {
		case "Comics2_1":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics1_photo1;
				break;
			case 1:
				strings = subtitles.comics1_photo2;
				break;
			case 2:
				strings = subtitles.comics1_photo3;
				break;
			}
			break;
		case "1HomeLate":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics2_photo1;
				break;
			case 1:
				strings = subtitles.comics2_photo2;
				break;
			case 2:
				strings = subtitles.comics2_photo3;
				break;
			case 3:
				strings = subtitles.comics2_photo4;
				break;
			}
			break;
		case "1ClassHQ":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics3_photo1;
				break;
			case 1:
				strings = subtitles.comics3_photo2;
				break;
			case 2:
				strings = subtitles.comics3_photo3;
				break;
			}
			break;
		case "City":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics4_photo1;
				break;
			case 1:
				strings = subtitles.comics4_photo2;
				break;
			case 2:
				strings = subtitles.comics4_photo3;
				break;
			}
			break;
		case "chase":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics5_photo1;
				break;
			case 1:
				strings = subtitles.comics5_photo2;
				break;
			case 2:
				strings = subtitles.comics5_photo3;
				break;
			}
			break;
		case "Village":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics6_photo1;
				break;
			case 1:
				strings = subtitles.comics6_photo2;
				break;
			case 2:
				strings = subtitles.comics6_photo3;
				break;
			}
			break;
		case "LabNew":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics7_photo1;
				break;
			case 1:
				strings = subtitles.comics7_photo2;
				break;
			case 2:
				strings = subtitles.comics7_photo3;
				break;
			}
			break;
		case "chasetwo":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics8_photo1;
				break;
			case 1:
				strings = subtitles.comics8_photo2;
				break;
			case 2:
				strings = subtitles.comics8_photo3;
				break;
			}
			break;
		case "1Mountains":
			switch (cursorPos) {
			case 0:
				strings = subtitles.comics9_photo1;
				break;
			case 1:
				strings = subtitles.comics9_photo2;
				break;
			case 2:
				strings = subtitles.comics9_photo3;
				break;
			case 3:
				strings = subtitles.comics9_photo4;
				break;
			case 4:
				strings = subtitles.comics9_photo5;
				break;
			}
			break;
		case "MainMenu":
			// The final comic also switches music tracks and volume per panel; volume drops to 0.6
			// on panel 2 and returns to 1 on panel 4.
			switch (cursorPos) {
			case 0:
				manager.ToMusicTrack (1);
				strings = subtitles.comics10_photo1;
				break;
			case 1:
				manager.ToMusicTrack (2);
				strings = subtitles.comics10_photo2;
				break;
			case 2:
				manager.SetMusicVolume (0.6F);
				manager.ToMusicTrack (3);
				strings = subtitles.comics10_photo3;
				break;
			case 3:
				manager.ToMusicTrack (2);
				strings = subtitles.comics10_photo4;
				break;
			case 4:
				manager.SetMusicVolume (1F);
				strings = subtitles.comics10_photo5;
				break;
			case 5:
				manager.ToMusicTrack (0);
				strings = subtitles.comics10_photo6;
				break;
			}
			break;
		}

		// Zero duration hides the notification immediately while a new dialog starts.
		notificationEnd.CrossFadeAlpha (0F, 0F, false);

		dialogCoroutine = StartCoroutine (manager.ShowDialog (-1, strings, 1F, 0.1F));
		if (notificationCoroutine != null) {
			StopCoroutine (notificationCoroutine);
		}
	}

	private bool MovementPossible()
	{
		// Example: if lastMoveTime is 10 and GetLastTextLength returns 3, input is accepted only
		// once Time.time passes 14.
		return (!waitForEndText && (Time.time > lastMoveTime + 1F + manager.GetLastTextLength()));
	}

	/// <summary>
	/// Setting curPhoto to null stops its grayscale easing; moving it to prevPhoto lets Update fade
	/// or burn it out.
	/// </summary>
	private void Exit()
	{
		prevPhoto = curPhoto;
		curPhoto = null;

		cameraController.Move (cameraExitPos);
		cameraController.ZoomOut ();
		InputManager.onUp -= OnUp;
		InputManager.onDown -= OnDown;
		InputManager.onLeft -= OnLeft;
		InputManager.onRight -= OnRight;
		StartCoroutine (manager.HideFonDelayed (-1, 1F, false));
		StartCoroutine (LoadLevel ());
	}

	private IEnumerator DelayedNotification()
	{
		yield return new WaitForSeconds (4F);
		notificationEnd.CrossFadeAlpha (1F, 0.5F, false);
	}

	/// <summary>
	/// The profile is flagged and saved before the wait, so the flag is stored even if the scene
	/// changes early. The 9-second wait in the "MainMenu" variant leaves room for the closing
	/// dialog; other comics wait 3 s.
	/// </summary>
	private IEnumerator LoadLevel ()
	{
		if (nextScene == "MainMenu") {
			CoreManager.profile.isOver = true;
			CoreManager.WriteSave ();
			dialogCoroutine = StartCoroutine (manager.ShowDialog (-1, subtitles.comics10_end, 2F, 1.5F));
			CoreManager.platformClient.Achieve ("end");
		}
		if (nextScene == "1ClassHQ") {
			CoreManager.platformClient.Achieve ("farewell");
		}
		yield return new WaitForSeconds (nextScene == "MainMenu" ? 9F : 3F);
		SceneManager.LoadScene (nextScene);
	}
}
