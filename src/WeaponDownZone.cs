/*
 * Lowers a character's weapon inside a trigger zone and raises it again on leaving.
 */
using UnityEngine;

public class WeaponDownZone : MonoBehaviour
{
    [SerializeField]
    private AutoMovement autoMovementComponent;

    private void OnTriggerStay(Collider other)
    {
        MovementController movementController = other.GetComponent<MovementController>();

        if (movementController == null)
            return;

        // Stays armed while auto-moving, turning or facing the same way as the zone's
        // AutoMovement; otherwise lowered.
        movementController.SetWeaponArmed(movementController.IsAutoMovement() || movementController.IsTurning() || 
            autoMovementComponent.IsTurnedLeft() == movementController.IsTurnedLeft());
    }

    private void OnTriggerExit(Collider other)
    {
        MovementController movementController = other.GetComponent<MovementController>();
        if (movementController != null)
        {
            movementController.SetWeaponArmed(true);
        }
    }
}
