/*
 * Plays a random "Shoot" clip after each random delay for as long as the loop started in Start
 * runs, at a volume SetPreMute can change between shots; OnDisable stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoSoundShot : MonoBehaviour
{
    [SerializeField]
    private float maxShotTime;

    [SerializeField]
    private SoundPlayer soundPlayer;

    private float vol = 0.6f;

    void Start()
    {
        StartCoroutine(WaitForShoot());
    }

    private IEnumerator WaitForShoot()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(0.1f, maxShotTime));
            // The integer Random.Range excludes its upper bound, so the clip name is Shoot1 to
            // Shoot4.
            soundPlayer.Play("Shoot" + Mathf.RoundToInt((Random.Range(1, 5))), vol);
        }
    }

    public void SetPreMute(float vol)
    {
        this.vol = vol;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
