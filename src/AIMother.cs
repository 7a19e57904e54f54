/*
 * Implements AIController for an animated character. Move yaws it to 90° for a positive step
 * direction or 270° for a negative one and writes the absolute speed to the animator's Speed
 * parameter, and PlayAnimation fires the step's trigger. After a step ends, entering a Move step
 * sets the Walk bool; SleepEnd reports a Sleep step and also zeroes Speed.
 */
using UnityEngine;


public class AIMother : AIController
{
    private Animator m_Animator;
    protected override void Awake() {
        base.Awake();
        m_Animator = GetComponent<Animator>();
    }

    public override void Move(float speed)
    {
        transform.eulerAngles = GetDirection(m_Step.direction);
        m_Animator.SetFloat(HashIDs.singleton.Speed, Mathf.Abs(speed));
    }

    private Vector3 GetDirection(float speed) {
        // Directions within 1e-6 of zero keep the current facing.
        if (Mathf.Abs(speed) < 1e-06f)
            return transform.eulerAngles;

        return speed > 0? new Vector3(0, 90, 0) : new Vector3(0, 270, 0);
    }

    public override void PlayAnimation(string trigger) {
        m_Animator.SetTrigger(trigger);
    }

    public override void StepEnd(AIController.Step.EStepType type)
    {
        base.StepEnd(type);
        if (m_Step.type == AIController.Step.EStepType.Move)
        {
            m_Animator.SetBool("Walk", true);
        }
    }

    public void SleepEnd()
    {
        base.StepEnd(Step.EStepType.Sleep);
        m_Animator.SetFloat(HashIDs.singleton.Speed, 0);
        if (m_Step.type == Step.EStepType.Move)
        {
            m_Animator.SetBool("Walk", true);
        }
    }
}
