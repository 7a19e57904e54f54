/*
 * When any collider enters, sets the component's enabled flag: off if deactivate is set, otherwise
 * on.
 */
using UnityEngine;

public class ActivateComponentTrigger : MonoBehaviour
{
    [SerializeField]
    private MonoBehaviour component;

    [SerializeField]
    private bool deactivate;

    private void OnTriggerEnter(Collider other)
    {
        component.enabled = !deactivate;
    }
}
