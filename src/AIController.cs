/*
 * Drives a character through an inspector list of scripted steps. Awake appends an End step and
 * starts at the first entry; FixedUpdate acts only on Move steps, handing the subclass's Move a
 * speed of 1, -1 or 0 taken from the sign of the horizontal offset to the target. Other code
 * reports finished steps through StepEnd, which advances only when the reported type matches the
 * current step. Entering a PlayAnimation step immediately calls PlayAnimation with its trigger.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public abstract class AIController : MonoBehaviour
{    
    [System.Serializable]
    public class Step
    {
        public enum EStepType
        {
            Sleep,
            Move,
            PlayAnimation,
            End
        }
        public EStepType type;

        [Tooltip("Set this property if step equal \"Move\"")]
        public Transform target;

        public string trigger;

        [HideInInspector]
        public float direction = 0;
    }
    [SerializeField]
    bool m_DebugLog;

    [SerializeField]
    List<Step> m_Steps;
    int m_StepNumber;
    protected Step m_Step;

    float m_Speed;
    protected virtual void Awake() {
        // Because End is appended here, m_Steps[0] exists even for an empty inspector list, and
        // every script ends on a step that FixedUpdate and IncStep take no action on.
        m_Steps.Add(new Step() { type = Step.EStepType.End });
        m_Step = m_Steps[0];
    }

    protected virtual void FixedUpdate() {
        if (m_Step.type == Step.EStepType.Move) {
            // direction is measured once per Move step and then kept, with 0 meaning not yet
            // measured; for example, target x 10 and own x 4 give 6, so speed stays 1 even after
            // the character passes the target.
            if (m_Step.direction == 0)
                m_Step.direction = m_Step.target.position.x - transform.position.x;

            if (m_Step.direction > 0) {
                m_Speed = 1f;
            }
            else if (m_Step.direction < 0) {
                m_Speed = -1f;
            }
            else {
                m_Speed = 0;
            }

            Move(m_Speed);
        }
    }

    public abstract void Move(float speed);
    
    public virtual void PlayAnimation(string trigger) { }

    void IncStep()
    {
        m_StepNumber++;
        m_Step = m_Steps[m_StepNumber];

        if (m_DebugLog)
            Debug.LogFormat("StepStart №{0}: {1}", m_StepNumber.ToString(), m_Step.type.ToString());

        if (m_Step.type == Step.EStepType.PlayAnimation)
        {
            PlayAnimation(m_Step.trigger);
            return;
        }
        
    }

    public virtual void StepEnd(Step.EStepType type)
    {
        if (m_DebugLog)
            Debug.LogFormat("StepEnd: {0}", type.ToString());

        if (m_Step.type == type)
        {
            IncStep();
        }
    }
}
