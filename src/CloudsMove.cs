/*
 * Scrolls two cloud layers to the right in a loop, leapfrogging one behind the other.
 */
using UnityEngine;

public class CloudsMove : MonoBehaviour
{
    [SerializeField]
    private Transform current_cloud;
    [SerializeField]
    private Transform second_cloud;

    private float distance_cloud = 27.58f;

    [SerializeField]
    private float speed = 0.1f;

    private void Update()
    {
        Vector3 pos = current_cloud.localPosition;
        pos.x += speed * Time.deltaTime;
        current_cloud.localPosition = pos;

        // Past x 6 the other cloud trails 27.58 behind; past 22 they swap, and the trailing one,
        // then near -5.6, leads.
        if (pos.x > 6)
        {
            Vector3 second_pos = second_cloud.localPosition;
            second_pos.x = pos.x - distance_cloud;
            second_cloud.localPosition = second_pos;
        }

        if (pos.x > 22)
        {
            Transform temp = current_cloud;
            current_cloud = second_cloud;
            second_cloud = temp;
        }
    }

}
