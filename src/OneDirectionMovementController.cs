/*
 * Feeds vertical input into the Animator's Speed parameter unless a cutscene is running; until the
 * first cutscene, playback speed also follows that input, clamped to 0.1 through 1.
 */
using UnityEngine;
using DorvoTec;

public class OneDirectionMovementController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem dustParticles;

    private Animator animator;
    private bool isCutscene;
    private bool cutsceneStarted;
    private bool inversed;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (isCutscene)
            return;
        animator.SetFloat("Speed", Mathf.Lerp(animator.GetFloat("Speed"), InputManager.vertical, Time.deltaTime));
        if (!cutsceneStarted)
            animator.speed = Mathf.Clamp(InputManager.vertical, 0.1f, 1f);
    }

    public void SetCutscene(bool cutscene)
    {
        isCutscene = cutscene;
        // The flag latches once any cutscene begins, so playback stays at speed 1 during later
        // free movement.
        cutsceneStarted = cutsceneStarted || cutscene;
        animator.speed = 1;
    }

    public void GoDust()
    {
        if (animator.GetFloat("Speed") > 0.8f)
            dustParticles.Play();
    }
}
