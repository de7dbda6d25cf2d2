/*
 * Acts as a trigger pickup: when a collider tagged Player enters, it applies the buff chosen by
 * whatPowerUp to that object's PlayerStats, spawns the pickup particle, and hides its renderers
 * and collider so it cannot fire again. The three shield buffs run as coroutines. Each spends
 * energy through PlayerStats.ConsumeEnergy, sets immunity flags in the player's stats, attaches
 * the prefab to the player and, when callUI is set, shows and later removes an InGameUI entry. The
 * orbs change the stat at once. Each path ends by destroying the pickup, a granted timed buff only
 * after its wait, so the object is hidden rather than destroyed on contact to keep its coroutine
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buff a PowerUp gives when the player touches it.
/// </summary>
public enum PowerUps { DeathImmunity, MetallicShield, EnergyShield, HealthOrb, EnergyOrb }

public class PowerUp : MonoBehaviour
{
    /// <summary>
    /// Spawned as a child of the player's transform while a shield buff is granted.
    /// </summary>
    public GameObject prefab;
    public PowerUps whatPowerUp;
    /// <summary>
    /// Seconds a shield buff keeps its immunity flags set; also sent to the UI entry.
    /// </summary>
    public float duration;
    /// <summary>
    /// Amount asked of PlayerStats.ConsumeEnergy before a shield buff is granted.
    /// </summary>
    public float energyConsume;
    public GameObject particle;
    public bool callUI;
    /// <summary>
    /// Second renderer, hidden together with this object's own renderer on pickup.
    /// </summary>
    public SpriteRenderer sr;

    private SpriteRenderer spriteRenderer;
    private Collider2D col;

    private InGameUI inGameUI;

    private bool hasEnergy;
    private bool notEnoughEnergy; // If player doesn't have enough energy.

    void Start()
    {
        if (callUI)
        {
            // Looks the UI up by object name, so with callUI set the scene needs an object named
            // InGameUI carrying that component.
            inGameUI = GameObject.Find("InGameUI").GetComponent<InGameUI>();
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
        col = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Read before the tag check, so it may be null for other colliders, but it is only used
        // inside the Player branch.
        PlayerStats ps = col.gameObject.GetComponent<PlayerStats>();

        if (col.gameObject.tag == "Player")
        {
            GiveBuff(whatPowerUp, ps);
            Instantiate(particle, transform.position, transform.rotation);

            spriteRenderer.enabled = false;
            sr.enabled = false;
            // The parameter shadows the field, so this.col is needed to reach this object's own
            // collider.
            this.col.enabled = false;
        }

    }

    private void GiveBuff(PowerUps p, PlayerStats ps)
    {
        switch (p)
        {
            case (PowerUps.DeathImmunity):
                StartCoroutine(B_DeathImmunity(ps));
                break;
            case (PowerUps.MetallicShield):
                StartCoroutine(B_MetallicShield(ps));
                break;
            case (PowerUps.EnergyShield):
                StartCoroutine(B_EnergyShield(ps));
                break;
            case (PowerUps.HealthOrb):
                B_HealthOrb(ps);
                break;
            case (PowerUps.EnergyOrb):
                B_EnergyOrb(ps);
                break;
        }
    }

    IEnumerator B_DeathImmunity(PlayerStats ps)
    {
        if (!notEnoughEnergy) // Executes when player has enough energy.
        {
            // ConsumeEnergy reports through hasEnergy whether the cost could be paid; without
            // enough energy the buff is skipped and the pickup is destroyed at once.
            ps.ConsumeEnergy(energyConsume, out hasEnergy);

            if (hasEnergy) // PlayerStats sets hasEnergy to true when the player has enough energy, false if not.
            {
                ps.stats.physicalImmune = true;
                ps.stats.magicImmune = true;

                Instantiate(prefab, ps.transform);

                if (callUI)
                {
                    // The key string must match the one passed to PowerUpUIDestroy below, or the
                    // UI entry is not removed.
                    inGameUI.PowerUpUI("DeathImmunity", spriteRenderer.sprite, duration);
                }
                yield return new WaitForSeconds(duration);
                // Both flags are cleared after the wait even if a Shield already cleared them on
                // its last charge.
                ps.stats.physicalImmune = false;
                ps.stats.magicImmune = false;

                if (callUI)
                {
                    inGameUI.PowerUpUIDestroy("DeathImmunity");
                }
            }
        }
        Destroy(this.gameObject);
    }

    IEnumerator B_MetallicShield(PlayerStats ps)
    {
        if (!notEnoughEnergy) // Executes when player has enough energy.
        {
            ps.ConsumeEnergy(energyConsume, out hasEnergy);
   
            if (hasEnergy)
            {  
                ps.stats.physicalImmune = true;

                Instantiate(prefab, ps.transform);

                if (callUI)
                {
                    inGameUI.PowerUpUI("MetallicShield", spriteRenderer.sprite, duration);
                }

                yield return new WaitForSeconds(duration);
                ps.stats.physicalImmune = false;

                if (callUI)
                {
                    inGameUI.PowerUpUIDestroy("MetallicShield");
                }
            }
        }
        Destroy(this.gameObject);
    }

    IEnumerator B_EnergyShield(PlayerStats ps)
    {
        if (!notEnoughEnergy) // Executes when player has enough energy.
        {
            ps.ConsumeEnergy(energyConsume, out hasEnergy);

            if (hasEnergy)
            {
                ps.stats.magicImmune = true;

                Instantiate(prefab, ps.transform);

                if (callUI)
                {
                    inGameUI.PowerUpUI("EnergyShield", spriteRenderer.sprite, duration);
                }

                yield return new WaitForSeconds(duration);
                ps.stats.magicImmune = false;

                if (callUI)
                {
                    inGameUI.PowerUpUIDestroy("EnergyShield");
                }
            }
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Orbs have no timed effect, so the pickup is destroyed in the same call.
    /// </summary>
    void B_HealthOrb(PlayerStats ps)
    {
        ps.Health += 99999f;
        Debug.Log("Player Acquired HealthOrb!");
        Destroy(gameObject);
    }

    void B_EnergyOrb(PlayerStats ps)
    {
        ps.Energy += 99999f;
        Debug.Log("Player Acquired EnergyOrb!");
        Destroy(gameObject);
    }
}
