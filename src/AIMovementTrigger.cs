/*
 * When an NPC enters this trigger, clears its Walk flag and reports its Move step as finished.
 */
using UnityEngine;

public class AIMovementTrigger : MonoBehaviour {

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "NPC")
        {
            other.GetComponent<Animator>().SetBool("Walk", false);
            other.GetComponent<AIController>().StepEnd(AIController.Step.EStepType.Move);
        }
    }
}
