/*
 * Casts a vertical beam upward from originPoint and draws it with a LineRenderer, ending at
 * whatever it hits or at maxRange. While something is hit, a particle is spawned at the hit point
 * at most every half second, and the hit object is checked for the Player tag. A player who is hit
 * takes this object's physical and magical damage from ObjectStats, plays the hurt reaction and is
 * pushed up and to the left.
 */
using UnityEngine;

public class Beam : MonoBehaviour
{
    public GameObject particle;

    public Transform emitterRef, originPoint;
    public float maxRange;

    public LineRenderer line;

    ObjectStats ob;

    float nextEmit;

    Vector2 direction;

    void Start()
    {
        ob = GetComponent<ObjectStats>();
        direction = new Vector2(-1f, 1f);
    }

    void Update()
    {
        Vector2 maxPoint = new Vector2(originPoint.position.x, (originPoint.position.y + maxRange));
        RaycastHit2D hit = Physics2D.Raycast(originPoint.position, Vector2.up, maxRange);

        if (hit.collider != null)
        {
            line.SetPosition(0, originPoint.position);
            line.SetPosition(1, hit.point);

            // nextEmit limits spawns to one per 0.5 s of scaled time.
            if (Time.time > nextEmit)
            {
                nextEmit = Time.time + 0.5f;
                Instantiate(particle, hit.point, emitterRef.rotation);
            }

            // This runs every frame the ray hits, so a player standing in the beam takes damage
            // each frame.
            PlayerWasHit(hit);
        }
        else
        {
            line.SetPosition(0, originPoint.position);
            line.SetPosition(1, maxPoint);
        }
    }

    void PlayerWasHit(RaycastHit2D hit)
    {
        // The components are read before the tag check; for hits on anything other than the player
        // they are not used.
        PlayerStats stats = hit.collider.gameObject.GetComponent<PlayerStats>();
        Animator anim = hit.collider.gameObject.GetComponent<Animator>();
        PlayerControl pc = hit.collider.gameObject.GetComponent<PlayerControl>();
        Rigidbody2D rb = hit.collider.gameObject.GetComponent<Rigidbody2D>();

        if (hit.collider.gameObject.tag == "Player")
        {
            stats.TakePhysicalDamage(ob.stats.physicalDamage);
            stats.TakeMagicalDamage(ob.stats.magicalDamage);
            pc.HurtPlayer();
            anim.SetTrigger("Hurt");
            // The force is (-500, 500), pushing left and up.
            rb.AddForce(direction * 500f);

            Debug.Log("Player was hit and took " + ob.stats.magicalDamage + " magical damage");
        }
    }
}
