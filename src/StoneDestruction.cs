/*
 * Breaks a stone apart into its child rigidbodies. Awake freezes them all as kinematic, and
 * StartDestruction turns on the particles and starts a coroutine that frees the parts one at a
 * time. The parts are walked twice, and the second pass also destroys each part three seconds
 * after its push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorvoTec;
using DorvoTec.Scripting;

public class StoneDestruction : MonoBehaviour
{
    [SerializeField, Range(0.1f, 10f)]
    private float speedOfDestruction;
    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private AudioClip[] audios;

    private AudioSource aSource;
    private Rigidbody[] parts;
    private int stoneSoundCounter = 0;

    private void Awake()
    {
        aSource = GetComponent<AudioSource>();
        parts = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r in parts)
            r.isKinematic = true;
    }

    public void StartDestruction()
    {
        particles.SetActive(true);
        StartCoroutine(DestroyStone());
    }    

    IEnumerator DestroyStone()
    {
        foreach (Rigidbody part in parts)
        {
            // Each step waits 1 / speedOfDestruction seconds; at 2 that is 0.5 seconds, so 10
            // parts take 10 seconds across both passes.
            yield return new WaitForSeconds(1f / speedOfDestruction);
            part.isKinematic = false;
            part.AddForce(Random.insideUnitSphere * 200);
            stoneSoundCounter++;
            // The counter must reach 6 before a clip plays and then resets, so one sound plays per
            // six parts; the count carries across both passes.
            if (stoneSoundCounter > 5)
            {
                aSource.PlayOneShot(audios[Random.Range(0, audios.Length)]);
                stoneSoundCounter = 0;
            }
        }
        foreach (Rigidbody part in parts)
        {
            yield return new WaitForSeconds(1f / speedOfDestruction);
            part.isKinematic = false;
            part.AddForce(Random.insideUnitSphere * 200);
            Destroy(part.gameObject, 3f);
            stoneSoundCounter++;
            if (stoneSoundCounter > 5)
            {
                aSource.PlayOneShot(audios[Random.Range(0, audios.Length)]);
                stoneSoundCounter = 0;
            } 
        }
    }

}
