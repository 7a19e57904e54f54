/*
 * Caches the Animator, Transform and CharacterController for subclasses; overrides of Start must
 * call the base to fill them.
 */
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    protected Animator animator;
    protected Transform trans;
    protected CharacterController controller;
    protected Vector3 moveDirection = Vector3.zero;

    protected virtual void Start()
    {
        animator = GetComponent<Animator>();
        trans = GetComponent<Transform>();
        controller = GetComponent<CharacterController>();
    }
}
