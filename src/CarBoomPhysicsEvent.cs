/*
 * On Start, releases the car rigidbody and blasts it with an explosion force, then hides one set
 * of objects and shows another.
 */
using UnityEngine;

public class CarBoomPhysicsEvent : MonoBehaviour
{
    [SerializeField] private Rigidbody car;
    [SerializeField] private GameObject[] deactivateObjects;
    [SerializeField] private GameObject[] activateObjects;

    void Start()
    {
        // Kinematic bodies ignore forces, so this must come before AddExplosionForce.
        car.isKinematic = false;
        car.AddExplosionForce(350f, car.transform.position + Vector3.forward + Vector3.right / 2, 8f);
        foreach (var item in deactivateObjects)
        {
            item.SetActive(false);
        }
        foreach (var item in activateObjects)
        {
            item.SetActive(true);
        }
    }
}
