/*
 * On each physics step inside a collider tagged Event, enables head IK on this object and on obj.
 */
using UnityEngine;

public class MotherJoe : MonoBehaviour
{
    public GameObject obj;

    void Start()
    {
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Event"))
        {
            GetComponent<Ik>().IkActivHead = true;
            obj.GetComponent<Ik>().IkActivHead = true;
        }
    }
}
