/*
 * Plays a timeline when a Player-tagged collider enters the trigger, keeping the player's
 * MovementController on automatic movement for the timeline's duration and then restoring it,
 * optionally forwarding an event id to the scene manager and moving the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class TriggerCutScene : MonoBehaviour
{
    [SerializeField]
    private PlayableDirector timeline;
    [SerializeField]
    private Vector3 startPosition;
    [SerializeField]
    private bool disableMovementControl;
    [SerializeField]
    private bool disableIk;
    [SerializeField]
    private bool disableAutoRotation;

    [SerializeField]
    private int eventId;

    public void PlayCutscene(MovementController movementController)
    {
        timeline.enabled = true;
        timeline.Play();
        StartCoroutine(DelayedResetAutoMovement(movementController));
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayCutscene(other.GetComponent<MovementController>());

            // Zero or less means no event; otherwise the first ManagerLvlBase found, such as
            // ManagerLvl4scene1, runs that EventAdd case.
            if (eventId > 0)
            {
                FindObjectOfType<DorvoTec.Scripting.ManagerLvlBase>().EventAdd(eventId);
            }

            // Vector3.zero means keep the player where they entered.
            if (startPosition != Vector3.zero)
            {
                other.transform.localPosition = startPosition;
            }
        }
    }

    IEnumerator DelayedResetAutoMovement(MovementController movementController)
    {
        movementController.SetAutoMovement(true);
        if (disableAutoRotation)
        {
            movementController.DisableAutoAngle();
        }

        if (disableIk)
        {
            movementController.SetGesturing();
        }
        yield return new WaitForSeconds((float)timeline.duration);
        // disableMovementControl decides whether auto movement stays on after the cutscene.
        movementController.SetAutoMovement(disableMovementControl);
        movementController.EnableAutoAngle();
        movementController.StopGesture();
        // Removing the collider stops this trigger from firing again.
        Destroy(GetComponent<Collider>());
    }
}
