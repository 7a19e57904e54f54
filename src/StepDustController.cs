/*
 * Starts and stops one assigned dust particle system on request.
 */
using UnityEngine;

public class StepDustController : MonoBehaviour
{
    [SerializeField] private ParticleSystem dust;

    public void StartDust() 
    {
        dust.Play();
    }

    public void StopDust() 
    {
        dust.Stop();
    }
}
