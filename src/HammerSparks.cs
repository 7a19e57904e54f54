/*
 * Spawns spark effects under this transform. SparksForRotate adds one with a `change` percent
 * chance at an x scaled from angle. SparksFury always adds one on the surface found by a downward
 * ray.
 */
using UnityEngine;

public class HammerSparks : MonoBehaviour
{
    [SerializeField] private GameObject spark;
    [SerializeField] private float change;

    public void SparksForRotate(float angle)
    {
        // Random.Range(0, 100) yields 0 to 99, so a change of 30 spawns on 30% of calls.
        if (Random.Range(0, 100) < change)
        {
            GameObject gm = Instantiate(spark);
            gm.transform.SetParent(transform);
            gm.transform.localPosition = new Vector3(angle * 6, 80, -18f);
        }        
    }

    public void SparksFury(float angle)
    {
        GameObject gm = Instantiate(spark);
        gm.transform.SetParent(transform);
        gm.transform.position = new Vector3(angle, RayPoint(angle, -19f), -19f);
        // A ray miss returns -100, which can put the spark below its parent. Such a spark is moved
        // to a fixed spot on the side its x indicates.
        if (gm.transform.localPosition.y < 0)
        {
            gm.transform.localPosition = new Vector3(gm.transform.localPosition.x > 60 ? Random.Range(70, 85) : Random.Range(-118.7f, -80.7f), 46.6f, -0.85f);
        }

    }

    private float RayPoint(float x, float z)
    {
        RaycastHit hit;
        Ray ray = new Ray(new Vector3(x, 100, z), Vector3.down);

        if (Physics.Raycast(ray, out hit, 200f))
        {
            return hit.point.y;
        }
        return -100;
    }
}
