/*
 * Runs the last three scenes of level three as numbered event chains. Each manager's EventAdd
 * switches on an id and starts dialog, fade or wait coroutines on hv. Most of those calls are
 * handed the id of another case, so a scene moves forward one case at a time. Start sets the level
 * and scene numbers, builds the subtitle table and opens the first step. LoadNextLevel jumps
 * straight to the case that loads the next scene. The medical-station scene keeps a retry flag in
 * PlayerPrefs across reloads and counts failed healing attempts within one load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DorvoTec.Scripting
{
    // Медстанция
    public class ManagerLvl3Scene2 : ManagerLvlBase
    {
        /// <summary>
        /// Counts failed healing attempts in this load and indexes scene2_fail_test. It starts at
        /// zero again after case 7 reloads the scene, because the reload creates a new component.
        /// </summary>
        private subtitlesLvl3 sub;
        private ActionHeal actionHeal;
        private int fail_level;
        public EventTrigger event_triger;
        [SerializeField]
        private AudioClip doorOpen;
        [SerializeField]
        private AudioClip doorClose;
        [SerializeField]
        private AudioSource aSource;
        /// <summary>
        /// Only case 13 sets this. When it is true, case 11 skips the achievement.
        /// </summary>
        private bool noAchieve;

        public override void EventAdd(int id)
        {
            switch (id)
            {
                case 1:
                    // The PlayerPrefs key survives the reload in case 7. Missing means a first
                    // visit; 1, which case 6 writes just before reloading, means a retry; any
                    // other stored value falls back to the first dialog.
                    if (!PlayerPrefs.HasKey("ManagerLvl3Scene2_first_dialog"))
                    {// первый заход
                        StartCoroutine(hv.ShowDialog(2, sub.scene2_first));
                    }
                    else if (PlayerPrefs.GetInt("ManagerLvl3Scene2_first_dialog") == 1)
                    {// второй и последующие, если есть варианты
                        StartCoroutine(hv.ShowDialog(2, sub.scene2_first_again));
                    }
                    else
                    {// если не сгенерировало (первый заход в реальном времени)
                        StartCoroutine(hv.ShowDialog(2, sub.scene2_first));
                    }
                    break;
                case 2:
                    actionHeal.SetActive(true);
                    break;
                case 3:
                    StartCoroutine(hv.ShowDialog(4, sub.scene2_before_treatment));
                    break;
                case 4: // диалог после нажатия pulsometr
                    actionHeal.OnPulsometr();
                    break;
                case 5: // если указанные кнопки не были нажаты в нужной последовательности 
                    // Runs before the branch on every failure. On the last failure line the
                    // SetActive(false) below follows it.
                    actionHeal.SetActive(true);
                    if (fail_level < sub.scene2_fail_test.Length)
                    {
                        // scene2_fail_test has four entries. Failures 0 to 2 show a line and pass
                        // -1, which no case handles. The fourth failure (fail_level 3, which is
                        // Length-1) passes 6, and case 6 stores the retry flag and reloads.
                        // fail_level++ moves on only after indexing.
                        int id_close_fon = fail_level == sub.scene2_fail_test.Length-1? 6: -1;
                        if (id_close_fon != -1)// последняя реплика пустяковая
                        {
                            actionHeal.SetActive(false);
                        }
                        StartCoroutine(hv.ShowDialog(id_close_fon, sub.scene2_fail_test[fail_level++]));
                    }
                    break;
                case 6:
                    PlayerPrefs.SetInt("ManagerLvl3Scene2_first_dialog", 1);
                    StartCoroutine(hv.HideFon(7, false));
                    break;
                case 7:
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    break;
                case 8:
                    StartCoroutine(hv.ShowDialog(4, sub.scene2_second_tratment));
                    break;
                case 9:
                    StartCoroutine(hv.ShowDialog(4, sub.scene2_last_treatment));
                    break;
                case 10:
                    StartCoroutine(hv.ShowDialog(-1, sub.scene2_final_dialog));
                    // The trigger stays off from Start until this final dialog begins.
                    event_triger.SetWork(true);
                    break;
                case 11:
                    StartCoroutine(hv.HideFon(12, false));
                    // Event 13 suppresses the achievement only if it arrives before event 11.
                    if (!noAchieve)// achive
                    {
                        CoreManager.platformClient.Achieve("hope");
                    }
                    
                    // The door sound plays at once while the fade runs.
                    aSource.PlayOneShot(doorOpen);
                    break;
                case 12:
                    Debug.Log("ManagerLvl3Scene2: scene finished.");
                    // Loads level 3 scene 3, the same numbers ManagerLvl3Scene3 assigns in its
                    // Start.
                    CoreManager.LoadLevel(3, 3, false);
                    break;
                case 13:// не получать achive
                    noAchieve = true;
                    break;
            }
        }

        public override void LoadNextLevel()
        {
            // Goes straight to the load step and skips the fade, achievement and door sound of
            // case 11.
            EventAdd(12);
        }

        protected override void Start()
        {
            lvlNumber = 3;
            sceneNumber = 2;
            // lvlNumber and sceneNumber are set before base.Start() runs, so anything done with
            // them there sees this scene's values.
            base.Start();
            event_triger.SetWork(false);
            // GameObject.Find returns null when no active object is named Dummy, and the
            // GetComponent call on it then throws, so the scene must contain that object.
            actionHeal = GameObject.Find("Dummy").GetComponent<ActionHeal>();
            // sub is created only here, so EventAdd must not run before Start.
            sub = new subtitlesLvl3();
            // OpenFon gets -1, and WaitNextEvent(1) starts the chain separately. The other two
            // scenes pass 1 to OpenFon instead.
            StartCoroutine(hv.OpenFon(-1));
            StartCoroutine(hv.WaitNextEvent(1, 1f));
            aSource.PlayOneShot(doorClose);
        }
    }

    //  дом
    public class ManagerLvl3Scene3 : ManagerLvlBase
    {
        private subtitlesLvl3 sub;
        /// <summary>
        /// Disabled in Start and enabled only by case 2, after the opening thoughts.
        /// </summary>
        private WaitInputwsdaEvent wait;
        public override void EventAdd(int id)
        {
            
            switch (id)
            {
                case 1:
                    // Passing 2 means the end of these thoughts enables input waiting.
                    StartCoroutine(hv.ShowDialog(2, sub.scene3_think));
                    break;
                case 2:
                    // wait 
                    wait.enabled = true;
                    break;
                case 3:
                    // выход
                    StartCoroutine(hv.HideFon(4));
                    break;
                case 4:
                    Debug.Log("ManagerLvl3Scene3: scene finished.");
                    CoreManager.LoadLevel(3, 4, false);
                    break;
                case 5:
                    // wait 
                    StartCoroutine(hv.ShowRandomDialog(-1, sub.scene3_wait));
                    break;
            }
        }

        public override void LoadNextLevel()
        {
            EventAdd(4);
        }

        protected override void Start()
        {
            lvlNumber = 3;
            sceneNumber = 3;
            base.Start();
            // GetComponent returns null if the component is missing from this object, and the next
            // line would then throw.
            wait = GetComponent<WaitInputwsdaEvent>();
            wait.enabled = false;
            sub = new subtitlesLvl3();
            StartCoroutine(hv.OpenFon(1));
        }
    }

    // флешбеки
    public class ManagerLvl3Scene4 : ManagerLvlBase
    {
        private subtitlesLvl3 sub;

        public override void EventAdd(int id)
        {
            switch (id)
            {
                case 1:
                    // Passes -1, so the ending starts only when something else raises event 3.
                    StartCoroutine(hv.ShowDialog(-1, sub.scene4_think, 0.07f));
                    break;
                case 3:
                    StartCoroutine(hv.ShowDialog(4, sub.scene4_end, 0.07f));
                    break;
                case 4:
                    StartCoroutine(hv.HideFon(5, false));
                    break;
                case 5:
                    Debug.Log("ManagerLvl3Scene4: scene finished.");
                    // The flag is cleared before the level-four load.
                    CoreManager.cityControlPoint = false;
                    CoreManager.LoadLevel(4, 1, true);
                    break;
            }
        }

        public override void LoadNextLevel()
        {
            EventAdd(5);
        }

        protected override void Start()
        {
            lvlNumber = 3;
            sceneNumber = 4;
            base.Start();
            sub = new subtitlesLvl3();
            StartCoroutine(hv.OpenFon(1));
        }
    }
}
