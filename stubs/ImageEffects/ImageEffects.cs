// Stand-in for Unity's legacy Standard Assets image effects: BlurOptimized, VignetteAndChromaticAberration, NoiseAndGrain.
// Not Unity: the settings are kept (the host sets them as the scene would), no image is processed (see README, stubs/).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize;
        public int blurIterations;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float blur;
        public float chromaticAberration;
    }

    public class NoiseAndGrain : MonoBehaviour
    {
        public float intensityMultiplier;
    }
}
