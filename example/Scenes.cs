// The game's scenes, built in code from the project's own components with their inspector values
// set, the way the engine would load them: build index 0 splash, 1 main menu, 2 play, 3 the
// animation test character. Sprites are blank placeholders and clips are silent.
using Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These are physics layer numbers for the masks below. 1 &lt;&lt; GroundLayer is 512 and 1
    /// &lt;&lt; ObstacleLayer is 1024. The player is on layer 8, which is in neither mask.
    /// </summary>
    public const int GroundLayer = 9, ObstacleLayer = 10;
    /// <summary>
    /// Register sets this field and Player reads it, so it applies each time the play scene is
    /// built.
    /// </summary>
    static InputControl.InputCn playerInput;

    // A phone build sets the run's player to Touch; on a desktop it reads the keyboard.
    public static void Register(InputControl.InputCn input = InputControl.InputCn.Keyboard)
    {
        playerInput = input;
        // Each build index is bound to a builder method passed as a delegate. The builder is not
        // run here.
        Engine.AddScene(0, Splash);
        Engine.AddScene(1, Menu);
        Engine.AddScene(2, Play);
        Engine.AddScene(3, AnimationTest);
    }

    static void Splash()
    {
        var splash = Make("Splash").AddComponent<InitialLoad>();
        // Index 1 is the main menu registered above.
        splash.buildIndex = 1;
        splash.splashDuration = 2f;
    }

    static void Menu()
    {
        Make("MainMenu").AddComponent<MainMenu>();
        var canvas = Make("Canvas").transform;
        var loading = Make("Loading", canvas).AddComponent<Loading>();
        // playIndex 2 points Play at the play scene. The loading bar is a child of the loading
        // panel, so it counts as active only while the panel is.
        loading.playIndex = 2;
        loading.loading = Make("LoadingPanel", canvas);
        loading.loadingBar = Picture("LoadingBar", loading.loading.transform);
        loading.gradient = Colors(new Color(1f, 0f, 0f), new Color(0f, 1f, 0f));

        var tabs = Make("MainMenuTabs", canvas).AddComponent<MainMenuTabs>();
        tabs.creditsPanel = Make("CreditsPanel", canvas);
        Label("Credits", tabs.creditsPanel.transform).text = "Code, art and music by the team";

        // The two best-score labels are children of the object that holds PlayerStatistics.
        var best = Make("BestScorePanel", canvas).AddComponent<PlayerStatistics>();
        best.bestRun = Label("BestRun", best.transform);
        best.bestTime = Label("BestTime", best.transform);

        // The menu's music player gets callUI false. The play scene's player, made in Hud, gets
        // true and a second track label.
        Music(false);
        Sounds();
        Make("SoundEffects").AddComponent<SoundEffects>();
        Picture("Background", canvas).gameObject.AddComponent<ColorChange>().gradient = Colors(new Color(0f, 0f, 1f), new Color(1f, 1f, 0f));
        var logo = Make("Logo");
        logo.AddComponent<SpriteRenderer>();
        var atlas = logo.AddComponent<SpriteAtlasManager>();
        // The atlas holds two blank sprites, and spriteName picks the one named Logo.
        atlas.spriteAtlas = new SpriteAtlas(Blank("Icon"), Blank("Logo"));
        atlas.spriteName = "Logo";
        Make("PlayGames").AddComponent<PlayGamesScript>();
    }

    static void Play()
    {
        // The player is built first because Level needs its transform for the follower, and Hud
        // sets the speedUpImg field of its PlayerControl.
        var player = Player();
        Level(player.transform);
        Hud(player);
        var manager = Make("GameManager").AddComponent<GameManager>();
        // retryIndex is this scene's own index 2, and mainMenuIndex is the menu's 1.
        manager.retryIndex = 2;
        manager.mainMenuIndex = 1;
        manager.fadeOut = Make("FadeOut", manager.transform);
        var view = Make("Camera");
        view.transform.position = new Vector3(0f, 2f, -10f);
        view.AddComponent<CinemachineVirtualCamera>();
        view.AddComponent<FollowTarget>();
        Make("Background", null, 0f, 3f).AddComponent<CameraScroll>().scrollSpeed = 2f;
        Sounds();
        var quickPlay = Make("QuickPlay").AddComponent<QuickPlay>();
        quickPlay.speedIncrement = 1f;
        quickPlay.minuteToIncrement = 1f;
        quickPlay.minuteLimit = 60f;
    }

    static void AnimationTest()
    {
        var ground = Make("Ground");
        ground.layer = GroundLayer;
        Box(ground, 100f, 1f, false);
        var character = Make("Character", null, 0f, 1f);
        character.AddComponent<Rigidbody2D>();
        Box(character, 1f, 1f, false);
        character.AddComponent<Animator>();
        var input = character.AddComponent<AnimationInput>();
        input.dashFX1 = Make("DashFX1", character.transform);
        input.dashFX2 = Make("DashFX2", character.transform);
        // The character's 1 by 1 box has its bottom edge at local y -0.5. Point A at -0.55 is 0.05
        // below that edge, and point B at -0.5 is on it.
        input.groundPointA = Make("GroundPointA", character.transform, -0.4f, -0.55f).transform;
        input.groundPointB = Make("GroundPointB", character.transform, 0.4f, -0.5f).transform;
        input.groundLayer = 1 << GroundLayer;
        input.jumpTime = 0.2f;
    }

    static GameObject Player()
    {
        // At y 0.5 the player's 1 by 1 box, centred on it, has its bottom at y 0. That is the top
        // of the start ground, which is centred at y -0.5 and is 1 high.
        var player = Make("Player", null, 0f, 0.5f);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<Rigidbody2D>().gravityScale = 3f;
        Box(player, 1f, 1f, false);
        player.AddComponent<Animator>();
        var stats = player.AddComponent<PlayerStats>();
        stats.stats = new Stats { armor = 0.5f, magicResistance = 0.25f };
        stats.maxHealth = 100f;
        stats.maxEnergy = 100f;
        stats.velocity = 8f;
        stats.acceleration = 10f;
        stats.jumpForce = 10f;
        stats.jumpTime = 0.25f;
        stats.dropPower = 15f;
        stats.healthRegen = 1f;
        stats.energyRegen = 5f;
        var control = player.AddComponent<PlayerControl>();
        // GroundPoint at local y -0.5 is the box's bottom edge, and groundRadius 0.1 reaches a
        // little below it. The mask is 512 + 1024 = 1536, so a crate on the obstacle layer counts
        // as ground.
        control.groundPoint = Make("GroundPoint", player.transform, 0f, -0.5f).transform;
        control.groundRadius = 0.1f;
        control.groundLayer = (1 << GroundLayer) | (1 << ObstacleLayer);
        // The side points at x 0.6 are 0.1 past the box's right edge at 0.5. They test only layer
        // 10, so ground pieces are not taken for walls.
        control.sidePointA = Make("SidePointA", player.transform, 0.6f, 0.4f).transform;
        control.sidePointB = Make("SidePointB", player.transform, 0.6f, -0.4f).transform;
        control.sideLayer = 1 << ObstacleLayer;
        control.dashFX1 = Make("DashFX", player.transform);
        control.dustParticle = Make("Dust", player.transform);
        control.hit = Effect("Hit", 0.3f);
        player.AddComponent<InputControl>().input = playerInput;
        return player;
    }

    static void Level(Transform player)
    {
        // The start ground is 40 wide and centred at x 10, so it spans x -10 to 30, where the
        // ground generator stands.
        var start = Make("StartGround", null, 10f, -0.5f);
        start.layer = GroundLayer;
        Box(start, 40f, 1f, false);

        var follower = Make("PlayerFollower").AddComponent<FollowPlayer>();
        follower.player = player;
        // Both generators share this point, which is a child of the follower and 25 ahead of it.
        var generationPoint = Make("GenerationPoint", follower.transform, 25f, 0f).transform;
        var bounds = Make("BoundingBox").AddComponent<BoundingBox>();
        Make("RemoveObstaclePoint", bounds.transform, -15f, 0f).tag = "RemoveObstacle";

        // At y -1, a ground piece 1 high whose box is raised by half its height spans y -1 to 0.
        // Its top is level with the start ground's top.
        var ground = Make("GroundGenerator", null, 30f, -1f).AddComponent<ObstacleGenerator>();
        ground.generationPoint = generationPoint;
        ground.minSpacing = 2f;
        ground.maxSpacing = 4f;
        ground.obstacles = new[] { Ground(8f), Ground(12f) };

        // The hazard generator stands at y 0, the running surface, with gaps of 10 to 16 between
        // hazards, against 2 to 4 between ground pieces.
        var hazards = Make("HazardGenerator", null, 40f, 0f).AddComponent<ObstacleGenerator>();
        hazards.generationPoint = generationPoint;
        hazards.minSpacing = 10f;
        hazards.maxSpacing = 16f;
        hazards.obstacles = new[]
        {
            Deadly(Hazard("Spikes", 1f, 0.5f, false), DamageType.Physical, 2f),
            Deadly(Hazard("EnergyField", 1f, 2f, true), DamageType.Magical, 2f),
            Crate(), LaserBeam(), MovingBlade(), FallingRock(), ShockwaveTrap(), Saw(), BlindingOrb(), PowerUpBox()
        };
    }

    static GameObject Ground(float width)
    {
        var ground = Hazard("Ground", width, 1f, false);
        // The ground layer lets the player's ground check and the character's ground points find
        // these pieces.
        ground.layer = GroundLayer;
        return ground;
    }

    static GameObject Crate()
    {
        var crate = Hazard("Crate", 1f, 1.5f, false);
        // A crate is tagged NonDeadly and gets no ObjectStats. Being on layer 10, it is both a
        // wall for the side points and ground for GroundPoint.
        crate.tag = "NonDeadly";
        crate.layer = ObstacleLayer;
        return crate;
    }

    static GameObject LaserBeam()
    {
        var emitter = Deadly(Hazard("Beam", 1f, 0.2f, true), DamageType.Magical, 0.5f);
        var beam = emitter.AddComponent<Beam>();
        // The origin point and the emitter reference are the same transform, 0.3 above the
        // 0.2-high beam box.
        beam.originPoint = beam.emitterRef = Make("Origin", emitter.transform, 0f, 0.3f).transform;
        beam.maxRange = 6f;
        beam.line = emitter.AddComponent<LineRenderer>();
        beam.particle = Effect("Impact", 0.3f);
        return emitter;
    }

    static GameObject MovingBlade()
    {
        var blade = Deadly(Hazard("MovingBlade", 1f, 1f, true), DamageType.Physical, 3f);
        // Being kinematic, the blade is not pulled by gravity.
        blade.AddComponent<Rigidbody2D>().isKinematic = true;
        var movement = blade.AddComponent<GroundMovement>();
        movement.velocity = 2f;
        movement.enableYAxis = true;
        movement.targetPosition = new Vector2(0f, 2f);
        Wake(blade, ActivationControl.GroundMovementActive, -8f);
        return blade;
    }

    static GameObject FallingRock()
    {
        var rock = Deadly(Hazard("FallingRock", 1f, 1f, false), DamageType.Physical, 5f);
        // This offset replaces Hazard's 0.5, so the rock's box sits 4 units higher than a box 1
        // high would.
        rock.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 4.5f);
        rock.AddComponent<Rigidbody2D>();
        Wake(rock, ActivationControl.KinematicToDynamic, -4f);
        return rock;
    }

    static GameObject ShockwaveTrap()
    {
        var wave = Deadly(Hazard("Shockwave", 2f, 0.5f, true), DamageType.Magical, 2f);
        wave.AddComponent<Animator>();
        Wake(wave, ActivationControl.Shockwave, -6f);
        return wave;
    }

    static GameObject Saw()
    {
        var saw = Deadly(Hazard("Saw", 1.2f, 1.2f, true), DamageType.Physical, 4f);
        saw.AddComponent<Rigidbody2D>().isKinematic = true;
        saw.AddComponent<ObjectToRotate>().rotationSpeed = 180f;
        return saw;
    }

    static GameObject BlindingOrb()
    {
        var orb = Hazard("BlindingOrb", 1f, 1f, true);
        // The orb gets no Deadly call, so it is neither tagged DeadlyObj nor given ObjectStats.
        // Its trigger box is raised to an offset of 1.2.
        orb.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1.2f);
        orb.AddComponent<BlindingOrbExt>().particleEmit = Effect("Blindness", 2f);
        return orb;
    }

    static GameObject PowerUpBox()
    {
        var spawner = Hazard("PowerUpSpawner", 1f, 1f, true);
        spawner.AddComponent<PowerUpSpawner>().powerUps = new[]
        {
            Pickup(PowerUps.DeathImmunity, ShieldPrefab(ShieldType.DeathImmune, "DeathImmunity")),
            Pickup(PowerUps.MetallicShield, ShieldPrefab(ShieldType.Metallic, "MetallicShield")),
            Pickup(PowerUps.EnergyShield, ShieldPrefab(ShieldType.Energy, "EnergyShield")),
            Pickup(PowerUps.HealthOrb, null),
            Pickup(PowerUps.EnergyOrb, null),
            null
        };
        return spawner;
    }

    static GameObject Pickup(PowerUps kind, GameObject shield)
    {
        // The prefab is named after the enum value, so PowerUps.HealthOrb gives "HealthOrb".
        var pickup = Engine.Prefab(kind.ToString());
        Box(pickup, 0.8f, 0.8f, true).offset = new Vector2(0f, 0.6f);
        pickup.AddComponent<SpriteRenderer>().sprite = Blank(kind.ToString());
        var powerUp = pickup.AddComponent<PowerUp>();
        powerUp.whatPowerUp = kind;
        powerUp.prefab = shield;
        powerUp.duration = 10f;
        powerUp.energyConsume = 30f;
        powerUp.particle = Effect("Sparkle", 0.5f);
        powerUp.callUI = true;
        powerUp.sr = Make("Glow", pickup.transform).AddComponent<SpriteRenderer>();
        return pickup;
    }

    static GameObject ShieldPrefab(ShieldType type, string name)
    {
        var prefab = Engine.Prefab(name + "Shield");
        Box(prefab, 1.5f, 1f, true).offset = new Vector2(0f, 0.1f);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Animator>();
        var shield = prefab.AddComponent<Shield>();
        shield.shieldType = type;
        shield.name = name;
        shield.duration = 10f;
        shield.sprites = new[] { Blank("ShieldOneHit"), Blank("ShieldTwoHits"), Blank("ShieldFull") };
        shield.particle = Effect("ShieldHit", 0.3f);
        shield.triggerDelay = 0.5f;
        shield.callUI = true;
        return prefab;
    }

    static void Hud(GameObject player)
    {
        var ui = Make("InGameUI");
        ui.AddComponent<Animator>();
        var hud = ui.AddComponent<InGameUI>();
        var panel = Make("Panel", ui.transform);
        var distance = Label("Distance", panel.transform);
        var clock = Label("Clock", panel.transform);
        // InGameUI's fields are given by name through Engine.Set, while the other components here
        // have their fields assigned directly.
        Engine.Set(hud, "panel", panel);
        Engine.Set(hud, "healthBar", Picture("HealthBar", panel.transform));
        Engine.Set(hud, "energyBar", Picture("EnergyBar", panel.transform));
        // The Distance and Clock labels are kept in locals so that EndScore below can point refRun
        // and refTime at the same labels.
        Engine.Set(hud, "farthestRun", distance);
        Engine.Set(hud, "speedText", Label("Speed", panel.transform));
        Engine.Set(hud, "clockText", clock);
        Engine.Set(hud, "bestRun", Label("BestRun", panel.transform));
        Engine.Set(hud, "bestTime", Label("BestTime", panel.transform));
        var speedUp = Picture("SpeedUpCooldown", panel.transform);
        // The speed-up cooldown image starts disabled. The same image is also handed to the
        // player's PlayerControl.
        speedUp.enabled = false;
        Engine.Set(player.GetComponent<PlayerControl>(), "speedUpImg", speedUp);
        var button = Make("PowerUpButton", panel.transform);
        button.AddComponent<Image>();
        button.AddComponent<PowerUpButton>().defaultSprite = Blank("EmptySlot");
        Engine.Set(hud, "powerUpParent", Make("PowerUps", panel.transform));
        Engine.Set(hud, "powerUp", PowerUpEntry());

        var paused = Make("PausedUI", ui.transform);
        Engine.Set(hud, "uiPaused", paused);
        var countdown = Picture("Countdown", ui.transform);
        // The countdown image's object starts inactive.
        countdown.gameObject.SetActive(false);
        Engine.Set(hud, "timerImg", countdown);
        Label("Track", Make("MusicPanel", ui.transform).transform);
        // The play scene's music player is made with callUI true and gets a second label,
        // PausedTrack, under the paused panel.
        Music(true).clipName2 = Label("PausedTrack", paused.transform);

        var gameOver = Make("GameOverUI", ui.transform);
        var end = gameOver.AddComponent<EndScore>();
        end.run = Label("EndRun", gameOver.transform);
        end.time = Label("EndTime", gameOver.transform);
        end.bestRun = Label("EndBestRun", gameOver.transform);
        end.bestTime = Label("EndBestTime", gameOver.transform);
        end.refRun = distance;
        end.refTime = clock;
        Engine.Set(hud, "gameOverUI", gameOver);
        Make("AdsIntegration").AddComponent<AdsIntegration>().adsReadyImg = Make("AdsReady", ui.transform).AddComponent<Animator>();
    }

    // The HUD entry of a power-up: root, child, and the PowerUpHUD as grandchild.
    static GameObject PowerUpEntry()
    {
        var entry = Engine.Prefab("PowerUpEntry");
        var icon = Make("Icon", Make("Frame", entry.transform).transform);
        icon.AddComponent<Image>();
        var hud = icon.AddComponent<PowerUpHUD>();
        Engine.Set(hud, "timer", Picture("Timer", icon.transform));
        Engine.Set(hud, "counter", Label("Counter", icon.transform));
        return entry;
    }

    static MusicPlayer Music(bool callUI)
    {
        var music = Make("MusicPlayer").AddComponent<MusicPlayer>();
        music.callUI = callUI;
        music.sounds = new[] { Track("Morning Run", 3f), Track("Skyline", 4f), Track("Last Lap", 5f) };
        return music;
    }

    static void Sounds()
    {
        var audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.mixerGroup = new AudioMixerGroup { name = "Effects" };
        audio.sounds = new[] { Track("Jump", 0.5f), Track("Hurt", 0.5f) };
    }

    static Sound Track(string name, float seconds)
    {
        // The sample count is the length times the 44100 Hz rate, mono and not streamed. For
        // example, 0.5 s gives 22050 samples and 3 s gives 132300.
        return new Sound { name = name, clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false) };
    }

    // A hazard prefab standing on its generator's line, removed once behind the player.
    static GameObject Hazard(string name, float width, float height, bool trigger)
    {
        var hazard = Engine.Prefab(name);
        // Raising the box by half its height puts its bottom edge on the object's origin. A crate
        // 1.5 high therefore spans local y 0 to 1.5.
        Box(hazard, width, height, trigger).offset = new Vector2(0f, height / 2f);
        hazard.AddComponent<SpriteRenderer>().sprite = Blank(name);
        hazard.AddComponent<RemoveObstacle>();
        return hazard;
    }

    static GameObject Deadly(GameObject hazard, DamageType type, float damage)
    {
        hazard.tag = "DeadlyObj";
        var stats = hazard.AddComponent<ObjectStats>();
        stats.damageType = type;
        // Physical and magical damage get the same amount, for example 2 for the spikes.
        stats.stats = new Stats { physicalDamage = damage, magicalDamage = damage };
        return hazard;
    }

    static void Wake(GameObject hazard, ActivationControl mode, float offset)
    {
        var activator = hazard.AddComponent<Activator>();
        activator.activationControl = mode;
        activator.detectionOffsetX = offset;
    }

    static GameObject Effect(string name, float seconds)
    {
        // Each effect is a prefab with a DestroyObj duration, for example 0.3 s for Hit and 2 s
        // for Blindness.
        var effect = Engine.Prefab(name);
        effect.AddComponent<SpriteRenderer>().sprite = Blank(name);
        effect.AddComponent<DestroyObj>().duration = seconds;
        return effect;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        // The new object adds itself to the scene roots. Assigning parent next moves it under that
        // parent, or leaves it among the roots when parent is null.
        var go = new GameObject(name);
        go.transform.parent = parent;
        // The position is set after parenting and as a local offset, so x and y are relative to
        // the parent. For example, GroundPoint ends up 0.5 below the player.
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static Text Label(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Image Picture(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Image>();
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    static Gradient Colors(Color from, Color to)
    {
        // The gradient has two colour keys, one at time 0 and one at time 1.
        return new Gradient { colorKeys = new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) } };
    }
}
