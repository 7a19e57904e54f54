/*
 * When an animator state exits on an NPC-tagged object, reports a finished PlayAnimation step to
 * its AIController.
 */
using UnityEngine;

public class AIAnimationEnd : StateMachineBehaviour {

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.tag == "NPC")
        {
            animator.GetComponent<AIController>().StepEnd(AIController.Step.EStepType.PlayAnimation);
        }
    }

}
