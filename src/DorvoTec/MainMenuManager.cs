/*
 * Runs the main menu. A state field picks which CanvasGroup screen is shown, and keyboard events
 * and mouse clicks are routed by that state to the main toggle list, the chapters grid or
 * settings. Update crossfades two music sources by state. Start hides every screen, builds the
 * button list and launches ShowMenu, which on a first run plays the splash and intro video before
 * subscribing input handlers. Loading a level switches to the level state, whose LevelAnimator
 * intro ends by calling CoreManager.LoadLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MelvaFen;
using UnityEngine.Video;

namespace DorvoTec
{
    public class MainMenuManager : MonoBehaviour
    {
        [SerializeField]
        private Toggle continueButton;
        [SerializeField]
        private Toggle newGameButton;
        [SerializeField]
        private Toggle chaptersButton;
        [SerializeField]
        private Toggle settingsButton;
        [SerializeField]
        private Toggle creditsButton;
        [SerializeField]
        private Toggle exitButton;

        /// <summary>
        /// Filled in Start in a fixed order: Continue, New Game, Chapters, Settings, Credits, Exit.
        /// MouseSelected and OnVertical rely on these indexes.
        /// </summary>
        private List<Toggle> buttons = new List<Toggle>();

        [SerializeField]
        private CanvasGroup creditsScreen;
        [SerializeField]
        private CanvasGroup chaptersScreen;
        [SerializeField]
        private CanvasGroup levelScreen;
        [SerializeField]
        private CanvasGroup settingsScreen;
        [SerializeField]
        private CanvasGroup controlsScreen;
        [SerializeField]
        private CanvasGroup confirmationScreen;

        [SerializeField]
        private Scroller scroller;
        [SerializeField]
        private ChaptersController chaptersController;
        [SerializeField]
        private SettingsController settingsController;
        [SerializeField]
        private LevelAnimator lvlAnimator;

        [SerializeField]
        private AudioSource basicMusic;
        [SerializeField]
        private AudioSource voiceMusic;

        [SerializeField]
        private Image fonImage;

        [SerializeField]
        private RawImage intro;

        [SerializeField]
        private GameObject splashScreen;

        enum MainMenuState
        {
            main,
            settings,
            chapters,
            credits,
            controls,
            questionBox,
            level,
            confirmation
        }

        /// <summary>
        /// Serialized so the state can be seen in the inspector; every assignment in this class
        /// goes through the state property.
        /// </summary>
        [SerializeField]
        private MainMenuState _state;

        /// <summary>
        /// A state change hides the old screen and shows the new one, skipping main, which has no
        /// screen. Setting the same state hides and then reshows its screen. The chapters particles
        /// play only in the chapters state.
        /// </summary>
        private MainMenuState state
        {
            get
            {
                return _state;
            }
            set
            {
                if (state != MainMenuState.main)
                {
                    GetScreen(state).Switch(false);
                }

                _state = value;

                if (state != MainMenuState.main)
                {
                    GetScreen(state).Switch(true);
                }
                chaptersController.PlayParticles(_state == MainMenuState.chapters);
            }
        }

        public void LoadLevel(int lvl, int scene)
        {
            state = MainMenuState.level;

            // Level 20, which NewGame and StartNewGame pass, is looked up as level info 0 for the
            // intro, while CoreManager.LoadLevel still receives 20.
            int lvlLoad = lvl == 20 ? 0 : lvl;
            // The load itself is deferred to the animator's finish callback, which runs after a
            // key press and the audio fade.
            lvlAnimator.Anim(LevelConfig.levels.Find(x => x.lvl == lvlLoad), delegate
            {
                CoreManager.cityControlPoint = false;
                CoreManager.LoadLevel(lvl, scene, false);
            });
        }

        /// <summary>
        /// Clears every visible toggle, turns on the clicked one, then runs its action exactly as
        /// the confirm key would. buttonNum is an index into buttons.
        /// </summary>
        public void MouseSelected(int buttonNum)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i].isOn && buttons[i].gameObject.activeInHierarchy)
                {
                    buttons[i].isOn = false;
                }
            }
            buttons[buttonNum].isOn = true;
            // A hidden Continue toggle is skipped even if it is on.
            if (continueButton.isOn && continueButton.gameObject.activeInHierarchy)
            {
                Continue();
            }
            else if (newGameButton.isOn)
            {
                NewGame();
            }
            else if (chaptersButton.isOn)
            {
                Chapters();
            }
            else if (settingsButton.isOn)
            {
                Settings();
            }
            else if (creditsButton.isOn)
            {
                Credits();
            }
            else if (exitButton.isOn)
            {
                Exit();
            }
        }

        private void Update()
        {
            // During the level intro both menu tracks fade toward silence, and no other rule
            // applies.
            if (state == MainMenuState.level)
            {
                basicMusic.volume = Mathf.Lerp(basicMusic.volume, 0f, Time.deltaTime);
                voiceMusic.volume = Mathf.Lerp(voiceMusic.volume, 0f, Time.deltaTime);
                return;
            }

            // Credits fade the basic track out and the voice track in; every other state does the
            // reverse. Lerp by deltaTime closes about 1/60 of the gap per frame at 60 fps.
            if (state == MainMenuState.credits)
            {
                basicMusic.volume = Mathf.Lerp(basicMusic.volume, 0f, Time.deltaTime);
                voiceMusic.volume = Mathf.Lerp(voiceMusic.volume, 1f, Time.deltaTime);
            }
            else
            {
                basicMusic.volume = Mathf.Lerp(basicMusic.volume, 1f, Time.deltaTime);
                voiceMusic.volume = Mathf.Lerp(voiceMusic.volume, 0f, Time.deltaTime);
            }

        }

        public void Continue()
        {
            // Does nothing on first launch. A last level of 0 falls back to NewGame; otherwise the
            // saved level and scene load.
            if (!CoreManager.profile.firstLaunch)
            {
                if (CoreManager.profile.lastLevel == 0)
                {
                    NewGame();
                    return;
                }
                LoadLevel(CoreManager.profile.lastLevel, CoreManager.profile.lastScene);
            }
        }

        public void Chapters()
        {
            chaptersController.Refresh();
            state = MainMenuState.chapters;
        }

        public void Exit()
        {
            CoreManager.Exit();
        }

        public void Settings()
        {
            // Passes this manager to the SettingsController found in the scene before showing the
            // settings screen.
            FindObjectOfType<SettingsController>().Refresh(this);
            state = MainMenuState.settings;
        }

        public void NewGame()
        {
            // Without saved progress, a new game starts directly at level 20, scene 1. With
            // progress, the confirmation screen is shown instead, and confirming runs
            // StartNewGame.
            if (CoreManager.profile.firstLaunch || CoreManager.profile.lastLevel == 0)
            {
                LoadLevel(20, 1);
            }
            else
            {
                state = MainMenuState.confirmation;
                return;
            }
        }

        public void DontStartNewGame()
        {
            ReturnToMain();
        }

        /// <summary>
        /// A confirmed new game returns to main, grants an achievement, empties the saved item
        /// string and the inventory, and saves items through the platform client. Then it loads
        /// level 20, scene 1.
        /// </summary>
        public void StartNewGame()
        {
            ReturnToMain();

            CoreManager.platformClient.Achieve("EngineOn");

            PlayerPrefs.SetString("items", string.Empty);
            Inventory.Instance.Clear();

            CoreManager.platformClient.SaveItems();

            LoadLevel(20, 1);
        }

        /// <summary>
        /// Works as a toggle: from credits it returns to main; otherwise it shows credits and
        /// restarts the scroller, whose onFinish also returns to main.
        /// </summary>
        public void Credits()
        {
            if (state == MainMenuState.credits)
            {
                state = MainMenuState.main;
            }
            else
            {
                state = MainMenuState.credits;
                scroller.Play();
            }
        }

        public void ReturnToMain()
        {
            state = MainMenuState.main;
        }

        //Chapters

        private void OnSelectChapter(int lvl)
        {
            LoadLevel(lvl, 1);
        }

        private void Start()
        {
            // Stays hidden until OnProfileUpdate decides it should show.
            continueButton.gameObject.SetActive(false);
            // OnDisable removes this handler along with the input handlers that ShowMenu adds.
            CoreManager.onProfileUpdate += OnProfileUpdate;

            SwitchOffAllCanvasGroups();

            // vSync follows the profile: a count of 1 syncs to every refresh, and 0 turns it off.
            QualitySettings.vSyncCount = CoreManager.profile.vsync ? 1 : 0;

            state = MainMenuState.main;


            buttons.Clear();
            buttons.Add(continueButton);
            buttons.Add(newGameButton);
            buttons.Add(chaptersButton);
            buttons.Add(settingsButton);
            buttons.Add(creditsButton);
            buttons.Add(exitButton);

            // Input handlers are attached only when ShowMenu reaches them, so keys do nothing
            // during the splash and intro.
            StartCoroutine(ShowMenu());
        }

        private IEnumerator ShowMenu()
        {
            // The splash and intro play only until CoreManager.menuWasStarted is set, and not when
            // the game is over. The waits of 4 s and 14.1 s are fixed times, not tied to the
            // video's end.
            if (!CoreManager.menuWasStarted && !CoreManager.profile.isOver)
            {
                splashScreen.SetActive(true);
                yield return new WaitForSeconds(4f);
                splashScreen.SetActive(false);
                intro.GetComponent<VideoPlayer>().Play();
                yield return new WaitForSeconds(14.1f);
                CoreManager.menuWasStarted = true;
            }
            else
            {
                intro.color = Color.clear;
            }
            scroller.onFinish += ReturnToMain;
            InputManager.onUp += OnUp;
            InputManager.onDown += OnDown;
            InputManager.onRight += OnRight;
            InputManager.onLeft += OnLeft;
            InputManager.onUse += OnEnterButton;
            InputManager.onEsc += OnEsc;
            InputManager.onC += OnEsc;
            chaptersController.onSelect += OnSelectChapter;
            // After the game is over, the flag is cleared and saved, and credits open straight
            // away.
            if (CoreManager.profile.isOver)
            {
                CoreManager.profile.isOver = false;
                CoreManager.WriteSave();
                Credits();
            }
            basicMusic.Play();
            voiceMusic.Play();
            // Fades the intro image and then the background image, each until alpha falls below
            // 0.01, and finally sets the background fully clear.
            while (intro.color.a > 0.01f)
            {
                intro.color = Color.Lerp(intro.color, Color.clear, Time.deltaTime * 3f);
                yield return new WaitForEndOfFrame();
            }
            while (fonImage.color.a > 0.01f)
            {
                fonImage.color = Color.Lerp(fonImage.color, Color.clear, Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            fonImage.color = Color.clear;
        }

        private void OnEnable()
        {
        }

        /// <summary>
        /// Unsubscribes everything that Start and ShowMenu attached; removing a delegate that was
        /// never added has no effect.
        /// </summary>
        private void OnDisable()
        {
            scroller.onFinish -= ReturnToMain;
            CoreManager.onProfileUpdate -= OnProfileUpdate;
            InputManager.onUp -= OnUp;
            InputManager.onDown -= OnDown;
            InputManager.onRight -= OnRight;
            InputManager.onLeft -= OnLeft;
            InputManager.onUse -= OnEnterButton;
            InputManager.onEsc -= OnEsc;
            InputManager.onC -= OnEsc;
            chaptersController.onSelect -= OnSelectChapter;
        }

        /// <summary>
        /// Maps a state to its screen; main and questionBox have none and give null.
        /// </summary>
        private CanvasGroup GetScreen(MainMenuState st)
        {
            switch (st)
            {
                case MainMenuState.credits:
                    return creditsScreen;
                case MainMenuState.chapters:
                    return chaptersScreen;
                case MainMenuState.level:
                    return levelScreen;
                case MainMenuState.settings:
                    return settingsScreen;
                case MainMenuState.controls:
                    return controlsScreen;
                case MainMenuState.confirmation:
                    return confirmationScreen;
                default:
                    return null;
            }
        }

        private void SwitchOffAllCanvasGroups()
        {
            // Walks every MainMenuState value to hide its screen at startup.
            Array enums = Enum.GetValues(typeof(MainMenuState));
            for (int i = 0; i < enums.Length; i++)
            {
                GetScreen((MainMenuState) enums.GetValue(i)).Switch(false);
            }
        }

        private void OnProfileUpdate()
        {
            // Without saved progress the Continue toggle is hidden, and if it was the selected
            // toggle, New Game becomes selected.
            if (CoreManager.profile.firstLaunch || CoreManager.profile.lastLevel == 0)
            {
                if (continueButton.gameObject.activeInHierarchy)
                {
                    continueButton.gameObject.SetActive(false);
                    if (continueButton.isOn)
                        newGameButton.isOn = true;
                }
            }
            else if (!continueButton.gameObject.activeInHierarchy)
            {
                continueButton.gameObject.SetActive(true);
            }
        }

        private void OnUp()
        {
            OnVertical(1);
        }

        private void OnDown()
        {
            OnVertical(-1);
        }

        private void OnRight()
        {
            OnHorizontal(1);
        }

        private void OnLeft()
        {
            OnHorizontal(-1);
        }

        /// <summary>
        /// Left and right act only in chapters and settings; on the main list they do nothing.
        /// </summary>
        private void OnHorizontal(int input)
        {
            if (state == MainMenuState.chapters)
            {
                chaptersController.Move(input > 0 ? Direction.Right : Direction.Left);
            }
            if (state == MainMenuState.settings)
            {
                settingsController.OnHorizontal(input);
            }
        }

        /// <summary>
        /// On the main list, up moves to the previous visible toggle and wraps to Exit. Down moves
        /// to the next toggle and wraps to Continue, or to New Game when Continue is hidden. For
        /// example, with Continue hidden and New Game (index 1) selected, up finds index 0 hidden
        /// and goes to 5.
        /// </summary>
        private void OnVertical(int input)
        {
            if (state == MainMenuState.main)
            {
                // from stays 0 when no visible toggle is on, so the move starts as if Continue
                // were selected.
                int from = 0, to = 0;
                for (int i = 0; i < buttons.Count; i++)
                {
                    if (buttons[i].isOn && buttons[i].gameObject.activeInHierarchy)
                    {
                        from = i;
                        break;
                    }
                }

                if (input > 0)
                {
                    if (from > 0)
                    {
                        if (buttons[from - 1].gameObject.activeInHierarchy)
                        {
                            to = from - 1;
                        }
                        else
                        {
                            to = buttons.Count - 1;
                        }
                    }
                    else
                    {
                        to = buttons.Count - 1;
                    }
                }
                else if (input < 0)
                {
                    if (from < buttons.Count - 1)
                    {
                        to = from + 1;
                    }
                    else
                    {
                        if (buttons[0].gameObject.activeInHierarchy)
                        {
                            to = 0;
                        }
                        else
                        {
                            to = 1;
                        }
                    }
                }

                // After the move, the old toggle is off and the target toggle is on.
                buttons[from].isOn = false;
                buttons[to].isOn = true;
            }
            else if (state == MainMenuState.chapters)
            {
                // Positive input is up, which the chapters grid receives as Direction.Up, moving
                // one row back.
                chaptersController.Move(input > 0 ? Direction.Up : Direction.Down);
            }
            else if (state == MainMenuState.settings)
            {
                if (input < 0)
                {
                    settingsController.OnDown();
                }
                else
                {
                    settingsController.OnUp();
                }
            }
        }

        /// <summary>
        /// Depending on state, the confirm key runs the selected main toggle's action, selects the
        /// highlighted chapter, accepts the new-game confirmation or forwards to settings.
        /// </summary>
        private void OnEnterButton()
        {
            if (state == MainMenuState.main)
            {
                if (continueButton.isOn && continueButton.gameObject.activeInHierarchy)
                {
                    Continue();
                }
                else if (newGameButton.isOn)
                {
                    NewGame();
                }
                else if (chaptersButton.isOn)
                {
                    Chapters();
                }
                else if (settingsButton.isOn)
                {
                    Settings();
                }
                else if (creditsButton.isOn)
                {
                    Credits();
                }
                else if (exitButton.isOn)
                {
                    Exit();
                }
            }
            else if (state == MainMenuState.chapters)
            {
                chaptersController.Select();
            }
            else if (state == MainMenuState.confirmation)
            {
                StartNewGame();
            }
            else if (state == MainMenuState.settings)
            {
                settingsController.OnEnter();
            }
        }

        /// <summary>
        /// Escape and the C key both return to the main state from any state, hiding the current
        /// screen.
        /// </summary>
        private void OnEsc()
        {
            state = MainMenuState.main;
        }
    }
}
/// <summary>
/// Forwards a pointer click on this object to the menu manager, passing this button's index into
/// the manager's buttons list.
/// </summary>
public class OnToggleClickListener : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler// required interface when using the OnPointerClick method.
{

    public int buttonNum;

    public DorvoTec.MainMenuManager manager;

    //Do this when the mouse is clicked over the selectable object this script is attached to.
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        manager.MouseSelected(buttonNum);
    }

}
