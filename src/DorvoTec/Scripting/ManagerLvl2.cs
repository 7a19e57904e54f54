/*
 * Drives the four scenes of level two, each manager subclassing ManagerLvlBase and reacting to
 * numbered events in EventAdd. Start sets lvlNumber and sceneNumber before base.Start, then begins
 * a fade, dialog or timed wait through hv. A non-negative first argument of those hv calls matches
 * a case of the same switch, and -1 matches none, so a scene advances from case to case. One case
 * per scene calls CoreManager.LoadLevel for the next scene, and LoadNextLevel jumps straight to
 * it. subtitlesLvl2 holds the subtitle resource paths the dialogs receive.
 */
using UnityEngine;
using DorvoTec;

namespace DorvoTec.Scripting
{
    public class ManagerLvl2Scene1 : ManagerLvlBase
    {
        private AutoMovement hero;
        [SerializeField] private GameObject poster;
        [SerializeField] private GameObject roomCollider;
        private subtitlesLvl2 sub = new subtitlesLvl2();


        public override void EventAdd(int id)
        {
            switch (id)
            {
                case 0:
                    // Case 0 is named by the opening dialog in Start; it opens the fade with -1
                    // and turns the hero's automatic movement off, undoing what Start set.
                    StartCoroutine(hv.OpenFon(-1));
                    hero.SetAutoMovement(false);
                    break;
                case 1:
                    // Turns automatic movement back on but with MoveOnAI(false), then shows the
                    // second dialog without naming a follow-up case.
                    hero.SetAutoMovement(true);
                    hero.MoveOnAI(false);
                    StartCoroutine(hv.ShowDialog(-1, sub.scene1_second, 0.07f, 0.4f));
                    break;
                case 2:
                    // The fade names case 3, which loads scene 2 of level 2.
                    StartCoroutine(hv.HideFon(3, false));
                    break;
                case 3:
                    Debug.Log("ManagerLvl2Scene1: scene finished.");
                    CoreManager.LoadLevel(2, 2, false);
                    break;
            }
        }

        public override void LoadNextLevel()
        {
            // Loads the next scene at once, skipping the fade of case 2.
            EventAdd(3);
        }

        protected override void Start()
        {
            lvlNumber = 2;
            sceneNumber = 1;

            base.Start();
            // GameObject.Find returns null when no object has this name, so the scene needs an
            // object of exactly this name carrying AutoMovement.
            hero = GameObject.Find("Joe").GetComponent<AutoMovement>();
            hero.SetAutoMovement(true);

            sub = new subtitlesLvl2();
            StartCoroutine(hv.ShowDialog(0, sub.scene1_first, 0.07f, 0.4f));

            // The poster is shown only while IsItemExists reports the "game" item, hidden
            // otherwise.
            poster.SetActive( Inventory.Instance.IsItemExists("game"));
        }
    }

    public class ManagerLvl2Scene2 : ManagerLvlBase
    {

        private Lvl2Scene2Car car;

        private subtitlesLvl2 subtit = new subtitlesLvl2();


        public override void EventAdd(int id)
        {
            switch (id)
            {
                // Case 1 is named by the fade in Start. Both coroutines start in the same call, so
                // the 2.7 wait naming case 4, which starts the car, runs alongside the dialog
                // rather than after it.
                case 1:
                    StartCoroutine(hv.ShowDialog(-1, subtit.scene2, 0.07f, 2));
					StartCoroutine(hv.WaitNextEvent(4, 2.7f));
                    break;
                case 2:
                    // Case 2 comes from Lvl2Scene2Car.Update once the car passes its end point;
                    // the fade names case 3.
                    StartCoroutine(hv.HideFon(3, false));
                    break;
                case 3:
                    Debug.Log("ManagerLvl2Scene2: scene finished.");
                    CoreManager.LoadLevel(2, 3, false);
                    break;
				case 4:
					car.StartCar ();
					break;
            }
        }

        public override void LoadNextLevel()
        {
            EventAdd(3);
        }

        protected override void Start()
        {
            lvlNumber = 2;
            sceneNumber = 2;
            base.Start();
            car = GameObject.Find("FatherCar").GetComponent<Lvl2Scene2Car>();

            StartCoroutine(hv.OpenFon(1));
        }

    }

    public class ManagerLvl2Scene3 : ManagerLvlBase
    {
        [SerializeField] private MovementController joeMovementController;
        [SerializeField] private GameObject wallTable;

        private subtitlesLvl2 sub;

        bool wait;

        /// <summary>
        /// Index of the next scene3_dialog line; it only grows, so each of the 13 lines is shown at
        /// most once.
        /// </summary>
        int num_dial;

        /// <summary>
        /// Guards case 4 so the wall table and end dialog are set up only once.
        /// </summary>
        bool fourthWas;


        public override void EventAdd(int id)
        {
            switch (id)
            {
                case 1:
                    StartCoroutine(hv.ShowDialog(2, sub.scene3_first,0f,0.4f));
                    break;
                case 2:
                    // While the controller's speed is about zero, case 2 re-queues itself every
                    // 0.5 instead of advancing. Otherwise each line names case 2 again, so the
                    // loop runs line by line; once num_dial reaches 13 nothing names case 2 and it
                    // ends.
                    if (Mathf.Approximately(joeMovementController.GetSpeed(), 0f))
                    {
                        StartCoroutine(hv.WaitNextEvent(2, 0.5f));
                    }
                    else
                    {
                        if (num_dial < sub.scene3_dialog.Length)
                        {
                            // A one-element array, so each pass shows exactly one line.
                            string[] text_dialog = { sub.scene3_dialog[num_dial] };
                            num_dial++;
                            StartCoroutine(hv.ShowDialog(2, text_dialog, 0f, 0.4f));
                        }
                    }
                    break;
                case 3:
                    // Halts every coroutine this manager started, including the case 2 loop and
                    // its pending waits, before the table line is shown.
                    StopAllCoroutines();
                    StartCoroutine(hv.ShowDialog(-1, sub.scene3_table, 0f, 0.4f));
                    break;
                case 4:
                    if (fourthWas)
                        return;
                    fourthWas = true;
                    wallTable.SetActive(true);
                    // The end dialog names case 5, whose fade names case 6, which loads scene 4.
                    StartCoroutine(hv.ShowDialog(5, sub.scene3_end_dialog, 0f, 0.4f));
                    break;
                case 5:
                    StartCoroutine(hv.HideFon(6, false));
                    break;
                case 6:
                    Debug.Log("ManagerLvl2Scene3: scene finished.");
                    CoreManager.LoadLevel(2, 4, false);
                    break;
                case 7:
                    wait = true;
                    break;
                case 8:
                    wait = false;
                    break;
                case 9:
                    StartCoroutine(hv.ShowRandomDialog(-1, sub.scene3_wait_range0));
                    break;
                case 10:
                    StartCoroutine(hv.ShowRandomDialog(-1, sub.scene3_wait_range1));
                    break;
            }

        }

        public override void LoadNextLevel()
        {
            EventAdd(6);
        }

        protected override void Start()
        {
            lvlNumber = 2;
            sceneNumber = 3;
            base.Start();
            sub = new subtitlesLvl2();

            StartCoroutine(hv.OpenFon(-1));
            StartCoroutine(hv.WaitNextEvent(1, 1f));

        }
    }

    public class ManagerLvl2Scene4 : ManagerLvlBase
    {

        private subtitlesLvl2 sub;
        /// <summary>
        /// Counts hits from case 2; case 7 compares it with 10 to pick the ending.
        /// </summary>
        private int result = 0;

        [SerializeField] private AudioClip fly;
        [SerializeField] private AudioClip thunder;

        /// <summary>
        /// Hits still to report in case 4; starts at 6 and drops by one per hit, so after 6 hits
        /// case 4 shows nothing.
        /// </summary>
        private int amount_target = 6;

        public override void EventAdd(int id)
        {
            switch (id)
            {
                case 1:
                    StartCoroutine(hv.ShowDialog(-1, sub.scene4_first, 0f, 0.4f));
                    break;
                case 2:
                    // Case 2 is a hit: it updates both counters, plays the fly clip, and its
                    // random hit line names case 4.
                    amount_target--;
                    result++;
                    this.GetComponent<AudioSource>().PlayOneShot(fly);
                    StartCoroutine(hv.ShowRandomDialog(4, sub.scene4_hit));
                    break;
                case 3:
                    StartCoroutine(hv.ShowRandomDialog(-1, sub.scene4_miss));
                    break;
                case 4:
                    if (amount_target > 0)
                        StartCoroutine(hv.ShowDialog(-1, GetString(sub.scene4_left0) + amount_target + GetString(sub.scene4_left1)));
                    break;
                case 5:
                    // Failure path: the dialog, a fade delayed by 2 that names case 6, and the
                    // Pricel found in the scene disabled.
                    StartCoroutine(hv.ShowDialog(-1, sub.scene4_end_failure));
                    StartCoroutine(hv.HideFonDelayed(6, 2, false));
                    FindObjectOfType<Pricel>().Disable();
                    break;
                case 6:
                    // Reloads the active scene by name, so the scene restarts from Start with
                    // counters reset.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                    break;
                case 7:
                    // Exactly 10 hits picks the excellent ending and the achievement; any other
                    // count, such as 7, gets the good ending. Either dialog names case 9.
                    StartCoroutine(hv.ShowDialog(9, result == 10 ? sub.scene4_end_excelent : sub.scene4_end_good, 0f, 1));
                    if(result == 10)
                        CoreManager.platformClient.Achieve("eagle");
                    this.GetComponent<AudioSource>().PlayOneShot(thunder);
                    FindObjectOfType<Pricel>().Disable();
                    break;
                case 8:
                    CoreManager.LoadLevel(3, 1, true);
                    break;
                case 9:
                    // The delayed fade names case 8, which loads level 3 scene 1 with true as the
                    // third argument, unlike the earlier scenes' false.
                    StartCoroutine(hv.HideFonDelayed(8, 6, false));
                    break;
            }
        }

        public override void LoadNextLevel()
        {
            EventAdd(8);
        }

        protected override void Start()
        {
            lvlNumber = 2;
            sceneNumber = 4;
            base.Start();
            sub = new subtitlesLvl2();
            StartCoroutine(hv.OpenFon(-1));
            StartCoroutine(hv.WaitNextEvent(1, 1f));
        }
    }

    /// <summary>
    /// Plain holder of subtitle resource paths per scene; each manager creates its own instance.
    /// </summary>
    public class subtitlesLvl2
    {
        public string[] scene1_first = { "Subtitles/Lvl2/lh001", "Subtitles/Lvl2/lh002" };
        public string[] scene1_second = { "Subtitles/Lvl2/sec001", "Subtitles/Lvl2/sec002" };

        public string[] scene2 = { "Subtitles/Lvl2/car001", "Subtitles/Lvl2/car002" };

        public string[] scene3_first = { "Subtitles/Lvl2/f001", "Subtitles/Lvl2/f002", "Subtitles/Lvl2/f003" };
        public string[] scene3_dialog = { "Subtitles/Lvl2/f004", "Subtitles/Lvl2/f005", "Subtitles/Lvl2/f006", "Subtitles/Lvl2/f007", "Subtitles/Lvl2/f008", "Subtitles/Lvl2/f009", "Subtitles/Lvl2/f010", "Subtitles/Lvl2/f011", "Subtitles/Lvl2/f012", "Subtitles/Lvl2/f013", "Subtitles/Lvl2/f014", "Subtitles/Lvl2/f015", "Subtitles/Lvl2/f016" };
        public string[] scene3_table = { "Subtitles/Lvl2/tbl001" };
        public string[] scene3_end_dialog = { "Subtitles/Lvl2/tbl002", "Subtitles/Lvl2/tbl003", "Subtitles/Lvl2/tbl004", "Subtitles/Lvl2/tbl005" };
        public string[] scene3_wait_range0 = { "Subtitles/Lvl2/afk001", "Subtitles/Lvl2/afk002", "Subtitles/Lvl2/afk003" };
        public string[] scene3_wait_range1 = { "Subtitles/Lvl2/afk004", "Subtitles/Lvl2/afk005", "Subtitles/Lvl2/afk006" };

        public string[] scene4_first = { "Subtitles/Lvl2/sn001" };
        public string[] scene4_hit = { "Subtitles/Lvl2/sn002", "Subtitles/Lvl2/sn003", "Subtitles/Lvl2/sn004", "Subtitles/Lvl2/sn005" };
        public string[] scene4_miss = { "Subtitles/Lvl2/sn006", "Subtitles/Lvl2/sn007", "Subtitles/Lvl2/sn008", "Subtitles/Lvl2/sn009" };
        /// <summary>
        /// Single strings rather than arrays, placed by case 4 on either side of the remaining
        /// count.
        /// </summary>
        public string scene4_left0 = "Subtitles/Lvl2/left001";
        public string scene4_left1 = "Subtitles/Lvl2/left002";
        public string[] scene4_end_excelent = { "Subtitles/Lvl2/fin001", "Subtitles/Lvl2/fin004" };
        public string[] scene4_end_good = { "Subtitles/Lvl2/fin002", "Subtitles/Lvl2/fin004" };
        public string scene4_end_failure = "Subtitles/Lvl2/fin003";

    }
}
