/*
 * Drives a 2D side-scrolling character: number keys set a fixed horizontal speed, and Space
 * requests a jump. Update reads input, passes speed, vertical velocity and ground state to the
 * Animator, and turns two effect objects on or off by speed. FixedUpdate applies the horizontal
 * velocity and handles jumps, using the jumpPressed flag that Update sets. Jumps are limited by
 * dJumps, which is refilled from the value captured in Awake while the ground area overlaps
 * ground.
 */
using UnityEngine;

public class AnimationInput : MonoBehaviour
{
    public GameObject dashFX1;
    public GameObject dashFX2;

    public Transform groundPointA;
    public Transform groundPointB;
    public LayerMask groundLayer;

    public float speed = 5.0f;
    public float jumpForce = 7.0f;
    public float jumpTime;
    private float jumpTimeCounter;

    private bool isJumping;
    private bool jumpPressed;
    private int initJump;
    public int dJumps = 1;

    private Animator anim;
    private Rigidbody2D rb;

    void Awake() {
        // Stores the inspector value before any jump spends it, so touching ground can restore the
        // full count.
        initJump = dJumps;
    }

    // Start is called before the first frame update
    void Start() {
        dashFX1.SetActive(false);
        dashFX2.SetActive(false);

        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update(){
        Controls();
        Animation();
        Activation();

    }

    void Activation() {
        // With the keys below, E (speed 10) shows only the first effect, R (240) shows both, and Q
        // or W (0 or 5) shows neither.
        if (speed >= 7 && speed < 30) {
            dashFX1.SetActive(true);
            dashFX2.SetActive(false);
        }
        else if (speed >= 30) {
            dashFX1.SetActive(true);
            dashFX2.SetActive(true);
        }
        else {
            dashFX1.SetActive(false);
            dashFX2.SetActive(false);
        }
    }

    void FixedUpdate() {

        Movement();
        Jump();
    
    }

    void Animation() {

        anim.SetFloat("Speed", speed);
        anim.SetFloat("YVelocity",rb.velocity.y);
        anim.SetBool("Ground", IsGround());
    
    }

    void Controls() {

        if (Input.GetKeyDown(KeyCode.Q)) {
            speed = 0;
        }
        if (Input.GetKeyDown(KeyCode.W)) {
            speed = 5;
        }
        if (Input.GetKeyDown(KeyCode.E)) {
            speed = 10;
        }
        if (Input.GetKeyDown(KeyCode.R)) {
            speed = 240;
        } 
        if (Input.GetKeyDown(KeyCode.T)) {
            anim.SetTrigger("Idle2");
        }
        // Kept for the next physics step, which may not come in the frame of the press.
        if (Input.GetKeyDown(KeyCode.Space)) {
            jumpPressed = true;
        }
    }

    void Movement() {
        rb.velocity = new Vector2(speed, rb.velocity.y);
    }

    void Jump(){

        // A press with no jumps left is dropped, because jumpPressed is cleared just below in
        // every case.
        if (jumpPressed && dJumps != 0 ){
            isJumping = true;
            jumpTimeCounter = jumpTime;
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            dJumps -= 1;
        }
        jumpPressed = false;
        anim.SetInteger("DoubleJump", dJumps);
        // Holding Space keeps vertical velocity at jumpForce for up to jumpTime seconds. Releasing
        // Space ends this until the next jump starts.
        if (Input.GetKey (KeyCode.Space) && isJumping){
            if (jumpTimeCounter > 0){
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                jumpTimeCounter -= Time.deltaTime;
            }else
            {
                isJumping = false;
            }
        }

        if (!Input.GetKey(KeyCode.Space))
        {
            isJumping = false;
        }
        
        // Runs every physics step, so the count is refilled whenever the ground area overlaps
        // ground.
        if(IsGround()){
            dJumps = initJump;
        }
    }

    bool IsGround(){

        // Any collider on groundLayer inside the rectangle between the two points counts, except
        // this object's own.
        Collider2D[] collisions = Physics2D.OverlapAreaAll(groundPointA.position, groundPointB.position, groundLayer);

        foreach(Collider2D collider in collisions){
            if(collider.gameObject != gameObject) {
                return true;
            }
        }
        return false;
    }
}
