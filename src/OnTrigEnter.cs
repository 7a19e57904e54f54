/*
 * Relays every trigger enter and exit, from any collider, to UnityEvents assigned in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTrigEnter : MonoBehaviour
{
    public UnityEvent onEnter, onExit;
    private void OnTriggerEnter(Collider col)
    {
              onEnter.Invoke();   
    }

    private void OnTriggerExit(Collider col)
    {
        onExit.Invoke();
    }

}
