/*
 * Plays a chain of timeline cutscenes, each optionally paired with a QTE. Starting an element
 * starts its QTE, raises its start event and plays its director. The director's stopped callback
 * unsubscribes, advances the index and starts the next element, until the array is exhausted.
 * ToFailScene and BreakCurCutScene remove that callback before stopping, so the stop does not
 * advance the chain; a fail additionally fires the element's fail triggers and raises
 * eventIdOnFail after 3.5 s.
 */
using System;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.Playables;

public class QTESequencer : MonoBehaviour
{

    [Serializable]
    public class SequenceElement
    {
        public PlayableDirector cutscene;
        public AnimatorAndCommand[] objectsAndAnimationsForFail;
        public int startEventId;
        public QTEController qteForCutscene;
    }

    [Serializable]
    public class AnimatorAndCommand
    {
        public Animator animator;
        public string trigger;
    }

    [SerializeField] private SequenceElement[] sequence;
    [SerializeField] private int eventIdOnFail;
    private int sequencePosition;
    private Coroutine cutsceneWaiting;
    private ManagerLvlBase manager;


    void Start()
    {
        manager = FindObjectOfType<ManagerLvlBase>();
        ToNextScene();
    }

    public void ToNextScene()
    {
        // Past the last element nothing starts, which ends the chain.
        if (sequencePosition < sequence.Length)
        {
            if (sequence[sequencePosition].qteForCutscene != null)
            {
                sequence[sequencePosition].qteForCutscene.StartQTE();
            }
            sequence[sequencePosition].cutscene.stopped += ToNextScene;
            manager.EventAdd(sequence[sequencePosition].startEventId);
            sequence[sequencePosition].cutscene.Play();
        }
    }

    public void ToNextScene(PlayableDirector d)
    {
        d.stopped -= ToNextScene;
        UpgradeSequencePostion();
        ToNextScene();
    }

    public void ToFailScene()
    {
      
        sequence[sequencePosition].cutscene.stopped -= ToNextScene;
        sequence[sequencePosition].cutscene.Stop();
        foreach (var objectAndAnimationForFail in sequence[sequencePosition].objectsAndAnimationsForFail)
        {
            objectAndAnimationForFail.animator.SetTrigger(objectAndAnimationForFail.trigger);
        }

        StartCoroutine(WaitForFailEnds());
    }

    public void BreakCurCutScene()
    {
        sequence[sequencePosition].cutscene.stopped -= ToNextScene;
        sequence[sequencePosition].cutscene.Stop();
    }
    /// <summary>
    /// Advances the index without starting anything; ToNextScene() then starts the element at the
    /// new index.
    /// </summary>
    public void UpgradeSequencePostion()
    {
        sequencePosition++;
    }

    private System.Collections.IEnumerator WaitForFailEnds()
    {
        yield return new WaitForSeconds(3.5f);
        manager.EventAdd(eventIdOnFail);
    }
}
