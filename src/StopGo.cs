/*
 * Stop sets the Animator integer "Stop" to 1 and Go sets it back to 0; Start must have cached the
 * Animator before either is called.
 */
using UnityEngine;

public class StopGo : MonoBehaviour
{
    private Animator animator;

    private int _Stop;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Stop()
    {
        _Stop = 1;
        animator.SetInteger("Stop", _Stop);
    }

    public void Go()
    {
        _Stop = 0;
        animator.SetInteger("Stop", _Stop);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
