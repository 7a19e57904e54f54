using UnityEngine;

// Once isComplete is set, Update calls OnCompleteBefore a single time; the base then stops updating.
public class QuestBase : MonoBehaviour {

    protected bool isComplete;

    protected virtual void Update() {
        if(isComplete)
            OnCompleteBefore();
    }

    protected virtual void OnCompleteBefore() {
        enabled = false;
    }
}
