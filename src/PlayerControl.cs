/*
 * Moves the runner on a Rigidbody2D using flags from InputControl and tuning values from
 * PlayerStats. FixedUpdate runs forward speed, the kinematic override, jumps, drop-down and the
 * energy dash in that order, so later steps overwrite velocity set by earlier ones. Update feeds
 * the animator, toggles the dash and dust effects, stops forward speed on contact with NonDeadly
 * side objects, and tracks whether speed is falling. speed is public, and InGameUI reads it for
 * the speed readout.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    //Transform
    [Header("Ground Settings")]
    public Transform groundPoint;
    public float groundRadius;
    public LayerMask groundLayer;

    [Header("Collision Detection Settings")]
    public Transform sidePointA;
    public Transform sidePointB;
    public LayerMask sideLayer;    


    [Header("Misc")]
    public GameObject dashFX1;
    public GameObject dustParticle;
    public GameObject hit;

    [SerializeField] private int dJumps = 1;
    [SerializeField] Image speedUpImg;

    //Components
    InputControl input;
    PlayerStats stats;
    Rigidbody2D rb;
    Animator anim;
    BoxCollider2D col;


    //Variables
    [HideInInspector] public float speed;
    float jumpTimeCounter;
    private bool isJumping;
    int initJump;
    float lastSpeed;
    private bool slowdown;
    private bool deactivate = true;

    private void Awake()
    {
        // Stores the inspector jump count so that Jump can refill dJumps to it whenever the player
        // is grounded.
        initJump = dJumps;
    }

    // Start is called before the first frame update
    void Start()
    {
        dashFX1.SetActive(false);
        dustParticle.SetActive(false);
        //Components
        input = GetComponent<InputControl>();
        stats = GetComponent<PlayerStats>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        col = GetComponent<BoxCollider2D>();

        speed = stats.velocity;
    }

    // Update is called once per frame
    void Update()
    {
        AnimationData();
        Activation();
        SideHit();
        Slowdown();
    }

    private void FixedUpdate()
    {
        Move();
        MoveKinematic();
        Jump();
        DropDown();
        SpeedUp();
    }

    void AnimationData()
    {
        anim.SetFloat("YVelocity", rb.velocity.y);
        anim.SetFloat("Speed", Mathf.Abs(speed));
        anim.SetInteger("DoubleJump", dJumps);
        anim.SetBool("Ground", IsGround());
        // A fresh random value in 0..1000 each frame, for the animator to use in its idle
        // transitions.
        anim.SetFloat("Idle", Random.Range(0f, 1000f));

        anim.SetBool("Slowdown", slowdown);

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Drift"))
            dustParticle.SetActive(true);
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Drift"))
            dustParticle.SetActive(false);
    }

    void Activation()
    {
        if (rb.velocity.x > 7)
        {
            dashFX1.SetActive(true);
        }
        else
        {
            dashFX1.SetActive(false);
        }
    }

    void Slowdown()
    {
        // slowdown latches true while |speed| keeps falling and false once it rises. When speed is
        // unchanged, both the flag and lastSpeed stay as they are.
        if (Mathf.Abs(speed) < lastSpeed)
        {
            slowdown = true;
            lastSpeed = Mathf.Abs(speed);
        }

        if (Mathf.Abs(speed) > lastSpeed)
        {
            slowdown = false;
            lastSpeed = Mathf.Abs(speed);
        }


    }

    void Move()
    {
        if (input.slowdown)
        {
            // Speed approaches 0 while held, or stats.velocity otherwise, by acceleration per
            // second. For example, with acceleration 10 and a 0.02 s step, it changes by 0.2.
            speed = Mathf.MoveTowards(speed, 0, stats.acceleration * Time.deltaTime);

        }
        if (!input.slowdown)
        {
            speed = Mathf.MoveTowards(speed, stats.velocity, stats.acceleration * Time.deltaTime);

        }


        rb.velocity = new Vector2(speed, rb.velocity.y);
    }

    void MoveKinematic()
    {
        if (rb.isKinematic == true)
        {
            deactivate = false;
            // While the body is kinematic, it is pushed 250 units per second directly and speed is
            // pinned to 250. deactivate records that this phase ran.
            rb.MovePosition(rb.position + new Vector2(250f, 0f) * Time.deltaTime);
            speed = 250f;
        }
        if (rb.isKinematic == false && deactivate == false)
        {
            // On the first non-kinematic step after that phase, speed drops once to just below
            // cruising, and Move then eases it back up.
            speed = stats.velocity - 2;
            deactivate = true;
        }
    }

    void Jump()
    {
        if (IsGround())
        {
            // Ground contact refills the jump count. jumpDown then starts a jump only while jumps
            // remain, and holding jump keeps vertical velocity at jumpForce for up to jumpTime
            // seconds.
            dJumps = initJump;
        }
        if (input.jumpDown && dJumps != 0)
        {
            isJumping = true;
            jumpTimeCounter = stats.jumpTime;
            rb.velocity = new Vector2(rb.velocity.x, stats.jumpForce);
            dJumps -= 1;
        }

        if (input.jumpHold && isJumping == true)
        {
            if (jumpTimeCounter > 0)
            {
                rb.velocity = new Vector2(rb.velocity.x, stats.jumpForce);
                jumpTimeCounter -= Time.deltaTime;
            }
            else
            {
                isJumping = false;
            }
        }

        if (input.jumpUp)
        {
            isJumping = false;
        }
    }

    void DropDown()
    {
        if (input.dropDown && !IsGround())
        {
            // Only works in the air, and replaces any upward velocity with a fixed downward speed.
            rb.velocity = new Vector2(rb.velocity.x, -stats.dropPower);

        }
    }

    //SpeedUp with Energy
    float dashTimer;
    float cooldown = 1f;
    void SpeedUp()
    {
        // Below 25 energy the dash is refused and logged; from 25 on it dashes.
        if (input.speedUp && stats.Energy < 25)
        {
            Debug.Log("No Enough Energy");
        }

        // Without a cooldown image, a dash needs 25 energy. For 0.25 s it sets x velocity to speed
        // + 20, and the early return skips the cooldown code during the dash.
        if (speedUpImg == null)
        {
            if (input.speedUp && stats.Energy >= 25)
            {
                Debug.Log("Pressed SpeedUp");
                anim.SetBool("Dash", true);
                stats.ConsumeEnergy(25);
                dashTimer = 0.25f;
            }
            if (dashTimer > 0)
            {
                dashTimer -= Time.deltaTime;
                // Runs after Move in FixedUpdate, so this dash velocity replaces the plain speed
                // for the step.
                rb.velocity = new Vector2(speed + 20, rb.velocity.y);
                return;
            }
            else if (dashTimer < 0 && anim.GetBool("Dash") == true)
            {

                anim.SetBool("Dash", false);
            }

            if (cooldown > 0)
            {
                cooldown -= Time.deltaTime;
            }
            if (cooldown < 0)
            {
                cooldown = 1;
            }
        }
        else
        {
            // With the image, an enabled speedUpImg locks out new dashes. The lock lifts once
            // cooldown, counting down from 1 alongside the dash, drops below zero, about a second
            // after the press.
            if (speedUpImg.enabled == false && input.speedUp && stats.Energy >= 25)
            {
                Debug.Log("Pressed SpeedUp");
                anim.SetBool("Dash", true);
                stats.ConsumeEnergy(25);
                speedUpImg.enabled = true;
                dashTimer = 0.25f;
            }
            if (dashTimer > 0)
            {
                dashTimer -= Time.deltaTime;
                rb.velocity = new Vector2(speed + 20, rb.velocity.y);
            }
            if (dashTimer < 0 && anim.GetBool("Dash") == true)
            {
                anim.SetBool("Dash", false);
                speedUpImg.fillAmount = 1;
            }

            if (cooldown > 0 && speedUpImg.enabled == true)
            {
                cooldown -= Time.deltaTime;
                // The fill shows the cooldown remaining, from 1 down toward 0.
                speedUpImg.fillAmount = cooldown;
            }
            if (cooldown < 0 && speedUpImg.enabled == true)
            {
                speedUpImg.enabled = false;
                cooldown = 1;
            }
        }
    }

    bool IsGround()
    {
        // The returned Collider2D converts to true when any collider on groundLayer overlaps the
        // circle.
        return Physics2D.OverlapCircle(groundPoint.position, groundRadius, groundLayer);
    }

    void SideHit()
    {
        RaycastHit2D sideHit = Physics2D.Linecast(sidePointA.position, sidePointB.position, sideLayer);
        if (sideHit.collider == true)
        {
            if (sideHit.transform.tag == "NonDeadly")
            {
                // Zeroes forward speed; Move then rebuilds it from 0 at the acceleration rate.
                speed = 0;
            }
        }
    }

    //Hurt Player
    public void HurtPlayer()
    {
        anim.SetTrigger("Hurt");
        Instantiate(hit, transform);
    }
}
