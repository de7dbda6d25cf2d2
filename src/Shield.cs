/*
 * A player-attached shield that absorbs three counted hits from objects tagged DeadlyObj. A hit
 * counts when shieldType matches the ObjectStats damage type, and DeathImmune counts any hit. On
 * the third counted hit it clears the matching immunity flags on the parent PlayerStats, removes
 * its UI entry, plays the Off animation and destroys itself one second later. Past duration it
 * only plays Off and destroys itself. Delay gives a cooldown of triggerDelay seconds between hits,
 * and each frame the charges left are sent to InGameUI when callUI is set.
 */
using UnityEngine;

/// <summary>
/// Picks which hits a Shield counts: physical, magical, or any deadly object.
/// </summary>
public enum ShieldType { Metallic, Energy, DeathImmune }

public class Shield : MonoBehaviour
{
    public ShieldType shieldType;
    public string name;
    public float duration;
    public Sprite[] sprites;
    public GameObject particle;
    public float triggerDelay;
    public bool callUI;

    private Animator anim;
    private SpriteRenderer sr;
    private float timer;
    /// <summary>
    /// Charges left; sprites is indexed by hits - 1, so it needs at least three entries.
    /// </summary>
    private int hits = 3;

    private PlayerStats ps;

    private float delay;

    private InGameUI inGameUI;

    void Start()
    {
        if (callUI)
        {
            inGameUI = GameObject.Find("InGameUI").GetComponent<InGameUI>();
        }

        sr = GetComponent<SpriteRenderer>();
        // Full-charge sprite, matching hits = 3.
        sr.sprite = sprites[2];

        ps = GetComponentInParent<PlayerStats>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer > duration)
        {
            anim.SetTrigger("Off");

            Destroy(gameObject, 1f);
        }

        Delay += Time.deltaTime;

        if (callUI)
        {
            inGameUI.PowerUpCharges(name, hits);
        }
    }

    public float Delay
    {
        get
        {
            return delay;
        }
        set
        {
            // Capping just above triggerDelay keeps the cooldown passed without the value growing:
            // with triggerDelay 0.5 it stops at 1.5.
            delay = Mathf.Clamp(value, 0, triggerDelay + 1);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        ObjectStats os = col.gameObject.GetComponent<ObjectStats>();

        // Once the cooldown has passed, any collider entering resets Delay at the end, not only
        // deadly ones.
        if (Delay > triggerDelay)
        {
            if (col.gameObject.tag == "DeadlyObj")
            {
                Debug.Log("Shield hit " + hits + " times");
                if (os.damageType == DamageType.Physical && shieldType == ShieldType.Metallic)
                {
                    hits--;
                }

                if (os.damageType == DamageType.Magical && shieldType == ShieldType.Energy)
                {
                    hits--;
                }

                if (shieldType == ShieldType.DeathImmune)
                {
                    hits--;
                }

                if (hits == 0)
                {
                    hits = 3;
                    switch (shieldType)
                    {
                        case (ShieldType.DeathImmune) :
                            DeathImmune();
                            break;
                        case (ShieldType.Metallic) :
                            Metallic();
                            break;
                        case (ShieldType.Energy) :
                            Energy();
                            break;
                    }

                    if (callUI)
                    {
                        inGameUI.PowerUpUIDestroy(name);
                    }

                    anim.SetTrigger("Off");

                    Destroy(gameObject, 1f);
                    return;
                }
                else
                {
                    Instantiate(particle, transform.position, transform.rotation);
                    // The sprite follows the charges left: 2 shows sprites[1], 1 shows sprites[0].
                    sr.sprite = sprites[hits - 1];
                }
                    
            }
            Delay = 0;
        }
    }

    void DeathImmune()
    {
        ps.stats.physicalImmune = false;
        ps.stats.magicImmune = false;
    }

    void Metallic()
    {
        ps.stats.physicalImmune = false;
    }

    void Energy()
    {
        ps.stats.magicImmune = false;
    }
}
