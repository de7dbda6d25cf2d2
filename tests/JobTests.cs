using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using CnControls;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each job of the game, started the way the game starts it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMenuAfterItsDuration()
    {
        Load(0);
        // Load's first step of 0.02 s makes 1.92 s here and 2.12 s after the next Run, so the
        // splash's switch to the menu has to fall between them.
        Run(1.9f);
        Assert.Equal(0, Engine.scene);
        Run(0.2f);
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void CreditsStartHiddenAndToggle()
    {
        Load(1);
        var tabs = Find<MainMenuTabs>();
        Assert.False(tabs.creditsPanel.activeSelf);
        tabs.Credits();
        Assert.True(tabs.creditsPanel.activeSelf);
        tabs.Credits();
        Assert.False(tabs.creditsPanel.activeSelf);
    }

    [Fact]
    public void MenuShowsTheSavedBest()
    {
        Load(1);
        // No best time has been saved yet, so the menu shows its default.
        Assert.Equal("00:00", Text("BestTime"));
        PlayerPrefs.SetInt("BestRun", 42);
        PlayerPrefs.SetString("BestTime", "01:30");
        // The texts change only after another frame runs, so the menu reads the prefs while
        // running and not just at load; 42 shows as six digits followed by m.
        Run(0.02f);
        Assert.Equal("000042m", Text("BestRun"));
        Assert.Equal("01:30", Text("BestTime"));
    }

    [Fact]
    public void PlayFillsTheLoadingBarThenLoadsTheRun()
    {
        Load(1);
        var loading = Find<Loading>();
        loading.Play();
        Assert.True(loading.loading.activeSelf);
        Run(0.04f);
        // Two hundredths of a second after Play, the bar stands at 0.3 / 0.9, about 0.333, and its
        // colour is the gradient sampled at that same fill.
        Assert.Equal(0.3f / 0.9f, loading.loadingBar.fillAmount, 4);
        Assert.Equal(loading.gradient.Evaluate(0.3f / 0.9f), loading.loadingBar.color);
        Run(0.04f);
        // By 0.08 s after Play, scene 2 has replaced the menu.
        Assert.Equal(2, Engine.scene);
    }

    [Fact]
    public void MusicPlaysOnAndShowsItsTrack()
    {
        Load(1);
        var music = Find<MusicPlayer>();
        var source = music.GetComponent<AudioSource>();
        int track = System.Array.FindIndex(music.sounds, s => s.clip == source.clip);
        Assert.True(source.isPlaying);
        // Frames of 0.035 s don't land on the clip's end.
        Engine.Run(source.clip.length + 0.07f, 0.035f);
        // The extra 0.07 s is two frames past the clip's end; the next of the three sounds
        // follows, and (track + 1) % 3 wraps from the last back to the first.
        Assert.Same(music.sounds[(track + 1) % 3].clip, source.clip);

        Load(2);
        // Loading scene 2 means the player has to be looked up again before its source is read.
        music = Find<MusicPlayer>();
        source = music.GetComponent<AudioSource>();
        string name = music.sounds.First(s => s.clip == source.clip).name;
        Assert.Equal(name, Text("Track"));
        Assert.Equal(name, music.clipName2.text);
        // Starting the run raises the MusicPanel trigger on the in-game UI's animator, alongside
        // the Track text that names the playing clip.
        Assert.Contains("MusicPanel", Find<InGameUI>().GetComponent<Animator>().triggers);
        Find<AudioManager>().MusicMute();
        // Muting reaches the source only after a frame has run.
        Run(0.02f);
        Assert.True(source.mute);
        GameManager.KillPlayer(Player);
        Run(2.5f);
        // Two and a half seconds after the player dies, the music has been turned down to 0.2.
        Assert.Equal(0.2f, source.volume);
    }

    [Fact]
    public void SoundsPlayWithVarianceAndMute()
    {
        Load(1);
        var audio = Find<AudioManager>();
        var jump = audio.sounds[0];
        Assert.Same(jump.clip, jump.source.clip);
        Assert.Same(audio.mixerGroup, jump.source.outputAudioMixerGroup);
        audio.Play("Jump");
        Assert.True(jump.source.isPlaying);
        // The first sound plays at its volume of 0.75 within five percent, so between 0.7125 and
        // 0.7875.
        Assert.InRange(jump.source.volume, 0.75f * 0.95f, 0.75f * 1.05f);
        Assert.InRange(jump.source.pitch, 0.95f, 1.05f);
        audio.Play("Crash");
        // A name the manager doesn't hold plays nothing and logs this warning.
        Assert.Contains("Sound: Crash not found!", log.ToString());
        audio.SfxMute();
        Run(0.02f);
        Assert.True(Find<SoundEffects>().GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void PlayerRunsSlowsDashesJumpsAndDrops()
    {
        Load(2);
        // By 3.1 s the start delay has passed (QuickPlayHoldsInputThenSpeedsUpEachMinute puts it
        // between 2.92 and 3.12 s after load) and the runner is moving at 8.
        Run(3.1f);
        var rb = Player.GetComponent<Rigidbody2D>();
        var control = Player.GetComponent<PlayerControl>();
        Assert.Equal(8f, rb.velocity.x);
        Press(KeyCode.A, 1f);
        // Holding A for a second brings the running speed down to 0.
        Assert.Equal(0f, control.speed);
        Press(KeyCode.D);
        Run(0.02f);
        Assert.Contains("Pressed SpeedUp", log.ToString());
        // The dash sets horizontal speed 20 above the current running speed and leaves energy
        // between 75 and 76.
        Assert.Equal(control.speed + 20f, rb.velocity.x);
        Assert.InRange(Stats.Energy, 75f, 76f);
        Press(KeyCode.W, 0.1f);
        Assert.InRange(rb.velocity.y, 9f, 10f);
        Run(0.3f);
        Press(KeyCode.W);
        Run(0.02f);
        // A second tap 0.3 s after the first jump doesn't bring back the first jump's upward speed
        // of 9 to 10.
        Assert.True(rb.velocity.y < 9f);
        Press(KeyCode.S);
        Run(0.02f);
        // Pressing S drives the body down at between 15 and 16 units per second.
        Assert.InRange(rb.velocity.y, -16f, -15f);
    }

    [Fact]
    public void InputFlagsFollowKeysAndTouchButtons()
    {
        Load(2);
        Run(3.1f);
        var input = Player.GetComponent<InputControl>();
        var keys = new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D };
        foreach (var key in keys)
        {
            Input.Press(key);
        }
        Run(0.02f);
        // In the frame all four keys go down, every flag is set together.
        Assert.True(input.jumpDown && input.jumpHold && input.slowdown && input.dropDown && input.speedUp);
        Run(0.02f);
        // One frame later the one-frame flags have cleared while the held ones stay.
        Assert.False(input.jumpDown || input.dropDown || input.speedUp);
        foreach (var key in keys)
        {
            Input.Release(key);
        }
        Run(0.02f);
        // Releasing the keys gives jumpUp for one frame and clears the held flags.
        Assert.True(input.jumpUp && !input.jumpHold && !input.slowdown);

        // Registering the scenes again with touch input makes the next load read the on-screen
        // buttons.
        Scenes.Register(InputControl.InputCn.Touch);
        Load(2);
        Run(3.1f);
        input = Player.GetComponent<InputControl>();
        foreach (var key in keys)
        {
            Input.Press(key);
        }
        foreach (var button in new[] { "Jump", "Slowdown", "Dropdown", "SpeedUp" })
        {
            CnInputManager.Press(button);
        }
        Run(0.02f);
        Assert.True(input.jumpDown && input.jumpHold && input.slowdown && input.dropDown && input.speedUp);
        CnInputManager.Release("Slowdown");
        Run(0.02f);
        // A is still held, yet slowdown drops once its button is released, so in touch mode the
        // keyboard no longer drives that flag.
        Assert.False(input.slowdown || input.jumpDown);
    }

    [Fact]
    public void DamageRegenerationAndDeath()
    {
        Load(2);
        Assert.Equal(100f, Stats.Health);
        Stats.TakePhysicalDamage(10.5f);
        Stats.TakeMagicalDamage(20f);
        // Together the two hits take 25 off the 100 starting health.
        Assert.Equal(75f, Stats.Health);
        Run(1f);
        // One second of regeneration brings health back to about 76.
        Assert.Equal(76f, Stats.Health, 2);
        Stats.TakePhysicalDamage(1000f);
        // A hit far above the remaining health ends the game at once, and the following checks
        // show everything death switches off or sets.
        Assert.True(GameManager.gameOver);
        Assert.False(Player.GetComponent<InputControl>().enabled);
        Assert.Equal(0f, Stats.velocity);
        Assert.False(Player.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains("TriggerDeath", Player.GetComponent<Animator>().triggers);
        Assert.True(Player.GetComponent<Animator>().GetBool("Dead"));
    }

    [Fact]
    public void HazardsHurtAndPushWhileTouching()
    {
        Load(2);
        var rb = Player.GetComponent<Rigidbody2D>();
        Spawn("Spikes", Player.transform.position.x);
        Run(0.02f);
        Assert.InRange(Stats.Health, 98.5f, 98.6f);
        // After one step touching the spikes, health has dropped by about 1.45 and the body is
        // pushed to (4, 4).
        Assert.Equal(4f, rb.velocity.x, 3);
        Assert.Equal(4f, rb.velocity.y, 3);

        Load(2);
        rb = Player.GetComponent<Rigidbody2D>();
        Spawn("EnergyField", Player.transform.position.x);
        Run(0.02f);
        Assert.InRange(Stats.Health, 98.5f, 98.6f);
        // The energy field hurts as much in a step but sends the body on at 12 to the right.
        Assert.Equal(12f, rb.velocity.x, 3);
    }

    [Fact]
    public void GeneratorsLayTheLevelAheadAndRemoveItBehind()
    {
        Load(2);
        Run(2f);
        // The first generated piece is measured from x = 30, and edge then follows each piece's
        // right end.
        float edge = 30f;
        foreach (var piece in Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.name == "Ground").OrderBy(b => b.transform.position.x))
        {
            float left = piece.transform.position.x - piece.size.x / 2f;
            // Each ground piece starts 2, 3 or 4 units past the right end of the piece before it,
            // which leaves gaps of those widths.
            Assert.Contains(left - edge, new[] { 2f, 3f, 4f });
            edge = left + piece.size.x;
        }
        Assert.Equal(edge, GameObject.Find("GroundGenerator").transform.position.x);
        // The generator sits at the right end of the last piece, at or beyond the generation
        // point.
        Assert.True(edge >= GameObject.Find("GenerationPoint").transform.position.x);

        var behind = Spawn("Crate", -20f);
        Run(0.02f);
        // A crate 20 units behind the start is destroyed within one frame; Unity's == on Object
        // makes a destroyed object equal null.
        Assert.True(behind == null);

        var full = Spawn("PowerUpSpawner", 5f).GetComponent<PowerUpSpawner>();
        // Keeps only the fourth power-up in this spawner's list.
        full.powerUps = new[] { full.powerUps[3] };
        Spawn("PowerUpSpawner", 6f).GetComponent<PowerUpSpawner>().powerUps = new GameObject[] { null };
        Run(0.02f);
        // Of the two spawners, only the one at x = 5 produces a power-up; the one whose list holds
        // only null produces none.
        Assert.Equal(5f, Object.FindObjectsOfType<PowerUp>().Single(p => p.transform.position.x < 10f).transform.position.x);
    }

    [Fact]
    public void ObjectPoolHandsOutFreeCopiesAndGrows()
    {
        Engine.AddScene(4, () =>
        {
            var scenePool = new GameObject("Pool").AddComponent<ObjectPool>();
            scenePool.pObjects = Engine.Prefab("Coin");
            // This added scene holds only a pool that starts with two Coin copies.
            scenePool.poolAmt = 2;
        });
        Load(4);
        var pool = Find<ObjectPool>();
        var first = pool.PooledObject();
        Assert.False(first.activeSelf);
        // A free copy stays the one handed out until it is activated.
        Assert.Same(first, pool.PooledObject());
        first.SetActive(true);
        pool.PooledObject().SetActive(true);
        var third = pool.PooledObject();
        Assert.False(third.activeSelf);
        // With both starting copies active, the pool makes a third, and its private list grows to
        // 3.
        Assert.Equal(3, Engine.Get<List<GameObject>>(pool, "_objects").Count);
    }

    [Fact]
    public void PowerUpsGiveTheirBuffs()
    {
        Load(2);
        // Placed half a unit ahead, the shield is picked up within two frames.
        var pickup = Spawn("MetallicShield", Player.transform.position.x + 0.5f);
        Run(0.04f);
        Assert.True(Stats.stats.physicalImmune);
        // Energy ends between 70 and 71 once the shield is taken.
        Assert.InRange(Stats.Energy, 70f, 71f);
        Assert.NotNull(Player.GetComponentInChildren<Shield>());
        Assert.False(pickup.GetComponent<SpriteRenderer>().enabled);
        Assert.Single(GameObject.Find("PowerUps").GetComponentsInChildren<PowerUpHUD>());
        // After about ten more seconds the immunity, the HUD entry and the pickup are all gone.
        Run(10.1f);
        Assert.False(Stats.stats.physicalImmune);
        Assert.Empty(GameObject.Find("PowerUps").GetComponentsInChildren<PowerUpHUD>());
        Assert.True(pickup == null);

        Load(2);
        Stats.TakePhysicalDamage(50f);
        Spawn("HealthOrb", Player.transform.position.x + 0.5f);
        Run(0.02f);
        // A health orb brings health from 50 back up to the full 100.
        Assert.Equal(100f, Stats.Health);
    }

    [Fact]
    public void PowerUpHudAndButton()
    {
        Load(2);
        var ui = Find<InGameUI>();
        var sprite = new Sprite();
        ui.PowerUpUI("EnergyShield", sprite, 10f);
        Run(4f);
        var hud = GameObject.Find("PowerUps").GetComponentInChildren<PowerUpHUD>();
        Assert.Same(sprite, hud.GetComponent<Image>().sprite);
        // Four seconds into a 10 s power-up, the timer shows (10 - 4) / 10 = 0.6.
        Assert.Equal(0.6f, Engine.Get<Image>(hud, "timer").fillAmount, 2);
        ui.PowerUpCharges("EnergyShield", 2);
        Run(0.02f);
        Assert.Equal("2", Engine.Get<Text>(hud, "counter").text);
        hud.Count(0);
        // A count of 0 hides the counter instead of showing 0.
        Assert.False(Engine.Get<Text>(hud, "counter").enabled);
        ui.PowerUpUIDestroy("EnergyShield");
        Run(0.02f);
        // HUD entries are named PowerUpEntry, so none is left once the last one is destroyed.
        Assert.Null(GameObject.Find("PowerUpEntry"));

        Assert.True(ui.PowerUpHasSpace());
        ui.PowerUpBut("HealthOrb", sprite);
        CnInputManager.Press("PowerUpButton");
        Run(0.02f);
        Assert.True(ui.PowerUpButPressed());
        // Once a power-up is placed on the button and the button is pressed, the slot is neither
        // free nor unused.
        Assert.False(ui.PowerUpHasSpace() || ui.PowerUpNotUsed());
        Assert.Same(sprite, GameObject.Find("PowerUpButton").GetComponent<Image>().sprite);
        ui.PowerUpUsed();
        Run(0.02f);
        Assert.False(ui.PowerUpButPressed());
        Assert.True(ui.PowerUpHasSpace());
        ui.PowerUpDelete();
        // Using the power-up frees the slot, and deleting it makes it unused again.
        Assert.True(ui.PowerUpNotUsed());
    }

    [Fact]
    public void HudShowsTheRunAndPausesWithACountdown()
    {
        PlayerPrefs.SetInt("BestRun", 7);
        Load(2);
        var ui = Find<InGameUI>();
        var anim = ui.GetComponent<Animator>();
        Run(2.9f);
        Assert.False(anim.GetBool("OnUI"));
        Run(0.2f);
        // The HUD's OnUI flag turns on between 2.92 and 3.12 s after load.
        Assert.True(anim.GetBool("OnUI"));
        Assert.Equal("00:00", Text("Clock"));
        Assert.Equal("29km/h", Text("Speed"));
        Assert.Equal(Mathf.RoundToInt(Player.transform.position.x).ToString("000000") + "m", Text("Distance"));
        // The best run comes from the BestRun pref and is padded to six digits.
        Assert.Equal("000007m", Text("BestRun"));
        Stats.TakeMagicalDamage(20f);
        Run(0.02f);
        // 20 magical damage leaves the health bar at 0.85 of full.
        Assert.Equal(0.85f, GameObject.Find("HealthBar").GetComponent<Image>().fillAmount, 2);

        Press(KeyCode.Escape);
        Run(0.02f);
        // A single Escape press pauses the game by stopping time.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PausedUI"));
        Press(KeyCode.Escape);
        Run(1.5f);
        Assert.Equal(0.5f, GameObject.Find("Countdown").GetComponent<Image>().fillAmount, 1);
        // The second Escape starts a countdown that keeps running while timeScale is still 0; it
        // is half used up after 1.5 s.
        Assert.Equal(0f, Time.timeScale);
        Run(1.6f);
        Assert.Equal(1f, Time.timeScale);
        // After 3.1 s the countdown is gone and time runs again.
        Assert.Null(GameObject.Find("Countdown"));
        Assert.True(anim.GetBool("OnUI"));

        GameManager.KillPlayer(Player);
        Run(1.9f);
        Assert.Null(GameObject.Find("GameOverUI"));
        Run(0.2f);
        // The game-over screen appears between 1.9 and 2.1 s after death.
        Assert.NotNull(GameObject.Find("GameOverUI"));
    }

    [Fact]
    public void EndScoreSavesALongerRunAsTheBest()
    {
        PlayerPrefs.SetInt("BestRun", 5);
        Load(2);
        Run(1f);
        GameManager.KillPlayer(Player);
        Run(2.1f);
        var end = Find<EndScore>();
        Assert.Equal(Text("Distance"), end.run.text);
        Assert.Equal(Text("Clock"), end.time.text);
        // One second of running covers more than the saved best of 5.
        Assert.True(int.Parse(end.run.text.TrimEnd('m')) > 5);
        Assert.Equal(end.run.text, end.bestRun.text);
        Assert.Equal(int.Parse(end.run.text.TrimEnd('m')), PlayerPrefs.GetInt("BestRun"));
        // The longer run replaces the best, with the distance saved as a number without its m and
        // the time as its clock text.
        Assert.Equal(end.time.text, PlayerPrefs.GetString("BestTime"));
    }

    [Fact]
    public void RetryAndMainMenuFadeThenLoad()
    {
        Load(2);
        var ui = Find<InGameUI>();
        ui.PausedButton();
        Run(0.02f);
        Find<GameManager>().Retry(ui);
        Assert.True(Find<GameManager>().fadeOut.activeSelf);
        // Every retry adds one to the static retry count.
        Assert.Equal(1, AdsIntegration.retries);
        Run(0.98f);
        Assert.True(ui != null);
        Run(0.04f);
        // The old UI survives the fade's first 0.98 s and is destroyed by 1.02 s, once the scene
        // has reloaded.
        Assert.True(ui == null);
        // The destroyed UI's fields can still be read, and the pause has been undone.
        Assert.False(ui.paused);
        Assert.Equal(1f, Time.timeScale);
        // After the reload only one GameManager exists.
        Assert.Single(Object.FindObjectsOfType<GameManager>());

        Find<GameManager>().MainMenu(Find<InGameUI>());
        Run(1.02f);
        // The main menu loads after the same fade.
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void QuickPlayHoldsInputThenSpeedsUpEachMinute()
    {
        Load(2);
        Run(2.9f);
        Assert.False(Player.GetComponent<InputControl>().enabled);
        Run(0.2f);
        // Input comes on between 2.92 and 3.12 s after load.
        Assert.True(Player.GetComponent<InputControl>().enabled);
        // Stand sets the speed to 0, so the checks below see only the speed-ups.
        Stand();
        Run(58.8f);
        Assert.Equal(0f, Stats.velocity);
        Run(0.1f);
        // Counting Load's step, these runs come to 62.92 s at the first check and 63.02 s at the
        // second, so the speed-up of 1 lands a minute after input came on.
        Assert.Equal(1f, Stats.velocity);
        Player.transform.position = new Vector3(0f, -9f, 0f);
        Run(0.02f);
        // Falling to y = -9 ends the game.
        Assert.True(GameManager.gameOver);
    }

    [Fact]
    public void AdsShowAtTheFifthAndTenthRetry()
    {
        Load(2);
        Assert.Contains("AdsReady", GameObject.Find("AdsReady").GetComponent<Animator>().triggers);
        for (int retry = 1; retry <= 10; retry++)
        {
            Find<GameManager>().Retry(Find<InGameUI>());
            // Each retry waits 1.04 s, past the 1 s fade, so the next retry starts in a freshly
            // loaded scene.
            Run(1.04f);
            // The log keeps growing, so once the video ad appears at the fifth retry it stays
            // found for every later one.
            Assert.Equal(retry >= 5, log.ToString().Contains("Ad shown: video"));
        }
        Assert.Contains("Ad shown: YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID", log.ToString());
        Assert.Equal(0, AdsIntegration.retries);
        Assert.Equal(1f, Time.timeScale);
        // After the tenth retry the count is back to 0, and time and music are left running.
        Assert.False(Find<AudioManager>().muteMusic);
    }

    [Fact]
    public void PlayGamesRecordsTheFirstLaunchAndTriesToSignIn()
    {
        Load(1);
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirstTime"));
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        // The menu stores the first launch, makes Play Games the active platform and logs that
        // sign-in was refused.
        Assert.Contains("Play Games: sign-in refused", log.ToString());
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void CameraAndFollowersTrackThePlayer()
    {
        Load(2);
        Run(1f);
        var camera = Find<CinemachineVirtualCamera>();
        Assert.Same(Player.transform, camera.m_Follow);
        Assert.Equal(Player.transform.position.x, camera.transform.position.x);
        // The virtual camera follows the player on x and stays at z = -10.
        Assert.Equal(-10f, camera.transform.position.z);
        Assert.Equal(Player.transform.position.x, Find<FollowPlayer>().transform.position.x);
        // 2.04 matches 2 units per second over the 1.02 s since load.
        Assert.Equal(2.04f, Find<CameraScroll>().transform.position.x, 3);
        float reached = Player.transform.position.x;
        Player.transform.position = new Vector3(0f, 0.5f, 0f);
        Run(0.02f);
        // Moving the player back leaves the bounding box at the furthest x reached.
        Assert.Equal(reached, Find<BoundingBox>().transform.position.x);
        Find<FollowPlayer>().allowYAxis = true;
        Run(0.02f);
        // With allowYAxis on, the follower copies the player's whole position.
        Assert.Equal(Player.transform.position, Find<FollowPlayer>().transform.position);
    }

    [Fact]
    public void ColourCyclesInRealTimeAndTheLogoComesFromItsAtlas()
    {
        Load(1);
        var image = Find<ColorChange>().GetComponent<Image>();
        var gradient = Find<ColorChange>().gradient;
        // With timeScale at 0 the colour keeps cycling, so it runs on real time.
        Time.timeScale = 0f;
        Run(4.98f);
        // At 5 s after load, counting Load's step, the colour is the gradient sampled at 0.5.
        Assert.Equal(gradient.Evaluate(0.5f).r, image.color.r, 3);
        Run(10f);
        // Ten seconds later it is the gradient at 0.5 again.
        Assert.Equal(gradient.Evaluate(0.5f).r, image.color.r, 3);
        Assert.Equal("Logo", Find<SpriteAtlasManager>().spriteRenderer.sprite.name);
    }

    [Fact]
    public void AnimationTestCharacterFollowsItsKeys()
    {
        Load(3);
        var input = Find<AnimationInput>();
        var rb = input.GetComponent<Rigidbody2D>();
        Press(KeyCode.E);
        Run(0.02f);
        Assert.Equal(10f, rb.velocity.x);
        Assert.True(input.dashFX1.activeSelf && !input.dashFX2.activeSelf);
        Press(KeyCode.R);
        // E turns on the first dash effect and R adds the second.
        Assert.True(input.dashFX1.activeSelf && input.dashFX2.activeSelf);
        Press(KeyCode.Q);
        // Q turns both dash effects off.
        Assert.False(input.dashFX1.activeSelf || input.dashFX2.activeSelf);
        Press(KeyCode.T);
        Assert.Contains("Idle2", input.GetComponent<Animator>().triggers);
        Press(KeyCode.Space, 0.1f);
        // Holding Space for 0.1 s gives an upward speed of 6.5 to 7.
        Assert.InRange(rb.velocity.y, 6.5f, 7f);
        Run(0.1f);
        Press(KeyCode.Space);
        Run(0.02f);
        // The second jump in the air uses up the one double jump.
        Assert.Equal(0, input.dJumps);
        Run(2f);
        // The double jump is back after two seconds, once the character has landed.
        Assert.Equal(1, input.dJumps);

        // A press in a frame with no physics step still jumps at the next one.
        Input.Press(KeyCode.Space);
        Engine.Step(0.01f);
        Input.Release(KeyCode.Space);
        // The key is down only during the first 0.01 s step and released before the second, yet
        // the jump still happens.
        Engine.Step(0.01f);
        Assert.InRange(rb.velocity.y, 6.5f, 7f);
    }
}
