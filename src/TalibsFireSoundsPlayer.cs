/*
 * Plays one-shot weapon, vehicle and hit sounds through an AudioSource it adds to itself in Start.
 * The AK and machine-gun calls pick a random clip from their arrays, and the three weapon sounds
 * play at half volume.
 */
using UnityEngine;

public class TalibsFireSoundsPlayer : MonoBehaviour
{
    AudioSource audioSource;

    [SerializeField]
    AudioClip[] ak;

    [SerializeField]
    AudioClip[] mgun;
    [SerializeField]
    AudioClip rpg;
    [SerializeField]
    AudioClip car;
    [SerializeField]
    AudioClip head;
    [SerializeField]
    AudioClip helmet;

    
    private void Start()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }
    public void Ak()
    {
        // Integer Random.Range excludes its upper bound, so every clip in the array can be chosen.
        audioSource.PlayOneShot(ak[Random.Range(0, ak.Length)], 0.5f);
    }
    public void Mgun()
    {
        audioSource.PlayOneShot(mgun[Random.Range(0, mgun.Length)], 0.5f);
    }
    public void Rpg()
    {
        audioSource.PlayOneShot(rpg, 0.5f);
    }
    public void Car()
    {
        audioSource.PlayOneShot(car);
    }
    public void Head()
    {
        audioSource.PlayOneShot(head);
    }
    public void Helmet()
    {
        audioSource.PlayOneShot(helmet);
    }
}
