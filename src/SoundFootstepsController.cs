/*
 * Plays footstep sounds on an audio source. Step and StepStair pick a random clip from the floor
 * or stair set while avoiding an immediate repeat, then Outfit layers a random outfit clip on top.
 */
using UnityEngine;

public class SoundFootstepsController : MonoBehaviour
{
    [SerializeField] private AudioClip[] footstepsClips;
    [SerializeField] private AudioClip[] footstepsStairsClips;
    [SerializeField] private AudioClip[] outfit;
    [SerializeField] private float stepsVolume;
    [SerializeField] private AudioSource audioSource;

    private int previousStepPointer = -1;
    private int previousOutfitPointer = -1;

    void Start()
    {
        // Adds a source when none was assigned in the inspector.
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    private void Step()
    {
        int clipIndex;
        // Rerolls while the pick matches the last clip, unless there is only one. With 3 clips and
        // a previous pick of 1, a roll of 1 is drawn again. Floor and stair steps share
        // previousStepPointer.
        do {
            clipIndex = Random.Range(0, footstepsClips.Length);
        } while (clipIndex == previousStepPointer && footstepsClips.Length > 1);
        previousStepPointer = clipIndex;
        // Step and outfit sounds both play at 70% of stepsVolume.
        audioSource.PlayOneShot(footstepsClips[clipIndex], stepsVolume * 0.7f);
        Outfit();

    }

    private void StepStair()
    {
        int clipIndex;
        do {
            clipIndex = Random.Range(0, footstepsStairsClips.Length);
        } while (clipIndex == previousStepPointer && footstepsStairsClips.Length > 1);
        previousStepPointer = clipIndex;
        audioSource.PlayOneShot(footstepsStairsClips[clipIndex], stepsVolume * 0.7f);
        Outfit();
    }

    private void Outfit()
    {
        // The outfit layer is optional, and a missing or empty set adds nothing.
        if(outfit == null || outfit.Length == 0) {
            return;
        }
        int clipIndex;
        do {
            clipIndex = Random.Range(0, outfit.Length);
        } while (clipIndex == previousOutfitPointer && outfit.Length > 1);
        previousOutfitPointer = clipIndex;
        audioSource.PlayOneShot(outfit[clipIndex], stepsVolume * 0.7f);
    }
}
