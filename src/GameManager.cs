/*
 * Handles player death and scene changes. Start keeps a single GameManager alive across scene
 * loads and clears gameOver. KillPlayer stops input, movement and collisions, plays the death
 * animation and sets gameOver. Retry and MainMenu show the fade object, wait one real second, load
 * the configured scene index and unpause the in-game UI if it was paused. Retry also increments
 * the retries counter that AdsIntegration reads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int retryIndex;
    public int mainMenuIndex;

    public GameObject fadeOut;

    public static GameManager gm;
    public static bool gameOver;

    void Start()
    {
        if (gm == null)
        {
            gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            DontDestroyOnLoad(gm.gameObject);
        }
        else
            Destroy(gm.gameObject);

        fadeOut.SetActive(false);
        gameOver = false;
    }

    public static void RespawnOrSpawn(PlayerControl p)
    {
        p.enabled = true;
    }

    public static void KillPlayer(GameObject player)
    {
        player.GetComponent<InputControl>().enabled = false;
        player.GetComponent<PlayerStats>().velocity = 0f;
        player.GetComponent<Animator>().SetTrigger("TriggerDeath");
        player.GetComponent<Animator>().SetBool("Dead", true);
        player.GetComponent<BoxCollider2D>().enabled = false;

        gameOver = true;
    }

    public void Retry(InGameUI inGameUI)
    {
        StartCoroutine(RetryDelay(inGameUI));
        // AdsIntegration shows a video ad at 5 retries and an interstitial from 10.
        AdsIntegration.retries++;
    }

    public void MainMenu(InGameUI inGameUI)
    {
        StartCoroutine(MainMenuDelay(inGameUI));
    }

    IEnumerator RetryDelay(InGameUI inGameUI)
    {
        fadeOut.SetActive(true);
        // This is a realtime wait, so the fade still ends while timeScale is 0 during a pause.
        yield return new WaitForSecondsRealtime(1f);
        SceneManager.LoadScene(retryIndex);
        if (inGameUI.paused)
        {
            inGameUI.PausedButton();
            Time.timeScale = 1f;
        }
    }

    public IEnumerator MainMenuDelay(InGameUI inGameUI)
    {
        fadeOut.SetActive(true);
        yield return new WaitForSecondsRealtime(1f);
        SceneManager.LoadScene(mainMenuIndex);
        if (inGameUI.paused)
        {
            inGameUI.PausedButton();
            Time.timeScale = 1f;
        }
    }
}
