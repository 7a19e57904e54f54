/*
 * Moves the object along its local Z at 200 units per second and destroys it once it has travelled
 * more than 2000 units, about ten seconds.
 */
using UnityEngine;

public class TrasserMove : MonoBehaviour
{
    float distance;
    float speed = 200;

    float max_distance = 2000;
    private void Update()
    {
        Vector3 pose = transform.localPosition;
        pose.z += speed * Time.deltaTime;
        transform.localPosition = pose;

        distance += speed*Time.deltaTime;

        if(distance > max_distance)
            Destroy(gameObject);
    }
}
