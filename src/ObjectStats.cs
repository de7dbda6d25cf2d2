/*
 * While an object tagged Player keeps touching this hazard, every physics step applies damage and
 * a push to it. The amount comes from the field of stats that matches damageType and goes to the
 * matching PlayerStats method. Solid contacts push the player up and left, and trigger overlaps
 * push it up and right.
 */
using UnityEngine;

/// <summary>
/// Which of the player's defences a hazard's damage goes through.
/// </summary>
public enum DamageType { Physical, Magical }

public class ObjectStats : MonoBehaviour 
{
    /// <summary>
    /// Selects both the PlayerStats method called and which stats field supplies the amount.
    /// </summary>
    public DamageType damageType;

    public Stats stats;

    Vector2 direction;
    void Start()
    {
        direction = new Vector2(-1,1);
    }
    /// <summary>
    /// Fires on each physics step while contact lasts, so the damage repeats instead of landing
    /// once.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col) {
        PlayerStats _playerStats = col.gameObject.GetComponent<PlayerStats>();
        Rigidbody2D _rb = col.gameObject.GetComponent<Rigidbody2D>();
        if(col.gameObject.tag =="Player")
        {
            switch(damageType)
            {
            case DamageType.Physical:
                _playerStats.TakePhysicalDamage(stats.physicalDamage);
            // AddForce uses the default Force mode, so the (-200,200) push builds up over every
            // step of contact.
            _rb.AddForce(new Vector2(-200,200));
                break;
            case DamageType.Magical:
            _playerStats.TakeMagicalDamage(stats.magicalDamage);
            _rb.AddForce(new Vector2(-200,200));
                break;
            }
        }
    }

    /// <summary>
    /// Works the same as the collision handler, except that the push points right.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col) {
        PlayerStats _playerStats = col.gameObject.GetComponent<PlayerStats>();
        Rigidbody2D _rb = col.gameObject.GetComponent<Rigidbody2D>();
        if(col.gameObject.tag =="Player")
        {
            switch(damageType)
            {
            case DamageType.Physical:
                _playerStats.TakePhysicalDamage(stats.physicalDamage);
            _rb.AddForce(new Vector2(200,200));
                break;
            case DamageType.Magical:
            _playerStats.TakeMagicalDamage(stats.magicalDamage);
            _rb.AddForce(new Vector2(200,200));
                break;
            }
        }
    }
}
