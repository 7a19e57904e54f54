/*
 * Drives the radio-search scene of level ten through numbered events. Start subscribes ToggleRadio
 * to InputManager.onReload, and radioAnim blocks repeat toggles until ShowHideRadio finishes.
 * Event 1 shows or hides the radio, and event 2 completes one of three signal points, each stage
 * enabling the triggers for the next; the third also unsubscribes the radio and enables the
 * cutscene trigger. In the closing ambush Update turns the vehicle toward the hero, and the fourth
 * counted shot starts EndCutscene, whose fade names event 17; event 18 then loads level 11.
 */
using System.Collections;
using System.Collections.Generic;
using DorvoTec;
using UnityEngine;


public class ManagerLvl10Scene1 : DorvoTec.Scripting.ManagerLvlBase
    {

        [SerializeField] private AutoMovement autoMovement;
        [SerializeField] private GameObject radioHand;
        [SerializeField] private GameObject radioBody;
        [SerializeField] private GameObject radio;
        [SerializeField] private Vector2[] targets;
        [SerializeField] private Vector3[] signalTargets;
        [SerializeField] private DorvoTec.Scripting.EventTrigger secondRadioTrigger;
        [SerializeField] private DorvoTec.Scripting.EventTrigger thirdRadioTrigger;
        [SerializeField] private DorvoTec.Scripting.EventTrigger carsTrigger;
        [SerializeField] private DorvoTec.Scripting.EventTrigger cutsceneTrigger;
        [SerializeField] private DorvoTec.Scripting.EventTrigger matesTrigger;
        [SerializeField] private Animator cameraAnimator;
        [SerializeField] private Animation cutsceneAnimator;
        [SerializeField] private GameObject[] finalSceneObjects;
        [SerializeField] private Animator minigunAnimator;
        [SerializeField] private ParticleSystem bulletsLeft;
        [SerializeField] private ParticleSystem bulletsRight;
        [SerializeField] private Animator talibCar;
        [SerializeField] private Animator[] talibs;
        [SerializeField] private GameObject secondCamera;
        [SerializeField] private HintController hintController;

        private DorvoTec.CameraMove cameraMove;
        /// <summary>
        /// Index into targets and signalTargets; starts at 0 and CompletePointSearching raises it
        /// once per found point, up to 3, so both arrays need at least four entries.
        /// </summary>
        private int curSignalTarget;
        /// <summary>
        /// Whether the radio is shown; each event 1 flips it.
        /// </summary>
        private bool radioShow;
        private SubtitlesLvl10 subtitles;
        /// <summary>
        /// Event 5 is raised on every radio opening, so this limits the tutorial dialog to the
        /// first.
        /// </summary>
        private bool tutorShown;
        /// <summary>
        /// Counts only ShootToJoe runs; events 10 and 11 start EndCutscene when it equals 4.
        /// </summary>
        private int shootCount;
        private bool talibLookAtJoe;
        /// <summary>
        /// True during a shot, pausing Update's turning of the vehicle.
        /// </summary>
        private bool talibShoot;
        /// <summary>
        /// Blocks ToggleRadio until ShowHideRadio resets it at its end.
        /// </summary>
        private bool radioAnim;

        private void Start()
        {
            base.Start();
            // Removed again in OnDisable and after the third signal point.
            InputManager.onReload += ToggleRadio;
            cameraMove = Camera.main.GetComponent<DorvoTec.CameraMove>();
            subtitles = new SubtitlesLvl10();
            StartCoroutine(hv.OpenFon(3));
            hintController.Hide();
        }

        public void ToggleRadio()
        {
            if(radioAnim)
                return;
            radioAnim = true;
            autoMovement.SetRadio();
        }

        private void Update()
        {
            if(talibLookAtJoe && !talibShoot)
            {
                // LookAt sets the full rotation, which is then replaced by a blend of only
                // Time.deltaTime * 2 toward it, so the vehicle turns gradually toward a point 1.2
                // units ahead of the hero.
                Quaternion before = talibCar.transform.localRotation;
                talibCar.transform.LookAt(autoMovement.transform.position + autoMovement.transform.forward * 1.2f);
                Quaternion after = talibCar.transform.localRotation;
                talibCar.transform.localRotation = Quaternion.Lerp(before, after, Time.deltaTime * 2f);
                // Keeps only the blended yaw, pinning the x tilt to a fixed value with no roll.
                talibCar.transform.localRotation = Quaternion.Euler(7.971f, talibCar.transform.localRotation.eulerAngles.y, 0);
            }
        }
        private void OnDisable() {
            InputManager.onReload -= ToggleRadio;
        }

        public override void EventAdd(int id)
        {
            switch(id)
            {
                case 1:
                    // On show, the hand model replaces the body model at once; the swap back waits
                    // until the end of ShowHideRadio.
                    radioShow = !radioShow;
                    if(radioShow)
                    {
                        radioBody.SetActive(false);
                        radioHand.SetActive(true);
                    }
                    // Passes 5 to CorrectX while the radio is shown and 0 when it is hidden.
                    cameraMove.CorrectX(radioShow ? 5f : 0);
                    StartCoroutine(ShowHideRadio(radioShow));
                    break;
                case 2:
                    StartCoroutine(CompletePointSearching());
                    break;
                case 3:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subStart, 0f, 0.4f));
                    break;
                case 4:
                    hintController.Show();
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subRadio1, 0f, 0.4f));
                    secondRadioTrigger.gameObject.SetActive(true);
                    break;
                case 5:
                    if(tutorShown)
                        return;
                    tutorShown = true;
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subRadioTutor, 0f, 0.4f));
                    break;
                case 6:
                    // While no point is found yet, the second radio trigger is also re-activated 8
                    // seconds later.
                    if(curSignalTarget == 0)
                    {
                        StartCoroutine(DelayedSecondRadioTriggerActive());
                    }
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subRadioCheck, 0f, 0.4f));
                    break;
                case 7:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subCliff, 1f, 0.9f));
                    break;
                case 8:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subBattery, 0f, 0.4f));
                    break;
                case 9:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subCars, 0f, 0.4f));
                    autoMovement.GetComponent<Animator>().speed = 1.2f;
                    break;
                case 10:
                    StartCoroutine(ShootToJoeMinigun());
                    if(shootCount == 4)
                        StartCoroutine(EndCutscene());
                    break;
                case 11:
                    // StartCoroutine runs ShootToJoe up to its first yield immediately, so
                    // shootCount is already incremented when the check reads it.
                    StartCoroutine(ShootToJoe());
                    if(shootCount == 4)
                        StartCoroutine(EndCutscene());
                    break;
                case 12:
                    // Once unparented, the vehicle's localRotation in Update is its world
                    // rotation.
                    talibCar.transform.SetParent(null);
                    break;
                case 13:
                    talibLookAtJoe = true;
                    break;
                case 14:
                    // Hands the camera from CameraMove to its Animator; the hero moves on its own
                    // until DelayedAutoMovementDisable stops it 4.3 seconds later.
                    cameraMove.enabled = false;
                    cameraAnimator.enabled = true;
                    foreach(GameObject obj in finalSceneObjects)
                        obj.SetActive(true);
                    autoMovement.SetAutoMovement(true);
                    StartCoroutine(DelayedAutoMovementDisable());
                    hv.ToMusicTrack(1);
                    break;
                case 15:
                    autoMovement.SetAutoMovement(false);
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subEnemy, 0f, 0.4f));
                    break;
                case 16:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subMates, 0f, 0.4f));
                    break;
                case 17:
                    // Switches to secondCamera and restores timeScale from the 0.8 set in
                    // EndCutscene; the fade delayed by 30 names event 18.
                    Camera.main.gameObject.SetActive(false);
                    StartCoroutine(hv.OpenFon(-1));
                    Time.timeScale = 1f;
                    secondCamera.SetActive(true);
                    StartCoroutine(hv.HideFonDelayed(18, 30, false));
                    hintController.Hide();
                    break;
                case 18:
                    DorvoTec.CoreManager.LoadLevel(11, 1, true);
                    break;
            }
        }

        public override void LoadNextLevel()
        {

        }

        private IEnumerator EndCutscene()
        {
            // The hero is held under automatic movement and turned to face right if needed before
            // the closing camera trigger and animation play.
            autoMovement.SetAutoMovement(true);
            yield return new WaitForSeconds(2f);
            if(!autoMovement.IsTurnedRight())
                autoMovement.Turn180(false);
            cameraAnimator.SetTrigger("End");
            cutsceneAnimator.PlayQueued("TalibCutSceneEnd", QueueMode.PlayNow);
            yield return new WaitForSeconds(5.1f);
            hv.SetMusicVolume(0);
            Camera.main.backgroundColor = new Color(0.88f, 0.38f, 0.24f);
            yield return new WaitForSeconds(0.3f);
            autoMovement.SetFalling();
            // WaitForSeconds uses scaled time, so the 1-second wait below lasts 1.25 real seconds
            // at this scale.
            Time.timeScale = 0.8f;
            foreach(Animator anim in talibs)
                anim.SetTrigger("ReactionBoom");
            talibCar.SetTrigger("ReactionBoom");
            yield return new WaitForSeconds(1f);
            StartCoroutine(hv.HideFon(17, true));
        }

        private IEnumerator ShootToJoeMinigun()
        {
            // Each shot sets automatic movement, so a shot arriving while one is still running is
            // dropped.
            if(autoMovement.IsAutoMovement())
                yield break;
            minigunAnimator.SetBool("Shooting", true);
            bulletsLeft.Play();
            autoMovement.SetAutoMovement(true);
            autoMovement.ShootReaction();
            yield return new WaitForSeconds(1.3f);
            minigunAnimator.SetBool("Shooting", false);
            // After the fourth counted shot the hero stays under automatic movement for
            // EndCutscene.
            if(shootCount < 4)
                autoMovement.SetAutoMovement(false);
        }

        private IEnumerator ShootToJoe()
        {
            if(autoMovement.IsAutoMovement())
                yield break;
            shootCount++;
            // Keeps Update from turning the vehicle for the 0.85 seconds of the shot.
            talibShoot = true;
            talibCar.SetTrigger("Shooting");
            autoMovement.SetAutoMovement(true);
            yield return new WaitForSeconds(0.25f);
            bulletsRight.Play();
            autoMovement.ShootReaction();
            yield return new WaitForSeconds(0.6f);
            talibShoot = false;
            if(shootCount < 4)
                autoMovement.SetAutoMovement(false);
        }

        private IEnumerator CompletePointSearching()
        {
            // Locks the radio into its cutscene state, then advances curSignalTarget and picks the
            // dialog and triggers of the new stage.
            radio.GetComponent<Radio.Radio>().DisableInput();
            hintController.Hide();
            radio.GetComponent<Radio.Radio>().SetCutscene();
            curSignalTarget++;
            switch(curSignalTarget)
            {
                case 1:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subRadioFirst, 0.07f, 0.4f));
                    matesTrigger.gameObject.SetActive(true);
                    break;
                case 2:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subRadioSecond, 0.07f, 0.4f));
                    thirdRadioTrigger.gameObject.SetActive(true);
                    carsTrigger.gameObject.SetActive(true);
                    break;
                case 3:
                    StartCoroutine(hv.ShowDialog(-1, subtitles.subRadioThird, 0.085f, 0.4f));
                    // After the third point the reload input no longer toggles the radio.
                    InputManager.onReload -= ToggleRadio;
                    cutsceneTrigger.gameObject.SetActive(true);
                    break;
            }
            
            yield return new WaitForSeconds(3.2f);
            
            hintController.Hide();
            // The radio gets the target at the new index, e.g. targets[1] after the first point,
            // and 3 seconds later ToggleRadio closes it the same way the reload input would.
            radio.GetComponent<Radio.Radio>().SetOutOfSignal(true);
            radio.GetComponent<Radio.Radio>().SetTarget(targets[curSignalTarget]);
            yield return new WaitForSeconds(3f);
            
            ToggleRadio();
        }

        private IEnumerator ShowHideRadio(bool show)
        {
            CanvasGroup cg = radio.GetComponent<CanvasGroup>();
            if(show)
            {
                hintController.Hide();
                cameraMove.ZoomIn(4.25f);
                radio.SetActive(true);
                EventAdd(5);
                
                // A signal needs the hero within 20 units of the current signal target, or within
                // 2 for the last one at index 3; otherwise the radio opens out of signal.
                if(Vector3.Distance(autoMovement.transform.position, signalTargets[curSignalTarget]) < (curSignalTarget == 3 ? 2 : 20))
                    radio.GetComponent<Radio.Radio>().EnableRadio(targets[curSignalTarget]);
                else
                    radio.GetComponent<Radio.Radio>().SetOutOfSignal(false);

                // Alpha rises by 1.5 per second, one step per frame, so from 0 it passes 0.98 in
                // about 0.65 seconds and then snaps to exactly 1.
                while(cg.alpha < 0.98f)
                {
                    yield return new WaitForEndOfFrame();
                    cg.alpha += Time.deltaTime * 1.5f;
                }
                cg.alpha = 1f;
            }
            else
            {
                hintController.Show();
                cameraMove.ZoomOut();
                radio.GetComponent<Radio.Radio>().DisableRadio();
                
                while(cg.alpha > 0.02f)
                {
                    yield return new WaitForEndOfFrame();
                    cg.alpha -= Time.deltaTime * 1.5f;
                }
                cg.alpha = 0f;
                radio.SetActive(false);
                // The body model returns 1.7 seconds after the fade-out ends.
                yield return new WaitForSeconds(1.7f);
                radioBody.SetActive(true);
                radioHand.SetActive(false);
            }
            // Reset on both branches, so ToggleRadio works again.
            radioAnim = false;
        }

        private IEnumerator DelayedSecondRadioTriggerActive()
        {
            yield return new WaitForSeconds(8f);
            secondRadioTrigger.gameObject.SetActive(true);
        }

        private IEnumerator DelayedAutoMovementDisable()
        {
            yield return new WaitForSeconds(0.8f);
            autoMovement.SetSurprised();
            yield return new WaitForSeconds(3.5f);
            autoMovement.SetAutoMovement(false);
        }
    }
