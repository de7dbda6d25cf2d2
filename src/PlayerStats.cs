/*
 * Holds the player's tuning numbers along with live health and energy. Both are clamped to 0..max
 * by their setters and refilled toward max every frame at a per-second rate. The damage methods
 * reduce health unless the matching immunity in stats is set, trigger PlayerControl's hurt
 * reaction, and pass the player to GameManager.KillPlayer once health is below 1. PlayerControl's
 * dash spends energy through ConsumeEnergy.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public Stats stats;

    public float maxHealth;
    public float maxEnergy;
    public float velocity;
    public float acceleration;
    public float jumpForce;
    public float jumpTime;
    public float dropPower;
    public float healthRegen;
    public float energyRegen;
    

    private float health;
    public float Health
    { 
        get
        {
            return health;
        }
        set
        {
            health = Mathf.Clamp(value, 0f, maxHealth);
        }
    }
    private float energy;
    public float Energy
    {
        get
        {
            return energy;
        }
        set
        {
            energy = Mathf.Clamp(value, 0f, maxEnergy);
        }
    }

    PlayerControl pc;

    void Start()
    {
        Health = maxHealth;
        Energy = maxEnergy;
        pc = GetComponent<PlayerControl>();
    }

    // Update is called once per frame
    void Update()
    {
        Health = Mathf.MoveTowards(Health,maxHealth,healthRegen * Time.deltaTime);
        Energy = Mathf.MoveTowards(Energy, maxEnergy, energyRegen * Time.deltaTime);
    }

    public void TakePhysicalDamage(float damage)
    {
        // Armor is subtracted flat and the result is floored at zero; for example, 30 damage with
        // armor 10 deals 20, and 5 damage deals 0.
        damage -= stats.armor;
        damage = Mathf.Clamp(damage, 0, float.MaxValue);

        if (stats.physicalImmune == false)
        {
            Health -= damage;
            pc.HurtPlayer();
            Debug.Log(gameObject.name + "takes " + damage + " Physical Damage");
        }

        // This check runs even when the player is immune. Any health below 1, such as 0.5, counts
        // as dead.
        if(Health < 1)
            Die();
    }

    public void TakeMagicalDamage(float damage)
    {
        // Resistance scales the damage; for example, 40 damage with magicResistance 0.25 deals 30.
        damage -= damage * stats.magicResistance;

        if (stats.magicImmune == false)
        {
            Health -= damage;
            pc.HurtPlayer();
            Debug.Log(gameObject.name + "takes " + damage + " Magical Damage");
        }

        if(Health < 1)
            Die();
    }

    public void ConsumeEnergy(float consume, out bool hasEnergy)
    {
        // When energy is short, nothing is spent and hasEnergy reports false.
        if (Energy < consume)
        {
            hasEnergy = false;
            return;
        }
        Energy -= consume;
        hasEnergy = true;
    }

    public void ConsumeEnergy(float consume)
    {
        // No check is made here; the Energy setter clamps the result at 0.
        Energy -= consume;
    }

    private void Die()
    {
        GameManager.KillPlayer(gameObject);
    }
}
