/*
 * Plays looping music through two audio sources and crossfades between them. CrossFadeTo loads the
 * requested clip onto whichever source is idle and flips which one counts as active. Update then
 * eases the active source toward the set volume and the other toward silence. Pause fades both out
 * and stores the playback position in the profile, so a later CrossFadeTo can resume from it.
 */
using DorvoTec;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    [SerializeField] private AudioClip[] musicTracks;
    [SerializeField] private bool autoStart;
    [SerializeField] private AudioSource firstTrack;
    [SerializeField] private AudioSource secondTrack;
    [SerializeField] private float volume;
    [SerializeField] private bool playFromSavedPositionOnStart;
    
    /// <summary>
    /// Starts false, so the first CrossFadeTo plays on firstTrack and then marks it active.
    /// </summary>
    private bool isFirstTrackPlaying;
    private bool paused;


    // Start is called before the first frame update
    void Start()
    {
        if (autoStart) {
            CrossFadeTo(0, playFromSavedPositionOnStart);
        }
        firstTrack.loop = true;
        secondTrack.loop = true;
    }

    public void CrossFadeTo(int i, bool fromPosition = false)
    {
        if (!isFirstTrackPlaying) {
            firstTrack.clip = musicTracks[i];
            if (fromPosition) {
                firstTrack.time = CoreManager.profile.savedAudioClipPosition;
            }
            // A saved position from another clip can lie past this clip's end, and such positions
            // restart at 0.
            if (firstTrack.time >= firstTrack.clip.length) {
                firstTrack.time = 0;
            }
            firstTrack.Play();
        } else {
            secondTrack.clip = musicTracks[i];
            if (fromPosition) {
                secondTrack.time = CoreManager.profile.savedAudioClipPosition;
            }
            if (secondTrack.time >= secondTrack.clip.length) {
                secondTrack.time = 0;
            }
            secondTrack.Play();
        }
        // Flipped after playback starts, so the flag now names the source just started.
        isFirstTrackPlaying = !isFirstTrackPlaying;
    }

    public void SetVolume(float vol)
    {
        volume = vol;
    }

    public void Pause()
    {
        paused = true;
        // Records the time of the source currently marked active.
        CoreManager.profile.savedAudioClipPosition = isFirstTrackPlaying ? firstTrack.time : secondTrack.time;
    }

    public void Resume()
    {
        // Only clears the flag; Update then raises the volumes back.
        paused = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (paused) {
            firstTrack.volume = Mathf.Lerp(firstTrack.volume, 0, Time.deltaTime);
            secondTrack.volume = Mathf.Lerp(secondTrack.volume, 0, Time.deltaTime);
            return;
        }
        if (isFirstTrackPlaying) {
            // Each frame closes deltaTime/1.5 of the gap, about 1.1% at 60 frames per second, so
            // the volume eases toward its target. Paused fades use the full deltaTime and so fall
            // 1.5 times faster.
            firstTrack.volume = Mathf.Lerp(firstTrack.volume, volume, Time.deltaTime / 1.5f);
            secondTrack.volume = Mathf.Lerp(secondTrack.volume, 0, Time.deltaTime / 1.5f);
        } else {
            firstTrack.volume = Mathf.Lerp(firstTrack.volume, 0, Time.deltaTime / 1.5f);
            secondTrack.volume = Mathf.Lerp(secondTrack.volume, volume, Time.deltaTime / 1.5f);
        }
    }

    public bool IsMusicSource(AudioSource voice)
    {
        return voice == firstTrack || voice == secondTrack;
    }
}
