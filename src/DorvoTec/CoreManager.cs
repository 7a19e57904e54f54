/*
 * Keeps one persistent game object that holds CoreManager and InputManager, plus a static Profile
 * of player progress and settings stored as JSON either in PlayerPrefs or through a platform
 * client. Start runs when the singleton is created and picks the storage: if a SteamClient exists
 * in the scene it loads the profile, otherwise ReadSave reads PlayerPrefs. Level scripts call
 * OnStartLevel, which records progress, notifies onProfileUpdate subscribers and then saves.
 * LoadLevel turns a level and scene pair into a scene name through SceneConfig and can swap in a
 * comics scene. Each setter saves right after changing a field.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System;

namespace DorvoTec {
	public class CoreManager : MonoBehaviour {
		/// <summary>
		/// PlayerPrefs key for the profile JSON, used only when no platform client was found.
		/// </summary>
		public const string prefsKey = "profile1";
		public bool bDontDestroyOnLoad = true;

		private static CoreManager _instance;
		/// <summary>
		/// Created with default values, so the getters work before any save has been read.
		/// </summary>
		private static Profile _profile = new Profile();

		public static bool menuWasStarted = false;
		public static IPlatformClient platformClient = null;
		public static bool cityControlPoint = false;
		/// <summary>
		/// Raised after a save is loaded and after each OnStartLevel.
		/// </summary>
		public static Action onProfileUpdate;

		#region Public

		public static Profile profile { get { return _profile; } private set { _profile = value; } }

		// subtitles
		public static bool GetSubsOn() {
			return _profile.subsOn;
		}
		public static void SetSubsOn(bool on) {
			_profile.subsOn = on;
			WriteSave();
		}
		// vsync
		public static bool GetVsyncOn() {
			return _profile.vsync;
		}
		public static void SetVsyncOn(bool on) {
			_profile.vsync = on;
			WriteSave();
		}
		// exit
		public static void Exit() {
			Debug.Log ("CoreManager: exit.");
			Application.Quit ();
		}

		public static CoreManager instance {
			get {
				// The first access builds the singleton object, so this getter never returns null.
				InitInstance ();
				return _instance;
			}
			private set {
				_instance = value;
			}
		}

		// callbacks
		public static void OnStartLevel(int lvl, int scene) {
			InitInstance ();

			// Starting any level ends the first-launch state for good.
			if (profile.firstLaunch) {
				profile.firstLaunch = false;
			}

			// Level 20 is stored as 0 and every other value is stored as given, e.g.
			// OnStartLevel(20, 3) records lastLevel 0 and lastScene 3.
			profile.lastLevel = lvl == 20 ? 0 : lvl;
			profile.lastScene = scene;

			// Add lvl to opens
			if (!profile.openLevels.Contains (lvl)) {
				profile.openLevels.Add (lvl);
			}

			if (onProfileUpdate != null)
				onProfileUpdate ();

			// Saving after the callback means changes that subscribers make to profile are
			// included in the save.
			WriteSave ();

			// Volume is kept as a percentage (default 100); 100 gives a listener volume of 1.0 and
			// 40 gives 0.4.
			AudioListener.volume = profile.volume * 0.01f;
		}

		public static void LoadLevel(int lvl) {
			LoadLevel (lvl, 1, false);
		}

		public static void LoadLevel(int lvl, int scene, bool withComics = false) {
			// When no SceneConfig entry matches, this is the menu scene name.
			string sceneName = SceneConfig.GetSceneName (lvl, scene);
			// Scene 1 of levels 2–8, 10 and 11 is replaced by a comics scene, e.g. LoadLevel(3, 1,
			// true) loads "Comics2_2"; any other pair keeps its configured name.
			if (withComics) {
				if (lvl == 2 && scene == 1) {
					sceneName = "Comics1";
				}
				else if (lvl == 3 && scene == 1) {
					sceneName = "Comics2_2";
				} else if (lvl == 4 && scene == 1) {
					sceneName = "Comics3";
				} else if (lvl == 5 && scene == 1) {
					sceneName = "Comics4";
				} else if (lvl == 6 && scene == 1) {
					sceneName = "Comics5";
				} else if (lvl == 7 && scene == 1) {
					sceneName = "Comics6";
				} else if (lvl == 8 && scene == 1) {
					sceneName = "Comics7";
				} else if (lvl == 10 && scene == 1) {
					sceneName = "Comics8";
				} else if (lvl == 11 && scene == 1) {
					sceneName = "Comics9";
				}
			}
			// Items are saved only when moving past recorded progress. With lastLevel 3 and
			// lastScene 2, loading (4,1) or (3,3) saves, but (3,2) or (2,5) does not. The values
			// compared are the ones from before the new scene runs OnStartLevel.
			if (platformClient != null && (lvl > profile.lastLevel || (lvl == profile.lastLevel && scene > profile.lastScene))) {
				platformClient.SaveItems();
			}
			Debug.Log ("CoreManager: loading lvl " + lvl + ", scene " + scene + ": " + sceneName);
			SceneManager.LoadScene (sceneName);
		}

		public static void LoadMenu() {
			Debug.Log ("CoreManager: loading menu: " + SceneConfig.menu);
			SceneManager.LoadScene (SceneConfig.menu);
		}
			
		public static void TestResult(int result) {
			profile.testResult = result;
			WriteSave ();
		}

		#endregion

		#region Private

		/// <summary>
		/// Start is called directly so the profile is loaded before the caller continues. When
		/// Unity later calls Start itself, _instance already equals this, so that second pass does
		/// nothing.
		/// </summary>
		private static void InitInstance() {
			if (_instance == null) {
				GameObject coreManager = new GameObject ("GlobalSingltones");
				CoreManager cm = coreManager.AddComponent<CoreManager> ();
				cm.Start ();
				coreManager.AddComponent<InputManager> ();
			}
		}

		/// <summary>
		/// With persistence on, the first instance wins and any later one destroys its whole game
		/// object. With it off, every instance takes over _instance and reloads the profile.
		/// </summary>
		void Start() {
			if (bDontDestroyOnLoad) {
				if(_instance == null) {
					_instance = this;
					DontDestroyOnLoad(gameObject);
					Debug.Log("CoreManager: initialized.");
					// The result also decides where WriteSave sends data from now on.
					platformClient = FindObjectOfType<SteamClient>();
					if (platformClient != null) {
						platformClient.LoadProfile();
					}
					else {
						ReadSave ();
					}
					if (GetComponent<InputManager>() == null) {
						gameObject.AddComponent<InputManager>();
					}
				} else 
				if(_instance != this) {
					Debug.Log("Destroyed CoreManager");
					Destroy(gameObject);
				}
			} 
			else {
				_instance = this;
				Debug.Log("NO CoreManager: initialized.");
				platformClient = FindObjectOfType<SteamClient>();
				if (platformClient != null) {
					platformClient.LoadProfile();
				}
				else {
					ReadSave ();
				}
				if (GetComponent<InputManager>() == null) {
					gameObject.AddComponent<InputManager>();
				}
			}
		}

		/// <summary>
		/// The string "null" is the default returned when the key is absent. In that case the
		/// default profile is written. JSON that parses to null leaves the current profile
		/// unchanged.
		/// </summary>
		public static void ReadSave() {
			string prof = PlayerPrefs.GetString (prefsKey, "null");
			if (!prof.Equals ("null")) {
				Profile loaded = JsonUtility.FromJson<Profile>(prof);
				if (loaded != null) {
					Debug.Log ("CoreManager: reading save: " + prof);
					profile = loaded;

					if (onProfileUpdate != null)
						onProfileUpdate ();
				}
			} else {
				WriteSave ();
			}
		}

		/// <summary>
		/// Writes to PlayerPrefs only when there is no platform client; otherwise the JSON is
		/// passed to the client.
		/// </summary>
		public static void WriteSave() {
			string json = JsonUtility.ToJson(profile);
			if (platformClient == null) {
				PlayerPrefs.SetString (prefsKey, json);
			}
			else {
				platformClient.SaveProfile (json);
				Debug.Log ("CoreManager: writing save: " + json);
			}
		}

		#endregion
	}
}
