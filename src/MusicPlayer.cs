using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Plays the sounds list as a looping playlist, starting from a random track, and can show the
/// track name on the UI.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    public Sound[] sounds;

    private Animator anim;
    private Text clipName;
    public Text clipName2;

    public bool callUI;

    AudioSource source;

    int intClip;

    private void Awake()
    {
        //Components
        if (callUI)
        {
            // With callUI set, objects named InGameUI and MusicPanel must exist when Awake runs.
            anim = GameObject.Find("InGameUI").GetComponentInChildren<Animator>();
            clipName = GameObject.Find("MusicPanel").GetComponentInChildren<Text>();
        }

        source = GetComponent<AudioSource>();
    }

    void Start()
    {
        // Random.Range with ints excludes the upper bound, so any index from 0 to sounds.Length -
        // 1 can start.
        intClip = Random.Range(0, sounds.Length);

        source.volume = vol;
        source.clip = sounds[intClip].clip;
        source.Play();
        if (callUI)
        {
            clipName.text = sounds[intClip].name;
            clipName2.text = sounds[intClip].name;
            anim.SetTrigger("MusicPanel");
        }
    }

    private bool g_Active;
    // Update is called once per frame
    void Update()
    {
        // The next track is chosen when playback stops at the end of the clip.
        if (!source.isPlaying)
        {
            Next();
            if (callUI)
            {
                anim.SetTrigger("MusicPanel");
            }
        }

        //Check AudioManager
        if (callUI)
        {
            source.mute = FindObjectOfType<AudioManager>().muteMusic;
        }

        //Check gameOver
        if (GameObject.Find("GameOverUI") != null)
        {
            // g_Active makes the volume swap happen once when the game-over screen first shows.
            if (GameObject.Find("GameOverUI").activeInHierarchy == true && g_Active == false)
            {
                PausedOrUnpaused();
                g_Active = true;
            }
        }
    }

    public void Next()
    {
        intClip++;
        // Wraps back to the first track after the last.
        if(intClip == sounds.Length)
        {
            intClip = 0;
        }

        source.clip = sounds[intClip].clip;
        source.Play();

        if (callUI)
        {
            clipName.text = sounds[intClip].name;
            clipName2.text = sounds[intClip].name;
        }
    }

    public void Previous()
    {
        intClip--;
        // Wraps to the last track when stepping back from the first.
        if (intClip < 0)
        {
            intClip = sounds.Length - 1;
        }

        source.clip = sounds[intClip].clip;
        source.Play();

        if (callUI)
        {
            clipName.text = sounds[intClip].name;
            clipName2.text = sounds[intClip].name;
        }
    }


    private float vol = 0.5f;
    private float min = 0.2f;
    private float max = 0.5f;
    /// <summary>
    /// Toggles volume between 0.5 and 0.2 each call: first call gives 0.2, next 0.5, and so on.
    /// </summary>
    public void PausedOrUnpaused()
    {
        vol = min;
        min = max;
        max = vol;

        source.volume = vol;
    }
}
