/*
 * Runs a mash-the-key quick-time event. After StartQTE the bar drains at speed per second and each
 * press of key.key adds clickPower. An empty bar raises eventOnFail, and lasting time seconds
 * raises eventOnSuccess; both go through the first ManagerLvlBase in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DorvoTec;
using DorvoTec.Scripting;

public class QTEFastClick : MonoBehaviour
{
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Image button;
    [SerializeField]
    private float time;
    [SerializeField, Range(0.1f, 0.4f)]
    private float speed;
    [SerializeField, Range(0.01f, 0.1f)]
    private float clickPower;
    [SerializeField]
    private int eventOnSuccess;
    [SerializeField]
    private int eventOnFail;
    [SerializeField]
    private QTEController.QTEKeyInfo key;

    private Animator animator;
    private bool started;
    
    private float currentTime;
    private float startFill;


    private void Start()
    {
        animator = GetComponent<Animator>();
        // Stores the scene's initial fill so that every StartQTE restarts from it.
        startFill = progressBar.fillAmount;
    }

    public void StartQTE()
    {
        button.sprite = key.spritePC;
        animator.SetTrigger("Show");
        started = true;
        currentTime = 0f;
        progressBar.fillAmount = startFill;
    }
    public void StartQTE(QTEController.QTEKeyInfo keyInfo)
    {
        key = keyInfo;
        button.sprite = key.spritePC;
        animator.SetTrigger("Show");
        started = true;
        currentTime = 0f;
        progressBar.fillAmount = startFill;
    }

    public void StopQTE()
    {
        animator.SetTrigger("Hide");
        started = false;
        currentTime = 0f;
    }

    private void Update()
    {
        if (!started)
            return;

        progressBar.fillAmount = Mathf.Clamp(progressBar.fillAmount - speed * Time.deltaTime, 0f, 1f);
        // The empty bar is checked before the timer, so emptying on the last frame counts as a
        // loss. For example, speed 0.2 and clickPower 0.05 take four presses per second just to
        // hold level.
        if (progressBar.fillAmount == 0f)
        {
            StopQTE();
            FindObjectOfType<ManagerLvlBase>().EventAdd(eventOnFail);
            return;
        }
        currentTime += Time.deltaTime;
        if (currentTime >= time)
        {
            // StopQTE runs before the event so that Update returns early afterwards and no second
            // event is raised.
            StopQTE();
            FindObjectOfType<ManagerLvlBase>().EventAdd(eventOnSuccess);
            return;
        }
        CheckButtonClicked();
    }

    private void CheckButtonClicked()
    {
        if (Input.GetKeyDown(key.key))
        {
            progressBar.fillAmount = Mathf.Clamp(progressBar.fillAmount + clickPower, 0f, 1f);
        }
    }
}
