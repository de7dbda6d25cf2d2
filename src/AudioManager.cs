/*
 * Keeps a set of named sounds. Awake gives each Sound its own AudioSource routed into mixerGroup,
 * and Play finds one by name and starts it with slightly randomized volume and pitch. The mute
 * flags are only toggled here.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioMixerGroup mixerGroup;
    public Sound[] sounds;

    [HideInInspector]
    public bool muteMusic;
    [HideInInspector]
    public bool muteSfx;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();

            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.outputAudioMixerGroup = mixerGroup;
        }
    }

    public void Play(string sound)
    {
        // This is a linear search by name; an unknown name logs a warning and plays nothing.
        Sound s = Array.Find(sounds, item => item.name == sound);

        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");

            return;
        }

        // The variance spreads around the base value: a volume of 0.5 with a variance of 0.2 gives
        // a factor between 0.9 and 1.1, so a volume of 0.45 to 0.55.
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f));
        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2f, s.pitchVariance / 2f));
        s.source.Play();
    }
    
    public void MusicMute()
    {
        muteMusic = !muteMusic;
    }
    
    public void SfxMute()
    {
        muteSfx = !muteSfx;
    }
}
