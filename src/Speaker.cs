/*
 * Drives a talking animation and supplies a localized name. Speak sets the animator's Speak flag
 * and starts a timer coroutine that clears it. GetName looks the name up under the Speakers/
 * prefix and caches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class Speaker : MonoBehaviour
{
    [SerializeField] private string speakerName;
    
    private Animator animator;

    private string localizedName;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public string GetName()
    {
        if (string.IsNullOrEmpty(localizedName)) {
            // Cached after the first non-empty result; an empty lookup is retried on the next
            // call.
            localizedName = ScriptLocalization.Get("Speakers/" + speakerName);
        }
        return localizedName;
    }

    public void Speak(float time)
    {
        // Inactive objects cannot run coroutines, so Speak is skipped for them.
        if (gameObject.activeInHierarchy) {
            animator.SetBool("Speak", true);
            // Cancels an earlier pending stop so the new duration replaces it.
            StopAllCoroutines();
            StartCoroutine(WaitForStop(time));
        }
    }

    private void OnDisable() {
        StopAllCoroutines();
    }

    public void Stop()
    {
        animator.SetBool("Speak", false);
    }

    private IEnumerator WaitForStop(float time)
    {
        // Stops a quarter second early, so Speak(2) clears the flag after 1.75 seconds.
        yield return new WaitForSeconds(time - 0.25f);
        Stop();
    }

    
}
