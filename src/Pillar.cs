/*
 * While the target is within range of this object's start x, sets its x to the start x plus a
 * fifth of its distance from the target, on the side away from the target. For example, a target 4
 * units to the right gives start x - 0.8. Start first shifts it 2 units (range/5) away from the
 * target.
 */
using UnityEngine;

public class Pillar : MonoBehaviour
{
    public Transform target;

    private float current_x;
    private Vector3 pos;
    private float range = 10;
    // Use this for initialization
    void Start()
    {
        current_x = transform.position.x;
        pos = transform.position;
        if (pos.x < target.position.x)
        {
            pos.x = current_x - range / 5f;
        }
        else
        {
            pos.x = current_x + range / 5f;
        }
        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (Mathf.Abs(current_x - target.position.x) < range)
        {
            pos = transform.position;
            pos.x = current_x + (current_x - target.position.x) / 5f;
            transform.position = pos;
        }

    }
}
