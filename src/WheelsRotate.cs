/*
 * Spins each listed wheel about its local X axis by speed_rotate degrees every frame until Stop is
 * called. The step is not scaled by frame time, so the spin rate follows the frame rate.
 */
using UnityEngine;

public class WheelsRotate : MonoBehaviour
{
    [SerializeField]
    Transform[] wheels;

    [SerializeField]
    float speed_rotate;
    Quaternion quat;

    bool stopped;
    private void Start()
    {
        // The per-frame rotation is cached as a quaternion, so Update only multiplies;
        // SetSpeedRotate rebuilds it.
        quat = Quaternion.Euler(speed_rotate, 0, 0);
    }
    

    public void SetSpeedRotate(float speed)
    {
        speed_rotate = speed;
        quat = Quaternion.Euler(speed_rotate, 0, 0);
    }

    private void Update()
    {
        if (stopped)
            return;
        foreach(Transform wheel in wheels)
            wheel.localRotation *= quat;
    }

    public void Stop() { stopped = true; }
}
