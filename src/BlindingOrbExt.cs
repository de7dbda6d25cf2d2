/*
 * On touching the player, attaches a particle effect to the player, hides its own sprite at once
 * and removes itself half a second later.
 */
using UnityEngine;

public class BlindingOrbExt : MonoBehaviour
{
    public GameObject particleEmit;

    public SpriteRenderer sp;

    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            Instantiate(particleEmit, col.gameObject.transform);
            sp.enabled = false;
            Destroy(gameObject, 0.5f);
        }
    }
}
