/*
 * Overrides arm bones after animation each frame. It picks target collarbone angles from State and
 * Forward, eases both collarbones toward them with SmoothDamp, and pins the right forearm to a
 * fixed angle. All of this runs only while Time.timeScale is exactly 1, so pausing or slow motion
 * leaves the animated pose untouched.
 */
using UnityEngine;

public class CorrectRig : MonoBehaviour
{
    public bool Gvard;
    [Header("Right Collarbone")]
    public Transform RCollarbone;
    public float[] xyz1;
    [Header("Right ForeArm")]
    public Transform RForeArm;
    public float[] xyz3;
    [Header("Left Collarbone")]
    public Transform LCollarbone;
    public float[] xyz2;
    [Header("Left ForeArm")]
    public Transform LForeArm;
    public float[] xyz4;
    float Forward;
    float State;
    bool Agro = false;
    bool Attak = false;
    public float smoothTime = 1F;
    float x1, y1, z1;
    float x2, y2, z2;
    float x3, y3, z3;
    float[] Velocity = new float[9];
    void Start()
    {
    }
    void LateUpdate()
    {
        // State 10, State 13, or State 0 split by Forward at 0.3 each choose a collarbone pose;
        // when none matches, the arrays keep the last pose.
        if (State == 10)
        {
            xyz1[0] = 14.44f;
            xyz1[1] = -92.9f;
            xyz1[2] = 5.85f;
            xyz2[0] = -12.7f;
            xyz2[1] = 90.1f;
            xyz2[2] = 10.1f;
        }
        else if (State == 13)
        {
            xyz1[0] = 6.65f;
            xyz1[1] = -95.87f;
            xyz1[2] = 5.6f;
            xyz2[0] = -12.7f;
            xyz2[1] = 93.5f;
            xyz2[2] = 10.1f;
        }
        else if (Forward < 0.3 && State == 0)
        {
            xyz1[0] = 26.4f;
            xyz1[1] = -101.2f;
            xyz1[2] = 12.1f;
            xyz2[0] = -12.7f;
            xyz2[1] = 100.6f;
            xyz2[2] = 10.1f;
        }
        else if (Forward > 0.3 && State == 0)
        {
            xyz1[0] = 14.44f;
            xyz1[1] = -95.9f;
            xyz1[2] = 5.85f;
            xyz2[0] = -12.7f;
            xyz2[1] = 96.48f;
            xyz2[2] = 10.1f;
        }
        if (Time.timeScale == 1)
        {
            // Collarbones are rotated only for State 10, or State 0 with Forward other than
            // exactly 0.3; State 13 sets targets but applies none here.
            if (State == 10 || (Forward < 0.3 && State == 0) || (Forward > 0.3 && State == 0))
            {
                x1 = Mathf.SmoothDamp(x1, xyz1[0], ref Velocity[0], smoothTime);
                y1 = Mathf.SmoothDamp(y1, xyz1[1], ref Velocity[1], smoothTime);
                z1 = Mathf.SmoothDamp(z1, xyz1[2], ref Velocity[2], smoothTime);
                x2 = Mathf.SmoothDamp(x2, xyz2[0], ref Velocity[3], smoothTime);
                y2 = Mathf.SmoothDamp(y2, xyz2[1], ref Velocity[4], smoothTime);
                z2 = Mathf.SmoothDamp(z2, xyz2[2], ref Velocity[5], smoothTime);
                RCollarbone.localRotation = Quaternion.Euler(x1, y1, z1);
                // The left collarbone is optional; the right collarbone and right forearm must be
                // assigned, and every xyz array needs at least three entries.
                if (LCollarbone != null)
                {
                    LCollarbone.localRotation = Quaternion.Euler(x2, y2, z2);
                }
            }
            xyz3[0] = 14.38f;
            xyz3[1] = -9f;
            xyz3[2] = -38f;

            x3 = Mathf.SmoothDamp(x3, xyz3[0], ref Velocity[6], smoothTime);
            y3 = Mathf.SmoothDamp(y3, xyz3[1], ref Velocity[7], smoothTime);
            z3 = Mathf.SmoothDamp(z3, xyz3[2], ref Velocity[8], smoothTime);
            // The forearm gets the fixed angles directly each frame, not a smoothed value.
            RForeArm.localRotation = Quaternion.Euler(xyz3[0], xyz3[1], xyz3[2]);
        }
    }
}
