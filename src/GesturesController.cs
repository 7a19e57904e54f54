/*
 * Maps character gestures to animator trigger names and fires them through the AutoMovement on the
 * same object, either at once or after the delay stored in a GestureEvent. The delayed form runs a
 * coroutine that waits and then calls the immediate form.
 */
using System.Collections;
using UnityEngine;

public class GesturesController : MonoBehaviour
{
    [System.Serializable]
    public class GestureEvent
    {
        public CharacterGesture gesture;
        public float delay;

        public GestureEvent(CharacterGesture gesture, float delay)
        {
            this.gesture = gesture;
            this.delay = delay;
        }
    }

    public enum CharacterGesture
    {
        PointBackwards,
        PointLeft,
        PointRight,
        LookAround
    }

    public const string GESTURE_POINT_BACK = "Gesture Pointing Back";
    public const string GESTURE_POINT_LEFT = "Gesture Pointing Left";
    public const string GESTURE_POINT_RIGHT = "Gesture Pointing Right";
    public const string GESTURE_LOOK_AROUND = "Gesture Look Around";

    private AutoMovement autoMovement;

    private void Start()
    {
        // Fetched in Start, so PlayGesture calls made before this object's Start have no
        // AutoMovement yet.
        autoMovement = GetComponent<AutoMovement>();
    }

    public void PlayGesture(GestureEvent gestureEvent)
    {
        StartCoroutine(DelayedPlayGesture(gestureEvent));
    }

    public void PlayGesture(CharacterGesture gesture)
    {
        autoMovement.TriggerGesture(GetTriggerNameForGesture(gesture));
    }

    private string GetTriggerNameForGesture(CharacterGesture gesture)
    {
        switch (gesture)
        {
            case CharacterGesture.PointBackwards:
                return GESTURE_POINT_BACK;
            case CharacterGesture.PointLeft:
                return GESTURE_POINT_LEFT;
            case CharacterGesture.PointRight:
                return GESTURE_POINT_RIGHT;
            case CharacterGesture.LookAround:
                return GESTURE_LOOK_AROUND;
        }
        // Reached only for values outside the enum's named members, giving an empty trigger name.
        return string.Empty;
    }

    private IEnumerator DelayedPlayGesture(GestureEvent gestureEvent)
    {
        yield return new WaitForSeconds(gestureEvent.delay);

        PlayGesture(gestureEvent.gesture);
    }



}
