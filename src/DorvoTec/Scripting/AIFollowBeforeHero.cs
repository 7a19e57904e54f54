/*
 * Leads the hero along x. The NPC keeps walking while it is no more than off_dis_follow ahead of
 * the target; once it gets further ahead it stops following and counts down time_waiting. If the
 * hero closes to within on_dis_follow, following resumes; if the countdown expires, WaitHero turns
 * the NPC to face the player and plays periodic waiting events until the hero catches up, then
 * turns back and walks on. Event and STOP_AI triggers halt the NPC and set ignore, so Update idles
 * until OffStopAI runs, and a Wall trigger fires a one-time event. Every event goes through
 * ManagerLvlBase.EventAdd.
 */
using UnityEngine;
using System.Collections;

namespace DorvoTec.Scripting
{
    public class AIfollowBeforeHero : MonoBehaviour
    {

        public Transform target;
        public float on_dis_follow;
        public float off_dis_follow;
        public float speed;
        public float time_waiting;

        ManagerLvlBase manager;

        public int event_dialog = 4;
        public int event_wall = 3;
        public int event_wait_on = 7;
        public int event_wait_off = 8;
        public int event_wait_range0 = 9;
        public int event_wait_range1 = 10;

        [Tooltip ("Жесты, которые запускаются, когда следование за персонажем прекращается. На каждую остановку 1 жест.")]
        [SerializeField] public GesturesController.GestureEvent[] gestureEventsOnIgnore;

        [SerializeField] private GameObject weaponDownZone;

        private int gestureEventPointer;
        private float timer;

        private bool follow = true;

        private AutoMovement autoMovement;
        private GesturesController gesturesController;
        private bool show_dialog = true;
        public bool wait_b = true;

        private System.Collections.IEnumerator wait_dialog;

        private void Start()
        {
            // One iterator is created for the component's whole lifetime, and WaitHero stops and
            // restarts this same instance, so a later run continues the WaitDialog loop where it
            // paused instead of replaying the 6-second opening.
            wait_dialog = WaitDialog();
            manager = Camera.main.GetComponent<ManagerLvlBase>();
            gesturesController = GetComponent<GesturesController>();
            autoMovement = GetComponent<AutoMovement>();
            autoMovement.SetAutoMovement(true);
            autoMovement.SetDefaultMovingSpeed(speed);
            // With wait_b false, nothing in Start re-enables the component, so Update stays off
            // until OffStopAI sets enabled.
            if (wait_b) StartCoroutine(Wait());
            enabled = false;
        }

        IEnumerator Wait()
        {
            // After a fixed 5 s the NPC turns right, and Update is switched on only once the turn
            // has finished, with a full time_waiting countdown.
            yield return new WaitForSeconds(5f);
            autoMovement.TurnRightAI(false);
            timer = time_waiting;
            while (autoMovement.IsTurning())
            {
                yield return null;
            }
            enabled = true;
        }

        private int save_hand;

        bool ignore;

        private void Update()
        {
            if (ignore) return;
            // A positive distance means the NPC is ahead of the target on x. Example with
            // off_dis_follow 8 and on_dis_follow 4: NPC at 20 and hero at 11 give 9, so following
            // stops and the countdown starts; when the hero reaches 17 the distance is 3 and
            // following resumes.
            float distance = transform.position.x - target.position.x;
            if (follow)
            {
                if (distance > off_dis_follow)
                {
                    follow = false;
                    timer = time_waiting;
                }
                autoMovement.MoveOnAI(false);
            }
            else
            {
                if (distance < on_dis_follow)
                {
                    follow = true;
                }
                timer -= Time.deltaTime;
                // WaitHero disables the component before its first yield, so this starts only one
                // coroutine even though the timer stays negative.
                if (timer < 0) StartCoroutine(WaitHero());
            }
        }

        private int pointerToGesture = 0;

        /// <summary>
        /// Fires event_wait_range0 after 6 s, then every 10 s fires range0 while the NPC is less
        /// than 6 units ahead of the hero and range1 otherwise; the loop runs until WaitHero stops
        /// it.
        /// </summary>
        private IEnumerator WaitDialog()
        {
            yield return new WaitForSeconds(6f);
            manager.EventAdd(event_wait_range0);
            while (true)
            {
                yield return new WaitForSeconds(10f);
                float distance = transform.position.x - target.position.x;
                if (distance < 6) manager.EventAdd(event_wait_range0);
                else manager.EventAdd(event_wait_range1);
            }
        }

        private IEnumerator WaitHero()
        {

            enabled = false;

            manager.EventAdd(event_wait_on);

            // Waits out any turn in progress so that TurnToPlayer is not issued mid-turn.
            while (autoMovement.IsTurning())
            {
                yield return null;
            }

            autoMovement.TurnToPlayer(false);

            if (wait_dialog != null) StopCoroutine(wait_dialog);
            autoMovement.StopOnAI();

            StartCoroutine(wait_dialog);

            // Blocks while the NPC is more than on_dis_follow ahead, that is, until the hero has
            // caught up.
            while (transform.position.x - target.position.x > on_dis_follow)
            {
                yield return null;
            }
            if (wait_dialog != null) StopCoroutine(wait_dialog);

            while (autoMovement.IsTurning())
            {
                yield return null;
            }

            autoMovement.TurnOutPlayer(false);

            autoMovement.MoveOnAI(false);

            while (autoMovement.IsTurning())
            {
                yield return null;
            }

            // follow is left false, so Update resumes following only once it sees the distance
            // below on_dis_follow; until then, this fresh countdown can start WaitHero again.
            timer = time_waiting;
            manager.EventAdd(event_wait_off);
            enabled = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag.Equals("Event"))
            {

                follow = false;
                StartCoroutine(Dialog());
          
        }
            else if (other.gameObject.tag.Equals("Wall"))
            {
                // show_dialog makes the wall event fire only on the first Wall contact.
                if (show_dialog)
                {
                    show_dialog = false;
                    manager.EventAdd(event_wall);
                }
            }
            else if (other.gameObject.tag.Equals("STOP_AI")) {
                StartCoroutine (StopAI ());
            }
        }

        IEnumerator StopAI()
        {
            follow = false;
            ignore = true;
            autoMovement.StopOnAI();

            while (autoMovement.IsMovingInFact())
                yield return new WaitForEndOfFrame();

            autoMovement.StopMovementImidiately();

            yield return new WaitForSeconds(0.1f);
            // Retries on every pass, stopping movement, turning toward the player, waiting 0.1 s
            // and any turn in progress, until the NPC reports that it faces the player.
            while (!autoMovement.IsTurnedToPlayer())
            {
                autoMovement.StopMovementImidiately();
                autoMovement.TurnToPlayer(false);
                yield return new WaitForSeconds(0.1f);
                while (autoMovement.IsTurning())
                {
                    yield return null;
                }
            }



            autoMovement.StopOnAI();

            if (weaponDownZone != null) weaponDownZone.SetActive(true);

            // Disarming happens whenever any gestures are configured, even after all of them have
            // been played.
            if (gestureEventsOnIgnore.Length > 0) {
            autoMovement.SetArmed(false);
            }

            // Each STOP_AI entry plays at most one gesture, taken in array order through
            // pointerToGesture; once all are used, later stops play none.
            if (pointerToGesture < gestureEventsOnIgnore.Length)
            {
                while (autoMovement.IsGesturing() || autoMovement.IsTurning())
                {
                    yield return null;
                }
                gesturesController.PlayGesture(gestureEventsOnIgnore[pointerToGesture]);
                yield return new WaitForSeconds(gestureEventsOnIgnore[pointerToGesture].delay);
                pointerToGesture++;
            }

            autoMovement.StopOnAI();
        }

        public void OffStopAI()
        {
            StartCoroutine(IEOffStopAI());
        }

        /// <summary>
        /// Reverses StopAI: hides the zone, stands the NPC up, turns it away from the player and
        /// rearms it, and only after the turn completes clears ignore and resumes following.
        /// </summary>
        IEnumerator IEOffStopAI () {
            if (weaponDownZone != null) weaponDownZone.SetActive(false);

            autoMovement.StandUp();
            autoMovement.TurnOutPlayer(false);
            autoMovement.SetArmed(true);

            while (autoMovement.IsTurning())
            {
                yield return null;
            }
            ignore = false;
            autoMovement.MoveOnAI(false);
            enabled = true;
            follow = true;
        }


        /// <summary>
        /// ignore is never cleared here, so after event_dialog is raised Update stays idle until
        /// OffStopAI is called.
        /// </summary>
        private IEnumerator Dialog()
        {
            follow = false;
            ignore = true;
            autoMovement.StopOnAI();

            autoMovement.TurnToPlayer(false);

            while (autoMovement.IsTurning())
            {
                yield return null;
            }

            while (autoMovement.IsTurning())
            {
                yield return null;
            }
            manager.EventAdd(event_dialog);
        }
    }
}
