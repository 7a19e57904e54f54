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
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    private void Step()
    {
        int temp;
        do {
            temp = Random.Range(0, footstepsClips.Length);
        } while (temp == previousStepPointer && footstepsClips.Length > 1);
        previousStepPointer = temp;
        audioSource.PlayOneShot(footstepsClips[temp], stepsVolume * 0.7f);
        Outfit();

    }

    private void StepStair()
    {
        int temp;
        do {
            temp = Random.Range(0, footstepsStairsClips.Length);
        } while (temp == previousStepPointer && footstepsStairsClips.Length > 1);
        previousStepPointer = temp;
        audioSource.PlayOneShot(footstepsStairsClips[temp], stepsVolume * 0.7f);
        Outfit();
    }

    private void Outfit()
    {
        if(outfit == null || outfit.Length == 0) {
            return;
        }
        int temp;
        do {
            temp = Random.Range(0, outfit.Length);
        } while (temp == previousOutfitPointer && outfit.Length > 1);
        previousOutfitPointer = temp;
        audioSource.PlayOneShot(outfit[temp], stepsVolume * 0.7f);
    }
}
