/*
 * Scales animation speed by the distance to another object while the attached AutoMovement is
 * moving.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationSpeedByDistanceChanger : MonoBehaviour
{
    [SerializeField]
    private float minSpeed, maxSpeed, maxSlowDistance, maxDistance;
    [SerializeField]
    private Transform distancedObject;
    private AutoMovement autoMovement;
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
        autoMovement = GetComponent<AutoMovement>();
    }

    private void FixedUpdate()
    {
        if(autoMovement.IsMoving())
        {
            float distance = Vector3.Distance(transform.position, distancedObject.position);
            // Speed falls as distance grows and stops beyond maxDistance: with maxSlowDistance 2
            // and maxSpeed 1.5, distance 4 gives 0.75, and distance 1 gives 3, clamped to 1.5.
            animator.speed = (distance > maxDistance) ? 0 :
                Mathf.Clamp(maxSlowDistance / distance * maxSpeed, minSpeed, maxSpeed);
        }
        else
        {
            animator.speed = maxSpeed;
        }
    }
}
