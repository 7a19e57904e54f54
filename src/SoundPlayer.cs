/*
 * Plays sounds by name. Each Play scans the sound list and fires the first entry whose name
 * matches as a one-shot on the shared source. Nothing plays when no name matches.
 */
using System;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    [SerializeField] private AudioSource source;
    [SerializeField] private Sound[] sounds;


    [Serializable]
    public class Sound
    {
        public AudioClip clip;
        public string name;
    }


    public void Play(string name)
    {
        foreach (Sound s in sounds) {
            if (s.name.Equals(name)) {
                source.PlayOneShot(s.clip);
                break;
            }
        }
    }

    public void Play(string name, float vol)
    {
        foreach (Sound s in sounds) {
            if (s.name.Equals(name)) {
                // The volume argument scales this one-shot only.
                source.PlayOneShot(s.clip, vol);
                break;
            }
        }
    }
}
