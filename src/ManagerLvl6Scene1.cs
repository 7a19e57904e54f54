/*
 * Runs a level scene as a numbered event script: other objects call EventAdd with an id, and each
 * id starts dialog, changes movement, plays effects or loads the next level. Some ids are passed
 * on as the first argument of hv.ShowDialog or hv.HideFon and match later cases here: 4 passes 5,
 * 5 passes 6, and 7 passes 8. Start shows the intro dialog and sends Joe to his next position.
 * Collected papers lead to the puzzle. Event 3 swaps scene objects for the boom, and events 4 to 6
 * close the level.
 */
using DorvoTec.Scripting;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorvoTec;

public class ManagerLvl6Scene1 : ManagerLvlBase
{
    [SerializeField]
    GameObject joeGameObject;
    [SerializeField]
    GameObject objectsToDestroyAfterBoom;
    [SerializeField]
    GameObject[] objectsToActivateAfterBoom;
    [SerializeField]
    AutoMovement adamAutoMovement;
    [SerializeField]
    AutoMovement playerMovement;
    [SerializeField]
    PuzzleController puzzleController;
    [SerializeField]
    GameObject[] colliders;
    [SerializeField]
    GameObject boomSoundObject;
    [SerializeField]
    AudioClip evidence;
    [SerializeField]
    CursorMovement cursorMovement;

    Animator cameraAnimator;
    SoliderGoPoint joeGoPoint;
    AutoMovement joeMovementController;
    SubtitlesLvl6 subs;

    AudioSource aSource;
    /// <summary>
    /// Counts evidence pickups from event 2. Dialogs fire only at exactly 1 and 3, and the puzzle
    /// opens only at exactly 5, so a sixth or later pickup just plays the sound.
    /// </summary>
    int countOfPapers = 0;

    private void Start()
    {
        base.Start();

        // Takes the first AudioSource Unity finds anywhere in the scene, which need not be on this
        // object.
        aSource = FindObjectOfType<AudioSource>();

        joeGoPoint = joeGameObject.GetComponent<SoliderGoPoint>();
        joeMovementController = joeGameObject.GetComponent<AutoMovement>();

        subs = new SubtitlesLvl6();

        joeGoPoint.GoNextPosition();

        StartCoroutine(hv.OpenFon(-1));
        StartCoroutine(hv.ShowDialog(-1, subs.subStart, 0, 0.4f));

        cameraAnimator = Camera.main.GetComponent<Animator>();
        // The camera Animator stays off until event 3, so the Boom trigger cannot play earlier.
        cameraAnimator.enabled = false;
    }

    public override void EventAdd(int id)
    {
        // Negative ids are ignored before the switch.
        if (id < 0)
            return;
        switch (id)
        {
            case 1:
                joeMovementController.SetAutoMovement(false);
                foreach (GameObject collider in colliders)
                    collider.SetActive(true);
                break;
            case 2:
                countOfPapers++;
                aSource.PlayOneShot(evidence);
                if(countOfPapers == 1)
                    StartCoroutine(hv.ShowDialog(-1, subs.subMap, 0, 0.4f));
                if (countOfPapers == 3)
                    StartCoroutine(hv.ShowDialog(-1, subs.subHalfMap, 0, 0.4f));
                if (countOfPapers == 5)
                {
                    // On the fifth paper the cursor appears at once. PuzzleController opens the
                    // book after 2.5 s and then turns Joe's auto movement back on through the
                    // controller passed here.
                    puzzleController.DelayedShow(joeMovementController);
                    cursorMovement.Show();
                }
                break;
            case 3:
                // Event 3 is raised by PuzzleController ten seconds after the Morse stage ends.
                cameraAnimator.enabled = true;
                cameraAnimator.SetTrigger("Boom");
                boomSoundObject.SetActive(true);
                objectsToDestroyAfterBoom.SetActive(false);
                foreach (GameObject obj in objectsToActivateAfterBoom)
                    obj.SetActive(true);
                // Adam turns toward the player one second after the boom, in scaled time.
                StartCoroutine(WaitForAdamTurn());
                break;
            case 4:
                joeMovementController.SetAutoMovement(true);
                StartCoroutine(hv.ShowDialog(5, subs.subFinish, 0, 0.4f));
                break;
            case 5:
                StartCoroutine(hv.HideFon(6,false));
                break;
            case 6:
                CoreManager.LoadLevel(7, 1, true);
                break;
            case 7:
                StartCoroutine(hv.ShowDialog(8, subs.subTailor1, 0, 0.4f));
                joeMovementController.SetAutoMovement(true);
                joeMovementController.TurnUpAI();
                break;
            case 8:
                joeMovementController.SetAutoMovement(false);
                break;
            case 9:
                StartCoroutine(hv.ShowDialog(-1, subs.subTailor2, 0, 0.4f));
                break;
            case 10:
                // Integer Random.Range excludes its upper bound, so any index of subClosedDoor can
                // be picked.
                StartCoroutine(hv.ShowDialog(-1, subs.subClosedDoor[Random.Range(0, subs.subClosedDoor.Length)], 0, 0.4f));
                break;
            case 11:
                StartCoroutine(hv.ShowDialog(-1, subs.subPuzzleStart, 0, 0.4f));
                break;
            case 12:
                // Integer Random.Range(0,50) gives 0 to 49, and only 36 to 49 pass, which is 14 in
                // 50, or 28 percent. PuzzleController raises event 12 on only half of the
                // placements, so a hint plays for about 14 percent of them.
                if(Random.Range(0,50) > 35)
                StartCoroutine(hv.ShowDialog(-1, subs.subPuzzle[Random.Range(0, subs.subPuzzle.Length)]));
                break;
            case 13:
                StartCoroutine(hv.ShowDialog(-1, subs.subPuzzleFinish, 0, 0.4f));
                break;
            case 14:
                StartCoroutine(hv.ShowDialog(-1, subs.subMorzeStart, 0, 0.4f));
                break;
            case 15:
                if (Random.Range(0, 50) > 35)
                    StartCoroutine(hv.ShowDialog(-1, subs.subMorze[Random.Range(0, subs.subMorze.Length)]));
                break;
            case 16:
                StartCoroutine(hv.ShowDialog(-1, subs.subMorzeFinish, 0, 0.4f));
                cursorMovement.Hide();
                // Player movement stops here once the Morse stage is done, in the same step that
                // hides the cursor.
                playerMovement.SetAutoMovement(false);
                break;
            case 17:
                // Passes every Speaker currently in the scene before Adam's first line.
                hv.ResetSpeakers(FindObjectsOfType<Speaker>());
                StartCoroutine(hv.ShowDialog(-1, subs.subAdam1, 0, 0.4f));
                break;
            case 18:
                StartCoroutine(hv.ShowDialog(-1, subs.subAdam2, 0, 0.4f));
                break;
            default:
                break;
        }

    }

    public override void LoadNextLevel()
    {
        // Sends the base-class next-level request through case 6, so it loads the same level as
        // the scripted ending.
        EventAdd(6);
    }

    IEnumerator WaitForAdamTurn()
    {
        yield return new WaitForSeconds(1);
        adamAutoMovement.TurnToPlayer(false);
    }
}
