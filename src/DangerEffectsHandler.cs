/*
 * After the player first enters this trigger, scales noise, vignette blur, chromatic aberration,
 * camera zoom and the player's animation speed with how far the player has moved past this object.
 * While the player is back behind it, everything resets.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DangerEffectsHandler : MonoBehaviour
{
    [SerializeField]
    private NoiseAndGrain noiseAndGrain;

    [SerializeField]
    private float maxDistanceForDanger;

    [SerializeField]
    private Camera[] zoomCameras;

    [SerializeField]
    private VignetteAndChromaticAberration vignetteAndChromaticAberration;

    private Animator animator;
    private float curDistance;
    private bool used;
    private float standardCameraZoom;

    private void Start()
    {
        // The baseline zoom is read from the first camera only, and every camera is later reset to
        // it. zoomCameras needs at least one entry.
        standardCameraZoom = zoomCameras[0].orthographicSize;
    }
    private void Update()
    {
        if (animator == null) return;

        if (animator.transform.position.x < transform.position.x)
        {
            noiseAndGrain.intensityMultiplier = 0;
            animator.speed = 1;
            vignetteAndChromaticAberration.blur = 0;
            vignetteAndChromaticAberration.chromaticAberration = 0;

            foreach(var z in zoomCameras)
            {
                z.orthographicSize = standardCameraZoom;
            }
        }
        else
        {
            curDistance = Vector2.Distance(animator.transform.position, transform.position);

            // Example: with maxDistanceForDanger 10 and a distance of 4, the ratio is 0.4. That
            // gives blur 0.34, aberration 1.6, noise 0.8, speed 1.12 and zoom 0.24 below the
            // baseline. From 10 onward every effect stays at its peak.
            float distPercent = curDistance >= maxDistanceForDanger ? 1 : curDistance / maxDistanceForDanger;

            vignetteAndChromaticAberration.blur = distPercent * 0.85f;
            vignetteAndChromaticAberration.chromaticAberration = distPercent * 4f;
            noiseAndGrain.intensityMultiplier = distPercent * 2f;
            animator.speed = 1 + distPercent * 0.3f;

            foreach(var z in zoomCameras)
            {
                z.orthographicSize = standardCameraZoom - distPercent * 0.6f;
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Keeps the first player animator permanently; later entries are ignored.
        if (used) return;

        if (other.CompareTag("Player"))
        {
            animator = other.GetComponent<Animator>();
            used = true;
        }
    }
}
