/*
 * Marks a Player-tagged collider as on stairs while it is inside this trigger, passing the
 * direction flag to its MovementController. On exit it also activates and deactivates the listed
 * objects, optionally deactivates its own GameObject and moves objectsForShift to z = -1.
 */
using UnityEngine;

public class StairsTrigger : MonoBehaviour
{
    [SerializeField] private bool isRightToLeft;
    [SerializeField] private bool deactivateAfterLeave;
    [SerializeField] private GameObject[] objectsForDeactivate;
    [SerializeField] private GameObject[] objectsForActivate;
    [SerializeField] private GameObject objectsForShift;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The Player collider has to be on the same GameObject as a MovementController.
            other.GetComponent<MovementController>().SetOnStairs(true, isRightToLeft);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The on-stairs flag is cleared before this trigger can deactivate itself below, so
            // the player is not left flagged once it stops receiving calls.
            other.GetComponent<MovementController>().SetOnStairs(false, isRightToLeft);
            foreach (var objectForActivate in objectsForActivate)
            {
                objectForActivate.SetActive(true);
            }
            foreach (var objectForDeactivate in objectsForDeactivate)
            {
                objectForDeactivate.SetActive(false);
            }
            if (deactivateAfterLeave)
            {
                gameObject.SetActive(false);
            }
            if(objectsForShift != null)
            {
                Vector3 corr = objectsForShift.transform.position;
                corr.z = -1;
                objectsForShift.transform.position = corr;
            }
        }
    }
}
