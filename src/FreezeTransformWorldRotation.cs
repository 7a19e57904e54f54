/*
 * Holds the object's world rotation at its Start value every frame.
 */
using UnityEngine;

public class FreezeTransformWorldRotation : MonoBehaviour
{
    private Quaternion targetRotation;

    void Start()
    {
        targetRotation = transform.rotation;
    }

    void Update()
    {
        // Undoes any rotation inherited from a turning parent.
        transform.rotation = targetRotation;
    }
}
