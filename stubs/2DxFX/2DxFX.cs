// Stand-in for the 2DxFX sprite effects asset: _2dxFX_GrayScale, _2dxFX_BurnFX, _2dxFX_Shiny_Reflect, _2dxFX_Color.
// Not 2DxFX: the effect settings are kept (the host sets them as the scene would), nothing is drawn (see README, stubs/).
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
    public float _EffectAmount;
}

public class _2dxFX_BurnFX : MonoBehaviour
{
    public float Destroyed;
}

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
    public float AnimationSpeedReduction;
    public float LightSize;
    public float Intensity;
    public float LightBump;
}

public class _2dxFX_Color : MonoBehaviour
{
}
