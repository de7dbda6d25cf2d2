/*
 * Sound is a serializable settings record for one clip: name, loop, mixer group, and volume and
 * pitch with variance ranges. SoundEffects mutes the AudioSource on its object to follow
 * AudioManager.muteSfx.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public bool loop;
    public UnityEngine.Audio.AudioMixerGroup mixerGroup;

    [HideInInspector]
    public AudioSource source;
    [Range(0f, 1f)]
    public float volume = 0.75f;
    [Range(0f, 1f)]
    public float volumeVariance = 0.1f;
    [Range(0.1f, 3f)]
    public float pitch = 1f;
    [Range(0f, 1f)]
    public float pitchVariance = 0.1f;

}

[RequireComponent(typeof(AudioSource))]
public class SoundEffects : MonoBehaviour
{
    AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }
    public void Update()
    {
        // Looked up every frame, so the scene must contain an AudioManager.
        source.mute = FindObjectOfType<AudioManager>().muteSfx;
    }
}
