using UnityEngine;

public class QuickPlay : MonoBehaviour
{
    public float speedIncrement;
    public float minuteToIncrement;
    public float minuteLimit;

    [HideInInspector]
    public float clock;

    private GameObject player;
    private GroundMovement groundMovement;
    private float secondsToIncrement;
    private float secondsLimit;
    private float t;
    void Start()
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        player.GetComponent<InputControl>().enabled = false;
    }

    void Update()
    {
        SpeedIncrement();
        Hole();
        StartPhase();
    }

    private void StartPhase()
    {
        // Player input stays off for the first 3 seconds, then is enabled again on every frame
        // after that.
        t += Time.deltaTime;
        if (t > 3f)
        {
            player.GetComponent<InputControl>().enabled = true;
        }
    }
    private void SpeedIncrement()
    {
        clock = Time.timeSinceLevelLoad - 3f; // - 3 because of startphase;
        secondsToIncrement = minuteToIncrement * 60f; // Converting input (in minutes) to seconds
        secondsLimit = minuteLimit * 60f; // Converting input (in minutes) to seconds

        // Each increment raises minuteToIncrement by one. With 1 and a limit of 60, speed rises
        // once at 60 s, 120 s and so on, stopping before 3600 s.
        if (clock >= secondsToIncrement && clock < secondsLimit) // Checks if timer reached desired time to increment, checks if it reached the limit time (quickplay is set to 60 mins)
        {
            player.GetComponent<PlayerStats>().velocity += speedIncrement; // Increases player speed
            minuteToIncrement++;
        }
    }

    private void Hole()
    {
        // Falling below y = -8 counts as a hole. This is checked every frame, so the kill runs on
        // each frame the player stays below.
        if (player.transform.position.y < -8f)
        {
            GameManager.KillPlayer(player);
            player.GetComponent<PlayerControl>().HurtPlayer();
        }
    }
}
