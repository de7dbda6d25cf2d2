/*
 * Plays tracks from sounds on this object's AudioSource, starting at a random index and moving to
 * the next track whenever playback stops. With callUI set, Awake looks up the InGameUI animator
 * and the MusicPanel text. The track name then goes to both texts, the MusicPanel trigger fires on
 * each new track, and the mute state follows AudioManager.muteMusic every frame. PausedOrUnpaused
 * toggles the volume between 0.5 and 0.2; InGameUI calls it on Escape, and Update calls it once
 * when GameOverUI becomes active.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    public Sound[] sounds;

    private Animator anim;
    private Text clipName;
    public Text clipName2;

    public bool callUI;

    AudioSource source;

    int clipIndex;

    private void Awake()
    {
        //Components
        if (callUI)
        {
            anim = GameObject.Find("InGameUI").GetComponentInChildren<Animator>();
            clipName = GameObject.Find("MusicPanel").GetComponentInChildren<Text>();
        }

        source = GetComponent<AudioSource>();
    }

    void Start()
    {
        // The int overload of Random.Range excludes the upper bound, so the index falls between 0
        // and sounds.Length - 1.
        clipIndex = Random.Range(0, sounds.Length);

        source.volume = vol;
        source.clip = sounds[clipIndex].clip;
        source.Play();
        if (callUI)
        {
            clipName.text = sounds[clipIndex].name;
            clipName2.text = sounds[clipIndex].name;
            anim.SetTrigger("MusicPanel");
        }
    }

    private bool gameOverShown;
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
            // gameOverShown makes the volume swap happen once, when the game-over screen shows.
            if (GameObject.Find("GameOverUI").activeInHierarchy == true && gameOverShown == false)
            {
                PausedOrUnpaused();
                gameOverShown = true;
            }
        }
    }

    public void Next()
    {
        clipIndex++;
        // Wraps to the first track; with 3 sounds, index 2 moves to 0. Previous wraps the other
        // way, from 0 to 2.
        if(clipIndex == sounds.Length)
        {
            clipIndex = 0;
        }

        source.clip = sounds[clipIndex].clip;
        source.Play();

        if (callUI)
        {
            clipName.text = sounds[clipIndex].name;
            clipName2.text = sounds[clipIndex].name;
        }
    }

    public void Previous()
    {
        clipIndex--;
        if (clipIndex < 0)
        {
            clipIndex = sounds.Length - 1;
        }

        source.clip = sounds[clipIndex].clip;
        source.Play();

        if (callUI)
        {
            clipName.text = sounds[clipIndex].name;
            clipName2.text = sounds[clipIndex].name;
        }
    }


    private float vol = 0.5f;
    private float min = 0.2f;
    private float max = 0.5f;
    public void PausedOrUnpaused()
    {
        // Rotates three values so successive calls alternate between the two volumes: starting
        // from vol 0.5, min 0.2, max 0.5, the first call sets 0.2 and the second sets 0.5 again.
        vol = min;
        min = max;
        max = vol;

        source.volume = vol;
    }
}
