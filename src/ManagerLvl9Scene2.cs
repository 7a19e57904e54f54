/*
 * Scripts the sandstorm confrontation through one numbered event switch: other components call
 * EventAdd with an id, and each case fires animator triggers on Joe and Talib, moves props,
 * changes camera views, starts quick-time events or loads a scene. Slow motion goes through
 * targetTimeScale, which Update copies into Time.timeScale. Event 1 starts a timed chain through
 * WaitForShoots and WaitForTalib. Event 3 opens the pistol phase and event 5 closes it, choosing
 * the outcome by how far Joe walked; isPrologue makes several outcomes succeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine.SceneManagement;

public class ManagerLvl9Scene2 : ManagerLvlBase
{ 
    [SerializeField]
    private Animator joeAnimator;
    [SerializeField]
    private CameraMovementLvl9 cameraMovement;
    [SerializeField]
    private GameObject talib;
    [SerializeField]
    private GameObject bloodJoe;
    [SerializeField]
    private GameObject pistolDisable;
    [SerializeField]
    private GameObject pistolEnable;
    [SerializeField]
    private Rigidbody ak47;
    [SerializeField]
    private GameObject knife;
    [SerializeField]
    private GameObject knife1;
    [SerializeField]
    private SandstormShooter shooter;
    [SerializeField]
    private GameObject bloodJoeKill;
    [SerializeField]
    private GameObject bloodJoeFoot;
    [SerializeField]
    private GameObject bloodJoeFeet;
    [SerializeField]
    private GameObject bloodJoeChin;
    [SerializeField]
    private GameObject bloodTalib;
    [SerializeField]
    private QTEFastClick qteFastClick;
    [SerializeField]
    private QTEController qte1;
    [SerializeField]
    private QTEController qte2;
    [SerializeField]
    private QTEController qte3;
    [SerializeField]
    private QTEController qteHit;
    [SerializeField]
    private QTEController qteHitFirst;
    [SerializeField]
    private Transform stone;
    [SerializeField]
    private Transform joeHand;
    [SerializeField]
    private Rigidbody stoneRB;
    [SerializeField]
    private Collider stoneCol;
    [SerializeField]
    private GameObject hat;
    [SerializeField]
    private SkinnedMeshRenderer talibRenderer;
    [SerializeField]
    private Material talibDeadMaterial;
    [SerializeField]
    private AutoSoundShot autoSoundShot1;
    [SerializeField]
    private AutoSoundShot autoSoundShot2;
    [SerializeField]
    private AutoSoundShot autoSoundStone;
    [SerializeField]
    private AudioSource breath;
    [SerializeField]
    private AudioClip warningBreath;
    [SerializeField]
    private AudioClip warningBreath2;
    [SerializeField]
    private AudioClip[] talibDamage;
    [SerializeField]
    private bool isPrologue;

    [SerializeField]
    private AudioClip fail;
    [SerializeField]
    private AudioClip success;
    [SerializeField]
    private AudioClip fight;

    private OneDirectionMovementController movementController;
    private SubtitlesLvl9 subtitles;
    private Animator animatorTalib;
    /// <summary>
    /// Joe's position when event 3 opens the pistol phase; event 5 measures the distance from it.
    /// </summary>
    private Vector3 confrontationStartPos;
    /// <summary>
    /// Filled by event 30 and read by event 31, so 31 relies on 30 having run first.
    /// </summary>
    private Transform defaultParentKnife;
    /// <summary>
    /// Events set this and Update applies it: 0.3 is slow motion, and 0.0004 nearly freezes the
    /// scene, since one real second then advances 0.0004 game seconds.
    /// </summary>
    private float targetTimeScale = 1f;

    protected override void Start()
    {
        base.Start();
        movementController = joeAnimator.GetComponent<OneDirectionMovementController>();
        StartCoroutine(hv.OpenFon(1));
        animatorTalib = talib.GetComponent<Animator>();
        // The subtitle lists made here are read later by the prologue dialog and by WaitForTalib.
        subtitles = new SubtitlesLvl9();
        if (isPrologue)
            StartCoroutine(hv.ShowDialog(-1, subtitles.sub_prologue, 1.2f, 0.4f));
    }

    private void Update()
    {
        // With a factor of 1, Lerp returns targetTimeScale exactly, so the new time scale applies
        // in one frame instead of easing in.
        Time.timeScale = Mathf.Lerp(Time.timeScale, targetTimeScale, 1f);
        
    }

    /// <summary>
    /// Callers in this document are SandstormShooter (id 4 on qualifying shots), WaitForShoots (id
    /// 2) and QTEFastClick (its serialized success and fail ids). Ids without a case do nothing.
    /// </summary>
    public override void EventAdd(int id)
    {
        switch (id)
        {
            case 1:
                // Waits 20 + 3 seconds in WaitForShoots and then 11 + 2.1 + 5 in WaitForTalib, so
                // the Gun trigger fires about 41.1 scaled seconds after this event.
                StartCoroutine(WaitForShoots());
                break;
            case 2:
                StartCoroutine(WaitForTalib());
                break;
            case 3:
                // Swaps the holstered pistol for the held one and returns control to the player.
                pistolDisable.SetActive(false);
                pistolEnable.SetActive(true);
                shooter.enabled = true;
                movementController.SetCutscene(false);
                confrontationStartPos = joeAnimator.transform.position;
                break;
            case 4:
                // Once event 5 has disabled the shooter, hit reactions are ignored.
                if (!shooter.enabled)
                    break;
                // Random.Range(0, 2) on ints yields 0 or 1, which selects trigger Amaze0 or
                // Amaze1; WaitForRotateBack clears both one second later.
                animatorTalib.SetTrigger("Amaze" + Random.Range(0, 2));
                hv.GetAudioSourceForOneShot().PlayOneShot(talibDamage[Random.Range(0, talibDamage.Length)], 0.5f);
                StartCoroutine(WaitForRotateBack());
                break;
            case 5:
                movementController.SetCutscene(true);
                shooter.DisableCursor();
                shooter.enabled = false;
                if (isPrologue)
                {
                    animatorTalib.SetTrigger("Success1");
                    joeAnimator.SetTrigger("Success1");
                    cameraMovement.Zoom(false);
                    // The first arguments given to HideFonDelayed in this switch (51, 52, 55)
                    // match ids it handles: 51 loads level 10, 52 reloads the scene and 55 loads
                    // level 1.
                    StartCoroutine(hv.HideFonDelayed(55, 2.8f, false));
                }
                else
                {
                    // The outcome depends on the distance from the event 3 position. At 15 units
                    // Joe gets Success1 and a wide zoom; at 10 units he gets KillJoe1 and a close
                    // zoom.
                    if (Vector3.Distance(joeAnimator.transform.position, confrontationStartPos) > 14.3f)
                    {
                        animatorTalib.SetTrigger("Success1");
                        joeAnimator.SetTrigger("Success1");
                        cameraMovement.Zoom(false);
                    }
                    else
                    {
                        animatorTalib.SetTrigger("KillJoe1");
                        joeAnimator.SetTrigger("KillJoe1");
                        breath.Stop();
                        cameraMovement.Zoom(true);
                    }
                }
                break;
            case 6:
                bloodJoeKill.SetActive(true);
                StartCoroutine(hv.HideFonDelayed(52, 3.2f, false));
                break;
            case 7:
                // Detaches the pistol and hands it to physics, pushing it up and to the right with
                // spin so it falls free.
                pistolEnable.transform.SetParent(null);
                pistolEnable.GetComponent<Collider>().enabled = true;
                pistolEnable.GetComponent<Rigidbody>().isKinematic = false;
                pistolEnable.GetComponent<Rigidbody>().useGravity = true;
                pistolEnable.GetComponent<Rigidbody>().AddForce((Vector3.right + Vector3.up) * 16);
                pistolEnable.GetComponent<Rigidbody>().angularVelocity = new Vector3(4, 4, 4);
                break;
            case 8:
                ak47.transform.SetParent(null);
                ak47.useGravity = true;
                ak47.AddForce((-Vector3.forward + Vector3.up) * 30);
                ak47.angularVelocity = new Vector3(2, 2, 2);
                break;
            case 9:
                knife.SetActive(true);
                break;
            case 10:
                // Gives knife and knife1 the same local pose.
                knife.transform.localRotation = Quaternion.Euler(0.167f, -28.987f, -82.685f);
                knife.transform.localPosition = new Vector3(0.00026f, 0.00046f, -0.00074f);
                knife1.transform.localRotation = Quaternion.Euler(0.167f, -28.987f, -82.685f);
                knife1.transform.localPosition = new Vector3(0.00026f, 0.00046f, -0.00074f);
                break;
            case 11:
                if (!isPrologue)
                {
                    // Outside the prologue the mash QTE decides the fight, and the id it raises
                    // comes from QTEFastClick's serialized fields.
                    qteFastClick.StartQTE();
                    hv.GetAudioSourceForOneShot().PlayOneShot(fight);
                    breath.Stop();
                }
                break;
            case 12:
                joeAnimator.SetTrigger("Success1");
                animatorTalib.SetTrigger("Success1");
                hv.GetAudioSourceForOneShot().PlayOneShot(success);
                // Keeps slow motion at 0.3 while qte1 runs; cases such as 14 and 15 set it back to
                // 1.
                targetTimeScale = 0.3f;
                qte1.StartQTE();
                break;
            case 13:
                joeAnimator.SetTrigger("KillJoe1");
                animatorTalib.SetTrigger("KillJoe1");
                breath.Stop();
                bloodJoeKill.SetActive(true);
                hv.GetAudioSourceForOneShot().PlayOneShot(fail);
                cameraMovement.ZoomOut(false);
                StartCoroutine(hv.HideFonDelayed(52, 3f, false));
                break;
            case 14:
                targetTimeScale = 1f;
                joeAnimator.SetTrigger("KillJoe1");
                animatorTalib.SetTrigger("KillJoe1");
                breath.Stop();
                StartCoroutine(hv.HideFonDelayed(52, 3f, false));
                cameraMovement.ZoomOut(false);
                break;
            case 15:
                joeAnimator.SetTrigger("Success1");
                animatorTalib.SetTrigger("Success1");
                bloodJoe.SetActive(false);
                targetTimeScale = 1f;
                cameraMovement.SetLookAtFight3();
                break;
            case 16:
                cameraMovement.SetLookAtFight4();
                qte2.StartQTE();
                targetTimeScale = 0.3f;
                break;
            case 17:
                targetTimeScale = 1f;
                cameraMovement.SetLookAtFight6();
                joeAnimator.SetTrigger("KillJoe1");
                animatorTalib.SetTrigger("KillJoe1");
                breath.Stop();
                StartCoroutine(hv.HideFonDelayed(52, 6f, false));
                break;
            case 18:
                joeAnimator.SetTrigger("Success1");
                animatorTalib.SetTrigger("Success1");
                targetTimeScale = 1f;
                cameraMovement.SetLookAtFight5();
                break;
            case 19:
                bloodJoeKill.SetActive(true);
                break;
            case 20:
                bloodJoeKill.SetActive(false);
                break;
            case 21:
                bloodJoeFoot.SetActive(true);
                break;
            case 22:
                Rigidbody r = knife.GetComponent<Rigidbody>();
                knife.transform.SetParent(null);
                r.useGravity = true;
                r.isKinematic = false;
                // Throws the released knife forward with force 300 along (0, 0.5, 1), turning on
                // gravity and non-kinematic mode so physics moves it.
                r.AddForce((Vector3.forward + Vector3.up / 2) * 300);
                r.angularVelocity = new Vector3(2, 2, 2);
                break;
            case 23:
                knife1.SetActive(true);
                break;
            case 24:
                targetTimeScale = 1f;
                joeAnimator.SetTrigger("KillJoe1");
                breath.Stop();
                animatorTalib.SetTrigger("KillJoe1");
                knife1.SetActive(true);
                break;
            case 25:
                targetTimeScale = 1f;
                joeAnimator.SetTrigger("Success1");
                animatorTalib.SetTrigger("Success1");
                break;
            case 26:
                bloodJoeFeet.SetActive(true);
                break;
            case 27:
                bloodJoeChin.SetActive(true);
                break;
            case 28:
                bloodJoeChin.SetActive(false);
                break;
            case 29:
                qte3.StartQTE();
                targetTimeScale = 1f;
                break;
            case 30:
                // Stores the knife's parent before detaching it so event 31 can reattach it.
                defaultParentKnife = knife1.transform.parent;
                knife1.transform.SetParent(null);
                break;
            case 31:
                knife1.transform.SetParent(defaultParentKnife);
                knife1.transform.localPosition = new Vector3(0.000437f, 0.0008f, 0.0001f);
                // The scale shrinks by 0.75 each time this case runs, so two runs leave 0.5625 of
                // the original.
                knife1.transform.localScale = knife1.transform.localScale * 0.75f;
                knife1.transform.localRotation = Quaternion.Euler(41.8f, -31.111f, 69.327f);
                break;
            case 32:
                cameraMovement.SetLookAtFight7();
                break;
            case 33:
                cameraMovement.SetLookAtFight8();
                StartCoroutine(hv.HideFonDelayed(52, 5f, false));
                break;
            case 34:
                cameraMovement.DelayedZoomInOut();
                break;
            case 35:
                cameraMovement.SetLookAtFight9();
                break;
            case 36:
                cameraMovement.SetLookAtFight10();
                break;
            case 37:
                cameraMovement.SetLookAtFight11();
                stone.gameObject.SetActive(true);
                break;
            case 38:
                cameraMovement.SetLookAtFight12();
                break;
            case 39:
                // Parents the stone to joeHand and snaps it to a fixed local pose.
                stone.SetParent(joeHand);
                stone.localPosition = new Vector3(-0.00263f, -0.00062f, 0.00022f);
                stone.localRotation = Quaternion.Euler(-118.459f, -57.215f, -33.73401f);
                break;
            case 40:
                // Nearly freezes time for the first hit QTE, with the shot and stone sound
                // components and the music silenced.
                targetTimeScale = 0.0004f;
                autoSoundShot1.enabled = false;
                autoSoundShot2.enabled = false;
                autoSoundStone.enabled = false;
                qteHitFirst.StartQTE();
                hv.SetMusicVolume(0);
                break;
            case 41:
                cameraMovement.SetLookAtFight14();
                break;
            case 42:
                cameraMovement.SetLookAtFight15();
                targetTimeScale = 0.0004f;
                // Events 42, 44, 45 and 46 reuse the same qteHit controller with a new camera view
                // each time, and each of them freezes time again before the prompt.
                qteHit.StartQTE();
                break;
            case 43:
                cameraMovement.SetLookAtFight16();
                break;
            case 44:
                cameraMovement.SetLookAtFight17();
                targetTimeScale = 0.0004f;
                qteHit.StartQTE();
                break;
            case 45:
                cameraMovement.SetLookAtFight18();
                targetTimeScale = 0.0004f;
                qteHit.StartQTE();
                break;
            case 46:
                cameraMovement.SetLookAtFight19();
                targetTimeScale = 0.0004f;
                qteHit.StartQTE();
                break;
            case 47:
                targetTimeScale = 0.6f;
                cameraMovement.SetLookAtFight20();
                // Reports the "boss" achievement through CoreManager.platformClient.
                CoreManager.platformClient.Achieve("boss");
                StartCoroutine(hv.HideFonDelayed(51, 3.5f, false));
                break;
            case 48:
                targetTimeScale = 1f;
                break;
            case 49:
                targetTimeScale = 1f;
                cameraMovement.SetLookAtFight13();
                break;
            case 50:
                // Releases the stone with gravity, a small sideways push and spin, and turns on
                // its collider.
                stone.SetParent(null);
                breath.clip = warningBreath2;
                breath.Play();
                stoneRB.useGravity = true;
                stoneRB.AddForce(Vector3.right * 6);
                stoneRB.angularVelocity = new Vector3(-2, 0, 2);
                stoneCol.enabled = true;
                break;
            case 51:
                targetTimeScale = 1f;
                // Also resets Time.timeScale directly, because a value placed only in
                // targetTimeScale reaches it on this object's next Update.
                Time.timeScale = 1;
                CoreManager.LoadLevel(10, 1, true);
                break;
            case 52:
                // Reloads the active scene by name, which restarts the level.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            case 53:
                // Turning it off and on within one call re-runs its enable step even when it is
                // already active.
                bloodTalib.SetActive(false);
                bloodTalib.SetActive(true);
                break;
            case 54:
                hat.transform.SetParent(null);
                // Swaps Talib's material and knocks the hat off with physics.
                talibRenderer.material = talibDeadMaterial;
                hat.GetComponent<Collider>().enabled = true;
                hat.GetComponent<Rigidbody>().isKinematic = false;
                hat.GetComponent<Rigidbody>().useGravity = true;
                hat.GetComponent<Rigidbody>().AddForce((Vector3.right + Vector3.up) * 120);
                hat.GetComponent<Rigidbody>().angularVelocity = new Vector3(18, 18, 6);
                break;
            case 55:
                CoreManager.LoadLevel(1, 1, false);
                break;

        }
    }

    /// <summary>
    /// Loads the same level as event 51 but leaves the time scale as it is.
    /// </summary>
    public override void LoadNextLevel()
    {
        CoreManager.LoadLevel(10, 1, true);
    }

    IEnumerator WaitForShoots()
    {
        // WaitForSeconds counts scaled time, so any slow motion in effect stretches these delays.
        yield return new WaitForSeconds(20f);
        hv.SetMusicVolume(0);
        breath.clip = warningBreath;
        breath.Play();
        joeAnimator.SetTrigger("Warning");
        movementController.SetCutscene(true);
        yield return new WaitForSeconds(3f);
        autoSoundShot1.enabled = true;
        autoSoundShot2.enabled = true;
        autoSoundStone.enabled = true;
        autoSoundShot1.SetPreMute(0.08f);
        autoSoundShot2.SetPreMute(0.1f);
        autoSoundStone.SetPreMute(0.08f);
        // Returns control with the shot sounds on, then raises event 2 directly to continue into
        // WaitForTalib.
        movementController.SetCutscene(false);
        cameraMovement.SetLow();
        EventAdd(2);
    }

    IEnumerator WaitForRotateBack()
    {
        yield return new WaitForSeconds(1f);
        // Resets both triggers because either one may still be set and unconsumed.
        animatorTalib.ResetTrigger("Amaze0");
        animatorTalib.ResetTrigger("Amaze1");
    }

    IEnumerator WaitForTalib()
    {
        yield return new WaitForSeconds(11f);
        joeAnimator.SetTrigger("Damage");
        bloodJoe.SetActive(true);
        autoSoundShot1.SetPreMute(0.05f);
        autoSoundShot2.SetPreMute(0.05f);
        autoSoundStone.SetPreMute(0.05f);
        movementController.SetCutscene(true);
        hv.ToMusicTrack(1);
        hv.SetMusicVolume(0.6f);
        yield return new WaitForSeconds(2.1f);
        cameraMovement.SetBackwards();
        talib.SetActive(true);
        // Places Talib 15.5 units behind Joe along his negative forward axis, turned to face him.
        talib.transform.position = joeAnimator.transform.position + joeAnimator.transform.forward * (-15.5f);
        talib.transform.LookAt(joeAnimator.transform);
        yield return new WaitForSeconds(5f);
        joeAnimator.SetTrigger("Gun");
        StartCoroutine(hv.ShowDialog(-1, subtitles.sub_fight1, 0.055f, 0.4f));
    }
}
