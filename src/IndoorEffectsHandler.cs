/*
 * Switches the scene between an outdoor and an indoor look by easing many values over frames.
 * FadeIn darkens the sprites and meshes, dims the main light, raises the indoor lights and blur,
 * and hands over to an indoor camera that has its own vignette blur. FadeOut reverses all of this
 * back to white and restores the outdoor post-processing. Each public call stops the running fade
 * before it starts its own. Progress is measured by one control sprite's red channel rather than
 * by time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;


public class IndoorEffectsHandler : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] fadingSprites;

    [SerializeField]
    private Color emissionForMeshesWithEmission;

    [SerializeField]
    private Renderer[] fadingMeshesWithEmission;

    [SerializeField]
    private ParticleSystem[] streetParticles;

    [SerializeField]
    private ParticleSystem[] indoorParticles;

    [SerializeField]
    private BlurOptimized blur;

    [SerializeField]
    private Camera indoorCamera;

    [SerializeField]
    private PostProcessingBehaviour postEffectsToDisable;

    [SerializeField]
    private Light mainLight;

    [SerializeField]
    private Light[] indoorLights;

    public SpriteRenderer[] neverFadingObjects;
    public Renderer[] fadingMeshes;

    private VignetteAndChromaticAberration indoorBlur;

    private Color fadeColor;

    [SerializeField]
    private bool useCustomColor;
    [SerializeField]
    private Color customColor;

    private void Start()
    {
        // Replaces the serialized list with every active SpriteRenderer found at Start, minus
        // those on the interior layer. Sprites created later are not faded.
        fadingSprites = GetFadeSprites();

        fadeColor = new Color(0.17f, 0.17f, 0.17f);

        indoorBlur = indoorCamera.GetComponent<VignetteAndChromaticAberration>();
    }
    public void FadeIn()
    {
        // The indoor vignette starts at full blur and eases back to 0 once the indoor camera is
        // on.
        indoorBlur.blur = 1;

        // Stops the previous fade so two coroutines never push the same values in opposite
        // directions.
        StopAllCoroutines();

        StartCoroutine(SlowFadeIn());
    }

    public void FadeOut()
    {
        indoorBlur.blur = 0;

        StopAllCoroutines();
        StartCoroutine(SlowFadeOut());
    }

    private SpriteRenderer[] GetFadeSprites()
    {
        var res = FindObjectsOfType<SpriteRenderer>().ToList();
        res.RemoveAll(sprite => sprite.gameObject.layer == Constants.LAYER_INTERIOR);

        return res.ToArray();
    }

    private IEnumerator SlowFadeIn()
    {
        // With fewer than seven sprites there is no control sprite at index 6 to fade by.
        if (fadingSprites.Length < 7) yield break;

        foreach(var p in streetParticles)
        {
            p.Stop();
        }

        foreach(var p in indoorParticles)
        {
            p.Play();
        }

        // Sprite index 6 is the progress gauge, so at least seven sprites are required. The loop
        // ends when its red comes within 0.07 of the target red (0.15 for the default 0.08). At 60 fps
        // each frame closes about 1.7% of the remaining gap.
        while (fadingSprites[6].color.r > (useCustomColor ? customColor.r : 0.08f) + 0.07f) // random sprite
        {
            foreach (var sprite in fadingSprites)
            {
                if (sprite == null) continue;

                // neverFadingObjects is searched for each sprite on every frame, and listed
                // sprites keep their colour.
                if (Array.FindIndex(neverFadingObjects, s => sprite == s) > -1) continue;

                // Sprites that carry an IconAction keep their colour going indoors; alpha is
                // preserved for the rest.
                if (sprite.GetComponent<IconAction>() == null)
                {
                    sprite.color = Color.Lerp(sprite.color, useCustomColor ? new Color(customColor.r, customColor.g, customColor.b, sprite.color.a) 
                                                                           : new Color(0.08f, 0.08f, 0.08f, sprite.color.a), Time.deltaTime);
                }
            }

            // Indoor lights start rising only late in the fade, once the control red is below 0.2.
            if (fadingSprites[6].color.r < 0.2f)
            {
                foreach (var light in indoorLights)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 8f, Time.deltaTime * 2.5f);
                }
            }

            mainLight.intensity = Mathf.Lerp(mainLight.intensity, 0.8f, Time.deltaTime * 2);

            blur.enabled = true;
            // Time.deltaTime / 3 makes this slow: at 60 fps each frame covers about 0.56% of the
            // gap to 3.5.
            blur.blurSize = Mathf.Lerp(blur.blurSize, 3.5f, Time.deltaTime / 3);

            // A one-time handover: once blurSize passes 1.5, the indoor camera turns on, blur
            // iterations rise to 4 and the outdoor post-processing is switched off. The enabled
            // check stops it from repeating.
            if (!indoorCamera.enabled && blur.blurSize > 1.5f)
            {
                indoorCamera.enabled = true;
                blur.blurIterations = 4;

                postEffectsToDisable.enabled = false;
            }

            if (indoorCamera.enabled)
            {
                indoorBlur.blur = Mathf.Lerp(indoorBlur.blur, 0, Time.deltaTime / 2);
            }


            foreach (var mesh in fadingMeshes)
            {
                if (mesh == null) continue;

                // In Unity, Renderer.material gives each mesh its own material instance, so the
                // tint does not spread to others sharing the asset.
                mesh.material.color = Color.Lerp(mesh.material.color, useCustomColor ? customColor : fadeColor, Time.deltaTime);
            }

            foreach (var mesh in fadingMeshesWithEmission)
            {
                mesh.material.color = Color.Lerp(mesh.material.color, useCustomColor ? customColor : fadeColor, Time.deltaTime);
                // Emission fades to black at the same rate as the base colour.
                mesh.material.SetColor("_EmissionColor", Color.Lerp(mesh.material.GetColor("_EmissionColor"), Color.black, Time.deltaTime));

            }

            yield return null;
        }

        // Covers the case where the sprites finished before blurSize reached 1.5.
        indoorCamera.enabled = true;

        // Finishes easing the indoor vignette to 0, then snaps to 0 once it falls below 0.1.
        while (indoorBlur.blur > 0.1f)
        {
            indoorBlur.blur = Mathf.Lerp(indoorBlur.blur, 0, Time.deltaTime / 2);
            yield return null;
        }

        indoorBlur.blur = 0;
    }

    private IEnumerator SlowFadeOut()
    {
        if (fadingSprites.Length == 0) yield break;

        // The control sprite for fading out is the first one, not listed as never fading, whose red
        // is not exactly 1. If there is none, the scene is already outdoors and the coroutine exits.
        int pointerToControlSprite = 0;
        while (pointerToControlSprite < fadingSprites.Length && (fadingSprites[pointerToControlSprite].color.r == 1 || Array.FindIndex(neverFadingObjects, s => fadingSprites[pointerToControlSprite] == s) > -1)) pointerToControlSprite++;

        if (pointerToControlSprite == fadingSprites.Length) yield break;

        foreach (var p in streetParticles)
        {
            p.Play();
        }

        foreach (var p in indoorParticles)
        {
            p.Stop();
        }

        // Pauses after swapping particles, before the colours start returning.
        yield return new WaitForSeconds(0.5f);

        // Ends when the control sprite's red reaches 0.97; the loop after this snaps every sprite
        // to full white.
        while (fadingSprites[pointerToControlSprite].color.r < 0.97f)
        {
            foreach (var sprite in fadingSprites)
            {
                if (sprite == null) continue;

                if (Array.FindIndex(neverFadingObjects, s => sprite == s) > -1) continue;

                sprite.color = Color.Lerp(sprite.color, new Color(1, 1, 1, sprite.color.a), Time.deltaTime);
            }

            foreach (var light in indoorLights)
            {
                light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 2f);
            }

            mainLight.intensity = Mathf.Lerp(mainLight.intensity, 1f, Time.deltaTime * 2);

            foreach (var mesh in fadingMeshes)
            {
                if (mesh == null) continue;

                mesh.material.color = Color.Lerp(mesh.material.color, Color.white, Time.deltaTime);
            }

            foreach (var mesh in fadingMeshesWithEmission)
            {
                mesh.material.color = Color.Lerp(mesh.material.color, Color.white, Time.deltaTime);
                mesh.material.SetColor("_EmissionColor", Color.Lerp(mesh.material.GetColor("_EmissionColor"), emissionForMeshesWithEmission, Time.deltaTime));
            }


            if (blur.blurSize < 0.1f)
            {
                blur.enabled = false;
            }
            else
            {
                blur.blurSize = Mathf.Lerp(blur.blurSize, 0, Time.deltaTime * 2);

                // Mirrors the fade-in handover at a lower threshold, 1.2 instead of 1.5, with
                // iterations set back to 1 and the outdoor post-processing restored.
                if (indoorCamera.enabled && blur.blurSize < 1.2f)
                {
                    indoorCamera.enabled = false;
                    blur.blurIterations = 1;

                    postEffectsToDisable.enabled = true;
                }
            }

            // The indoor vignette climbs toward 1 only while the indoor camera is still on.
            if (indoorCamera.enabled)
            {
                indoorBlur.blur = Mathf.Lerp(indoorBlur.blur, 1, Time.deltaTime*3);
            }

            yield return null;
        }

        // Forces the outdoor state whatever the loop reached, in case blurSize never fell below
        // 1.2.
        indoorCamera.enabled = false;
        indoorBlur.blur = 1;
        postEffectsToDisable.enabled = true;

        foreach (var sprite in fadingSprites)
        {
            if (sprite == null) continue;

            if (Array.FindIndex(neverFadingObjects, s => sprite == s) > -1) continue;

            // Sprites with an IconAction are reset here too, keeping their alpha.
            sprite.color = new Color(1, 1, 1, sprite.color.a);
        }
        
    }
}
