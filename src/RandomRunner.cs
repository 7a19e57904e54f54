/*
 * Starts Runner at a random normalized time so runners move out of step.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomRunner : MonoBehaviour
{
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        anim.Play("Runner", 0, Random.Range(0f, 1f));
    }
}
