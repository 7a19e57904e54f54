/*
 * Walks a soldier through a list of x positions, one per GoNextPosition call. A single coroutine
 * started in Start waits for the first call, then for each waypoint turns the soldier toward
 * positionX, retrying the turn until it faces that way and is not turned vertically. The soldier
 * then walks or runs, optionally crouched, until it reaches or passes the point, and stops. The
 * waypoint's options follow: a one-time 180° turn, deactivating the object, sitting or standing,
 * raising a level event, then either looking around or playing gestures. positionAchieved is the
 * handshake between GoNextPosition and the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class SoliderGoPoint : MonoBehaviour
    {

        [System.Serializable]
        public class PositionToAchieveByAiMovement
        {
            public float positionX;
            [Space(10)]
            public float delayBeforeGoToPosition;
            public bool turn180WhenPositionAchieved;
            [Tooltip("Disable gameobject when position achieved")]
            public bool disableWhenPositionAchieved;
            public int eventNumOnPositionAchieved;
            [Space(10)]
            [Tooltip("Isn't work with gesture event")]
            public bool rotateOnPoint;
            public bool sitOnPosition;
            [Space(10)]
            public bool runToPosition;
            public bool isCrouching;
            [Tooltip("Isn't work while rotate on point")]
            public GesturesController.GestureEvent[] gestureEvents;
        }

        private AutoMovement autoMovement;
        private GesturesController gesturesController;

        [SerializeField] private bool autoStart;
        /// <summary>
        /// -1 means no waypoint has been requested yet; GoPointCycle waits until the first
        /// GoNextPosition raises it to 0.
        /// </summary>
        private int positionIndex = -1;
        [SerializeField] private ManagerLvlBase sceneManager;
        [SerializeField] private PositionToAchieveByAiMovement[] positionsDatas;

        private bool positionAchieved = true;

        /// <summary>
        /// Switches the arrival test to being within 3 units of the point, in place of reaching or
        /// passing it.
        /// </summary>
        [SerializeField] private bool lvl10;

        private void Start()
        {
            autoMovement = GetComponent<AutoMovement>();
            gesturesController = GetComponent<GesturesController>();
            StartCoroutine(GoPointCycle());
            if (autoStart) GoNextPosition();
        }

        public void GoNextPosition()
        {
            positionIndex++;
            // Past the last entry the index still grows, but positionAchieved stays true, so the
            // coroutine stays idle or keeps looking around.
            if (positionIndex >= positionsDatas.Length)
            {
                return;
            }
            positionAchieved = false;
        }

        IEnumerator GoPointCycle()
        {
            while (positionIndex < 0)
                yield return null;
            while (true)
            {
                while (positionAchieved)
                    yield return null;

                autoMovement.SetAutoMovement(true);
                // When positionX equals the current x, neither branch runs and the soldier moves
                // off with its current facing.
                if (positionsDatas[positionIndex].positionX > transform.position.x)
                {
                    autoMovement.TurnRightAI(false);
                    do
                    {
                        // The turn is re-issued whenever none is in progress, so a turn that ended
                        // facing the wrong way or turned vertically is repeated.
                        if (!autoMovement.IsTurning()) autoMovement.TurnRightAI(false);
                        else yield return new WaitForEndOfFrame();
                        yield return new WaitForEndOfFrame();
                    }
                    while (!autoMovement.IsTurnedRight() || autoMovement.IsTurnedVertically());
                }
                else if (positionsDatas[positionIndex].positionX < transform.position.x)
                {
                    autoMovement.TurnLeftAI(false);
                    do
                    {
                        if (!autoMovement.IsTurning()) autoMovement.TurnLeftAI(false);
                        else yield return new WaitForEndOfFrame();
                        yield return new WaitForEndOfFrame();
                    }
                    while (!autoMovement.IsTurnedLeft() || autoMovement.IsTurnedVertically());
                }

                autoMovement.SetCrouching(positionsDatas[positionIndex].isCrouching);
                autoMovement.MoveOnAI(positionsDatas[positionIndex].runToPosition);

                if (lvl10)
                {
                    while (Mathf.Abs(transform.localPosition.x - positionsDatas[positionIndex].positionX) > 3f)
                    {
                        yield return null;
                    }
                }
                else
                {
                    // Facing left, the soldier waits while x is still greater than the target,
                    // otherwise while it is smaller, so arrival means reaching or overshooting.
                    // For example, facing right from 10 toward 12, it stops on the first frame
                    // with x ≥ 12. These checks read localPosition.x, while the turn choice above
                    // read position.x.
                    while (autoMovement.IsTurnedLeft() ? transform.localPosition.x > positionsDatas[positionIndex].positionX : transform.localPosition.x < positionsDatas[positionIndex].positionX)
                    {
                        yield return null;
                    }
                }

                if (positionsDatas[positionIndex].turn180WhenPositionAchieved)
                {
                    // The flag is cleared on the entry itself, so this turn happens only on the
                    // first arrival that uses this entry.
                    positionsDatas[positionIndex].turn180WhenPositionAchieved = false;
                    autoMovement.Turn180(false);
                }
                autoMovement.StopMovementImidiately();

                positionAchieved = true;
                // Deactivating the object stops its coroutines at their next yield, but the rest
                // of this pass, including the sit or stand and the event, still runs.
                if (positionsDatas[positionIndex].disableWhenPositionAchieved) gameObject.SetActive(false);
                if (positionsDatas[positionIndex].sitOnPosition)
                {
                    autoMovement.SitDown();
                }
                else autoMovement.StandUp();
                sceneManager.EventAdd(positionsDatas[positionIndex].eventNumOnPositionAchieved);

                if (positionsDatas[positionIndex].rotateOnPoint)
                {
                    // This loop ends only when GoNextPosition clears positionAchieved for a
                    // further waypoint.
                    while (positionAchieved)
                    {
                        while (autoMovement.IsTurning())
                        {
                            yield return null;
                        }
                        yield return new WaitForSeconds(3);
                        // Every 3 s after any turn finishes: if the soldier is not facing down, or
                        // faces down and left, it turns down; otherwise it turns right with
                        // probability 2/3 (Random.Range(0, 3) returns 0, 1 or 2) and left
                        // otherwise.
                        if (autoMovement.IsTurnedDown())
                        {
                            if (autoMovement.IsTurnedLeft())
                            {
                                autoMovement.TurnDownAI();
                            }
                            else
                            {
                                if (UnityEngine.Random.Range(0, 3) > 0) autoMovement.TurnRightAI(false);
                                else autoMovement.TurnLeftAI(false);
                            }
                        }
                        else
                        {
                            autoMovement.TurnDownAI();
                        }
                    }
                }
                else if (positionsDatas[positionIndex].gestureEvents.Length > 0) {
                    
                    // Gestures play in array order, each once the soldier has stopped gesturing
                    // and turning, followed by its delay; a GoNextPosition call made during this
                    // sequence takes effect only after the last gesture.
                    foreach (var gestureEvent in positionsDatas[positionIndex].gestureEvents)
                    {
                        while (autoMovement.IsGesturing() || autoMovement.IsTurning())
                        {
                            yield return null;
                        }
                        gesturesController.PlayGesture(gestureEvent);

                        yield return new WaitForSeconds(gestureEvent.delay);
                       
                    }
                }
            }
        }

    }
}
