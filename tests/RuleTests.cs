/*
 * Checks the game's gameplay rules, branches and error paths through the shared test base. Each
 * test loads a scene (scene 2 in most), places prefabs by name at an x and optional y position,
 * advances time with Run or Engine.Step, and then asserts on stats, components, PlayerPrefs or the
 * captured log. Some tests set up state before loading, such as saved bests, network reachability
 * or an extra scene, because the scene reads it as it starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void DamageNeedsArmorResistanceAndImmunityAndKillsBelowOne()
    {
        Load(2);
        // A 0.2 physical hit leaves health at 100, so a hit that small is absorbed entirely.
        Stats.TakePhysicalDamage(0.2f);
        Assert.Equal(100f, Stats.Health);
        Stats.stats.physicalImmune = true;
        Stats.TakePhysicalDamage(50f);
        // Physical immunity drops the 50 hit, and the 40 magical hit costs 30, taking 100 to 70.
        Stats.TakeMagicalDamage(40f);
        Assert.Equal(70f, Stats.Health);
        Stats.stats.magicImmune = true;
        Stats.TakeMagicalDamage(40f);
        Assert.Equal(70f, Stats.Health);
        Stats.stats.magicImmune = false;
        // 92 magical costs 69, which again matches three quarters getting through: 70 - 69 = 1,
        // and the player survives at exactly 1.
        Stats.TakeMagicalDamage(92f);
        Assert.Equal(1f, Stats.Health);
        Assert.False(GameManager.gameOver);
        // 0.2 more leaves health under 1, which ends the game.
        Stats.TakeMagicalDamage(0.2f);
        Assert.True(GameManager.gameOver);
    }

    [Fact]
    public void EnergyIsSpentOnlyWhenThereIsEnough()
    {
        Load(2);
        bool enough;
        Stats.ConsumeEnergy(30f, out enough);
        Assert.True(enough);
        // 80 is more than the 70 left, so the call reports false and spends nothing.
        Stats.ConsumeEnergy(80f, out enough);
        Assert.False(enough);
        Assert.Equal(70f, Stats.Energy);

        // With 20 energy the pickup grants no immunity and no shield, yet it is still consumed.
        Stats.Energy = 20f;
        var pickup = Spawn("DeathImmunity", Player.transform.position.x + 0.5f);
        Run(0.04f);
        Assert.False(Stats.stats.physicalImmune || Stats.stats.magicImmune);
        Assert.Null(Player.GetComponentInChildren<Shield>());
        Assert.True(pickup == null);
    }

    [Fact]
    public void ShieldCountsMatchingHitsAfterItsCooldown()
    {
        Load(2);
        Spawn("MetallicShield", Player.transform.position.x + 0.5f);
        Run(0.6f);
        var shield = Player.GetComponentInChildren<Shield>();
        var sprite = shield.GetComponent<SpriteRenderer>();
        // Spawns a hazard half a unit below the player and runs long enough for the contact to
        // register.
        System.Action<string> hit = name =>
        {
            Spawn(name, Player.transform.position.x, Player.transform.position.y - 0.5f);
            Run(0.04f);
        };
        // The sprite is checked only after both hits, so this does not show whether the energy
        // field hit counted.
        hit("EnergyField");
        hit("Saw");
        Assert.Same(shield.sprites[2], sprite.sprite);
        for (int hitsLeft = 2; hitsLeft > 0; hitsLeft--)
        {
            // Waiting 0.5 s lets the shield's cooldown pass so that the next saw counts; the
            // counter shows hitsLeft while the sprite index is one lower.
            Run(0.5f);
            hit("Saw");
            Assert.Same(shield.sprites[hitsLeft - 1], sprite.sprite);
            Assert.Equal(hitsLeft.ToString(), GameObject.Find("Counter").GetComponent<Text>().text);
        }
        Assert.True(Stats.stats.physicalImmune);
        Run(0.5f);
        // The hit after the counter reaches 1 removes the immunity and the power-up entry, and the
        // shield object is gone a second later.
        hit("Saw");
        Assert.False(Stats.stats.physicalImmune);
        Assert.Null(GameObject.Find("PowerUpEntry"));
        Run(1f);
        Assert.True(shield == null);
    }

    [Fact]
    public void MusicWrapsBothWaysAndSwapsItsVolume()
    {
        Load(1);
        var music = Find<MusicPlayer>();
        var source = music.GetComponent<AudioSource>();
        while (source.clip != music.sounds[2].clip)
        {
            music.Next();
        }
        // Next from sounds[2] lands on sounds[0], so index 2 is where the list wraps in both
        // directions.
        music.Next();
        Assert.Same(music.sounds[0].clip, source.clip);
        music.Previous();
        Assert.Same(music.sounds[2].clip, source.clip);
        Assert.Equal(0.5f, source.volume);
        // Pausing lowers the volume from 0.5 to 0.2, and unpausing restores 0.5.
        music.PausedOrUnpaused();
        Assert.Equal(0.2f, source.volume);
        music.PausedOrUnpaused();
        Assert.Equal(0.5f, source.volume);
    }

    [Fact]
    public void CountdownSteppedInEighthsResumesAtZero()
    {
        Load(2);
        var ui = Find<InGameUI>();
        ui.PausedButton();
        Engine.Step(0.125f);
        Assert.Equal(0f, Time.timeScale);
        ui.PausedButton();
        // 24 steps of 0.125 make exactly 3 seconds, and eighths add up with no float rounding, so
        // the countdown reaches zero on the last step.
        for (int i = 0; i < 24; i++)
        {
            Engine.Step(0.125f);
        }
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Countdown"));
    }

    [Fact]
    public void DashNeedsTwentyFiveEnergyAndCoolsDown()
    {
        Load(2);
        Stand();
        Run(2.1f);
        var image = Engine.Get<Image>(Player.GetComponent<PlayerControl>(), "speedUpImg");
        // With regeneration off, energy only changes through the dash itself.
        Stats.energyRegen = 0f;
        Stats.Energy = 25f;
        Press(KeyCode.D);
        Run(0.02f);
        Assert.Equal(0f, Stats.Energy);
        Assert.True(image.enabled);
        // The second press falls inside the cooldown, so the 100 energy stays untouched.
        Stats.Energy = 100f;
        Press(KeyCode.D);
        Run(0.02f);
        Assert.Equal(100f, Stats.Energy);
        Run(1f);
        Assert.False(image.enabled);
        // 24 is one below the 25 a dash costs, so nothing is spent and the log records the
        // refusal.
        Stats.Energy = 24f;
        Press(KeyCode.D);
        Run(0.02f);
        Assert.Equal(24f, Stats.Energy);
        Assert.Contains("No Enough Energy", log.ToString());
    }

    [Fact]
    public void CrateStopsThePlayerAndEffectsFollowTheRun()
    {
        Load(2);
        var control = Player.GetComponent<PlayerControl>();
        Assert.True(control.dashFX1.activeSelf);
        Assert.False(control.dustParticle.activeSelf);
        Spawn("Crate", Player.transform.position.x + 1.5f);
        Run(0.1f);
        Assert.Equal(0f, control.speed);
        Assert.False(control.dashFX1.activeSelf);
        // Setting the animator state to Drift is what turns the dust particles on.
        Player.GetComponent<Animator>().state = "Drift";
        Run(0.02f);
        Assert.True(control.dustParticle.activeSelf);
    }

    [Fact]
    public void BeamDrawsToWhatItHitsAndHurtsThePlayer()
    {
        Load(2);
        var idle = Spawn("Beam", 50f).GetComponent<Beam>();
        var beam = Spawn("Beam", Player.transform.position.x).GetComponent<Beam>();
        Run(0.02f);
        // The beam far from the player draws its end at y 6.3, compared to four decimal places.
        Assert.Equal(6.3f, idle.line.GetPosition(1).y, 4);
        Assert.Equal(beam.originPoint.position, beam.line.GetPosition(1));
        Assert.True(Stats.Health < 100f);
        Assert.Contains("Hurt", Player.GetComponent<Animator>().triggers);
        Run(0.1f);
        // Exactly one Impact object is left by the hit.
        Assert.Single(Object.FindObjectsOfType<DestroyObj>(), d => d.name == "Impact");
    }

    [Fact]
    public void DormantHazardsWakeOnceThePlayerPasses()
    {
        Load(2);
        // The hazards sit at increasing x, so they wake in order as the player passes them.
        var blade = Spawn("MovingBlade", 10f, 1f);
        var wave = Spawn("Shockwave", 15f);
        var rock = Spawn("FallingRock", 20f);
        var saw = Spawn("Saw", 60f).GetComponent<Rigidbody2D>();
        Run(0.5f);
        Assert.True(blade.GetComponent<GroundMovement>().enabled);
        Assert.False(wave.GetComponent<Animator>().enabled);
        // The distant saw already reads a rotation of 90 after 0.5 s.
        Assert.Equal(90f, saw.rotation, 1);
        Run(0.8f);
        Assert.True(wave.GetComponent<Animator>().enabled);
        Assert.True(rock.GetComponent<Rigidbody2D>().isKinematic);
        Run(0.8f);
        Assert.False(rock.GetComponent<Rigidbody2D>().isKinematic);
        // Once woken, the blade has moved from y 1 to y 3 while its x stays 10.
        Assert.Equal(new Vector3(10f, 3f, 0f), blade.transform.position);
    }

    [Fact]
    public void BlindingOrbBlindsThePlayerAndItsEffectExpires()
    {
        Load(2);
        var orb = Spawn("BlindingOrb", Player.transform.position.x + 0.5f);
        Run(0.04f);
        Assert.False(orb.GetComponent<SpriteRenderer>().enabled);
        // The blindness effect is parented to the player, so it outlives the orb.
        var effect = Player.GetComponentsInChildren<DestroyObj>().Single(d => d.name == "Blindness");
        Run(0.5f);
        Assert.True(orb == null);
        // The effect still exists 1.84 s after the pickup and is gone by 2.14 s.
        Run(1.3f);
        Assert.True(effect != null);
        Run(0.3f);
        Assert.True(effect == null);
    }

    [Fact]
    public void EndScoreKeepsALongerBest()
    {
        // The saved best must exist before the scene loads, because the end screen reads it from
        // PlayerPrefs.
        PlayerPrefs.SetInt("BestRun", 1000);
        PlayerPrefs.SetString("BestTime", "09:59");
        Load(2);
        GameManager.KillPlayer(Player);
        Run(2.1f);
        // A run shorter than the stored best leaves both values, with the distance shown as six
        // padded digits plus m.
        Assert.Equal("001000m", Find<EndScore>().bestRun.text);
        Assert.Equal("09:59", PlayerPrefs.GetString("BestTime"));
    }

    [Fact]
    public void QuickPlayStopsSpeedingUpAtItsLimit()
    {
        Load(2);
        Find<QuickPlay>().minuteLimit = 1f;
        Stand();
        // A one-minute limit plus a 2.1 s margin leaves the velocity at 0 by the end.
        Run(62.1f);
        Assert.Equal(0f, Stats.velocity);
    }

    [Fact]
    public void AdsWaitForTheNetworkAndAnyResultRestartsTime()
    {
        // Reachability is set before Load so the ad logic starts offline and must wait.
        Application.internetReachability = NetworkReachability.NotReachable;
        AdsIntegration.retries = 5;
        Load(2);
        Run(0.1f);
        Assert.DoesNotContain("Ad shown", log.ToString());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run(0.02f);
        Assert.Contains("Ad shown: video", log.ToString());

        var ads = Find<AdsIntegration>();
        var audio = Find<AudioManager>();
        foreach (var result in new[] { ShowResult.Failed, ShowResult.Skipped })
        {
            // Each result starts from a paused, muted state, so the asserts show that failed and
            // skipped results both restore time and music.
            Time.timeScale = 0f;
            audio.MusicMute();
            ads.HandleShowResult(result);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(audio.muteMusic);
        }
    }

    [Fact]
    public void ObstacleWithoutARemovePointSaysSoAndStays()
    {
        // Scene 3 holds only a Rock with RemoveObstacle and no remove point, so the missing-point
        // branch runs.
        Engine.AddScene(3, () => new GameObject("Rock").AddComponent<RemoveObstacle>());
        Load(3);
        Run(0.1f);
        Assert.Contains("There is no RemoveObstacle Point in the Hierarchy", log.ToString());
        Assert.NotNull(Find<RemoveObstacle>());
    }
}
