// The start of the game on this machine: it does the engine's part. It registers the scenes built
// in code, loads the splash (build index 0) or the build index given and runs its first frame, then
// reads one command a line from standard input and runs frames of 0.02 s simulated time through the
// stand-ins of stubs/. After each command it prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float FrameTime = 0.02f;
    const string Usage = "usage: example [touch] [BUILD_INDEX], then one command a line: wait S | W A S D Space Escape Q E R T [S]"
        + " | touch Jump|Slowdown|Dropdown|SpeedUp|PowerUpButton [S] | play | credits | next | previous | mutemusic | mutesfx | pause | retry | menu";
    static readonly string[] Buttons = { "Jump", "Slowdown", "Dropdown", "SpeedUp", "PowerUpButton" };

    public static int Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        int start = 0;
        // The input mode is stored before any scene is loaded, because Scenes.Player reads it when
        // it builds the player of the play scene.
        Scenes.Register(args.Contains("touch") ? InputControl.InputCn.Touch : InputControl.InputCn.Keyboard);
        // Every argument other than touch must be a build index, and with several the last one
        // wins. NumberStyles.None rejects signs, so -1 fails. For example, "example touch 2"
        // starts at index 2 with touch input.
        foreach (var arg in args.Where(arg => arg != "touch"))
        {
            if (!int.TryParse(arg, NumberStyles.None, CultureInfo.InvariantCulture, out start) || start >= SceneManager.sceneCountInBuildSettings)
            {
                Console.WriteLine(Usage);
                return 1;
            }
        }
        Engine.Load(start);
        Engine.Step(FrameTime);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting on carriage return as well lets input with Windows line endings work. A
            // blank line is skipped without printing anything.
            var words = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // A rejected command prints the usage instead of the state. Of Command's steps, only
            // Click can reject after searching the scene, and it changes nothing when it rejects.
            if (Command(words))
            {
                Show();
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }
        return 0;
    }

    static bool Command(string[] words)
    {
        // A lone "touch" with no button name falls through as the name "touch". It is no key name,
        // it is not wait and it is no case of the switch, so it is rejected.
        bool touch = words[0] == "touch" && words.Length > 1;
        string name = touch ? words[1] : words[0];
        // numbers counts the words after the name. At most one is allowed, and it must parse as
        // seconds of 0 or more. For example, "touch Jump 0.5" gives numbers 1 and seconds 0.5,
        // while "W 1 2" gives 2 and is rejected.
        int numbers = words.Length - (touch ? 2 : 1);
        float seconds = FrameTime;
        if (numbers > 1 || (numbers == 1 && (!float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)))
        {
            return false;
        }
        KeyCode key;
        if (touch)
        {
            return Buttons.Contains(name) && Hold(() => CnInputManager.Press(name), () => CnInputManager.Release(name), seconds);
        }
        // Checking the enum names first stops Enum.TryParse from taking numeric strings or comma
        // lists. Only an exact, case-sensitive key name such as Space counts.
        if (Enum.GetNames(typeof(KeyCode)).Contains(name) && Enum.TryParse(name, out key))
        {
            return Hold(() => Input.Press(key), () => Input.Release(key), seconds);
        }
        // A bare "wait" has numbers 0, so it reaches the switch, which rejects it.
        if (name == "wait" && numbers == 1)
        {
            Engine.Run(seconds, FrameTime);
            return true;
        }
        // Scene button commands take no seconds, so "play 1" is rejected here.
        if (numbers != 0)
        {
            return false;
        }
        // The UI buttons of the scenes call these.
        switch (name)
        {
            case "play":
                return Click<Loading>(loading => loading.Play());
            case "credits":
                return Click<MainMenuTabs>(tabs => tabs.Credits());
            case "next":
                return Click<MusicPlayer>(music => music.Next());
            case "previous":
                return Click<MusicPlayer>(music => music.Previous());
            case "mutemusic":
                return Click<AudioManager>(audio => audio.MusicMute());
            case "mutesfx":
                return Click<AudioManager>(audio => audio.SfxMute());
            case "pause":
                // Pause needs a MusicPlayer as well as the InGameUI. Scenes.Hud creates both in
                // the play scene.
                return Click<InGameUI>(ui =>
                {
                    ui.PausedButton();
                    Object.FindObjectOfType<MusicPlayer>().PausedOrUnpaused();
                });
            case "retry":
                // Retry and menu hand the found InGameUI to the scene's GameManager, which
                // Scenes.Play creates next to it.
                return Click<InGameUI>(ui => Object.FindObjectOfType<GameManager>().Retry(ui));
            case "menu":
                return Click<InGameUI>(ui => Object.FindObjectOfType<GameManager>().MainMenu(ui));
        }
        return false;
    }

    // Holds a key or button for the given time, one frame at least.
    static bool Hold(Action press, Action release, float seconds)
    {
        press();
        // Mathf.Max lifts a 0 s hold to one frame, so "Space 0" still holds the key for 0.02 s
        // before it is released.
        Engine.Run(Mathf.Max(seconds, FrameTime), FrameTime);
        release();
        return true;
    }

    /// <summary>
    /// Click uses the first object of type T found. With none found the command is rejected, so
    /// "play" outside the main menu prints the usage.
    /// </summary>
    static bool Click<T>(Action<T> click) where T : Object
    {
        var target = Object.FindObjectOfType<T>();
        if (target == null)
        {
            return false;
        }
        click(target);
        return true;
    }

    /// <summary>
    /// Each part is printed only when its object is found. The 0.# format rounds to one decimal, so
    /// a Health of 99.96 prints as 100.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene);
        foreach (var text in Object.FindObjectsOfType<Text>())
        {
            if (text.enabled)
            {
                Console.WriteLine("  " + text.name + ": " + text.text);
            }
        }
        var player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            // PlayerStats is read without a null check. Scenes.Player adds it to the one object it
            // tags Player.
            var stats = player.GetComponent<PlayerStats>();
            Console.WriteLine(string.Format("  player at {0}, Health {1:0.#}, Energy {2:0.#}", player.transform.position, stats.Health, stats.Energy));
        }
        var character = Object.FindObjectOfType<AnimationInput>();
        if (character != null)
        {
            // Only the dash effects whose own active flag is set are listed, by name. If neither
            // is active, "none" is printed.
            var dashes = new[] { character.dashFX1, character.dashFX2 }.Where(fx => fx.activeSelf).Select(fx => fx.name).ToArray();
            Console.WriteLine(string.Format("  character at {0}, velocity x {1:0.#}, dash effects: {2}", character.transform.position,
                character.GetComponent<Rigidbody2D>().velocity.x, dashes.Length == 0 ? "none" : string.Join(" ", dashes)));
        }
    }
}
