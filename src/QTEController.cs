/*
 * Runs a quick-time event. A coroutine repeatedly shows a random key from keys, gives the player
 * timeForKey plus 0.12 s to press it, and counts successes and failures. Reaching count successes
 * ends the run with onDone, and exceeding failsCount failures ends it with onFail; every success
 * also fires onSuccess. Each prompt stays assigned for the same length of time whether it was hit,
 * missed or timed out, so prompts appear at a steady pace. Settings come from the inspector or
 * from SetUp, and StartQTE or playOnEnable begins a run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorvoTec;
using UnityEngine;

public class QTEController : MonoBehaviour
{

    [Serializable]
    public class QTESettings
    {
        public int count;
        public float timeForKey;
        public float delay;
        public int failsCount;
        public UnityEngine.Events.UnityEvent onFail;
        public UnityEngine.Events.UnityEvent onSuccess;
        public UnityEngine.Events.UnityEvent onDone;
        public bool playOnEnable;
    }

    [Serializable]
    public class QTEKeyInfo
    {
        public KeyCode key;
        public Sprite spritePC;
        public Sprite spriteX1;
        public Sprite spritePS4;
    }



    private const string TRIGGER_SHOW = "Show";
    private const string TRIGGER_SUCCESS = "Success";
    private const string TRIGGER_FAIL = "Fail";

    [SerializeField] private SpriteRenderer currentButtonRenderer;
    [SerializeField] private Animator animator;
    [SerializeField] private QTEKeyInfo[] keys;
    [SerializeField] private QTESettings qteSettings;
    /// <summary>
    /// Applies only before the first prompt; qteSettings.delay is the extra gap after each prompt's
    /// answer window.
    /// </summary>
    [SerializeField] private float delay;
    /// <summary>
    /// When set, pressing any key other than the prompted one is not a fail and does not stop
    /// listening.
    /// </summary>
    [SerializeField] private bool ignoreWrongButton;
    [SerializeField] private AudioClip success;
    [SerializeField] private AudioClip fail;
    private AudioSource audioSource;

    private int curCount;
    private int curFailCount;
    private bool started;
    private float lastTimeAppeared;
    private float lastTimeClicked;
    private QTEKeyInfo curKey;

    private void OnEnable()
    {
        // FindObjectOfType returns the first active AudioSource found in the scene, which need not
        // be one on this object.
        audioSource = FindObjectOfType<AudioSource>();
        if (qteSettings != null && qteSettings.playOnEnable) StartQTE();
    }

    /// <summary>
    /// Resets every per-run counter, so the same controller can be started again after a run ends.
    /// </summary>
    public void StartQTE()
    {
        curCount = 0;
        curFailCount = 0;
        lastTimeAppeared = 0;
        lastTimeClicked = 0;
        curKey = null;
        started = true;
        StartCoroutine(QTE());
    }

    public void SetUp(QTESettings settings)
    {
        qteSettings = settings;
    }

    private IEnumerator QTE()
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        // listen is true from a prompt's appearance until its first success or fail, so each
        // prompt is judged only once.
        bool listen = true;

        while (started)
        {
            if (curKey == null)
            {
                curKey = GetRandomKey();
                // Keyboard input shows spritePC; every other input type shows spriteX1.
                if (InputManager.inputType == InputManager.InputType.keyboard)
                {
                    currentButtonRenderer.sprite = curKey.spritePC;
                }
                else
                {
                    currentButtonRenderer.sprite = curKey.spriteX1;
                }
                animator.SetTrigger(TRIGGER_SHOW);
                lastTimeAppeared = Time.time;
                listen = true;
            }


            // Together, the two tests fail a prompt left unanswered for more than timeForKey +
            // 0.12 s. Example with timeForKey 1.5 and a prompt shown at t = 10: the fail fires on
            // the first frame after t = 11.62.
            if (listen && Time.time - qteSettings.timeForKey > lastTimeAppeared)
            {
                if (Time.time - qteSettings.timeForKey > lastTimeAppeared + 0.12f)
                {
                    animator.SetTrigger(TRIGGER_FAIL);
                    audioSource.PlayOneShot(fail);
                    listen = false;
                    curFailCount++;
                    // failsCount is the number of failures tolerated; with 2, the third failure
                    // ends the run.
                    if (curFailCount > qteSettings.failsCount)
                    {
                        started = false;
                        qteSettings.onFail.Invoke();
                    }
                }
            }

            // The next prompt appears qteSettings.delay after the timeout point, whether or not
            // the key was pressed; with delay 0.5 in the example above, that is the first frame
            // after t = 12.12.
            if (Time.time - qteSettings.timeForKey - qteSettings.delay > lastTimeAppeared + 0.12f)
            {
                curKey = null;
            }

            // Once listen is false, further presses are ignored until the next prompt.
            if (listen && Input.anyKey)
            {
                if (InputManager.GetKey(curKey.key))
                {
                    animator.SetTrigger(TRIGGER_SUCCESS);
                    audioSource.PlayOneShot(success);
                    qteSettings.onSuccess.Invoke();
                    curCount++;
                    // The run ends on exactly the count-th success.
                    if (curCount == qteSettings.count)
                    {
                        started = false;
                        qteSettings.onDone.Invoke();
                    }
                    listen = false;
                }
                else
                {
                    if (!ignoreWrongButton)
                    {
                        animator.SetTrigger(TRIGGER_FAIL);
                        audioSource.PlayOneShot(fail);
                            curFailCount++;
                            if (curFailCount > qteSettings.failsCount)
                            {
                                started = false;
                                qteSettings.onFail.Invoke();
                            }
                            listen = false;
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private QTEKeyInfo GetRandomKey()
    {
        // Random.Range with int bounds excludes the maximum, so any entry can be chosen, and keys
        // must not be empty.
        return keys[UnityEngine.Random.Range(0, keys.Length)];
    }

}
