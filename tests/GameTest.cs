using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from an empty engine with the example's scenes registered and the game's
/// static state cleared; what the scripts log is kept in log.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        GameManager.gameOver = false;
        AdsIntegration.retries = 0;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UnityEngine.Random.InitState(1);
        System.Console.SetOut(log);
    }

    protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

    protected static PlayerStats Stats { get { return Player.GetComponent<PlayerStats>(); } }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    // Loads a scene and runs its first frame, so every Start has run.
    protected static void Load(int buildIndex)
    {
        Engine.Load(buildIndex);
        Engine.Step(0.02f);
    }

    protected static void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    protected static void Press(KeyCode key, float seconds = 0.02f)
    {
        Input.Press(key);
        Run(seconds);
        Input.Release(key);
    }

    // Places a copy of one of the level's hazards or power-ups, as the generators do.
    protected static GameObject Spawn(string name, float x, float y = 0f)
    {
        var hazards = GameObject.Find("HazardGenerator").GetComponent<ObstacleGenerator>().obstacles;
        var powerUps = hazards.First(h => h.name == "PowerUpSpawner").GetComponent<PowerUpSpawner>().powerUps;
        return Object.Instantiate(hazards.Concat(powerUps).First(p => p != null && p.name == name), new Vector3(x, y, 0f), Quaternion.identity);
    }

    // Keeps the player near the start, away from the level's gaps.
    protected static void Stand()
    {
        Stats.velocity = 0f;
        Run(1f);
    }
}
