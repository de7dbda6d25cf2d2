/*
 * Sets up Google Play Games on the first Start: it stores this component in the static Instance,
 * creates the IsFirstTime preference if it is missing, and initializes and activates the platform
 * with a default configuration. It then asks Social.localUser to sign in, ignoring the result.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class PlayGamesScript : MonoBehaviour
{
    public static PlayGamesScript Instance;
    private static Action<bool> OnAuthentication;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;

        if (!PlayerPrefs.HasKey("IsFirstTime"))
        {
            PlayerPrefs.SetInt("IsFirstTime", 1);
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();

        SignIn();
    }

    void SignIn()
    {
        Social.localUser.Authenticate((bool success) => { });
    }
}
