/*
 * Wakes a dormant object once the player passes a horizontal trigger line. Start picks one of
 * three modes and switches off the matching behaviour: it disables GroundMovement, makes the
 * Rigidbody2D kinematic, or disables the Animator. Each Update recomputes the line from the
 * object's own x plus detectionOffsetX. While the player is to the right of that line, Update
 * switches the same behaviour back on.
 */
using UnityEngine;

public enum ActivationControl { GroundMovementActive, KinematicToDynamic, Shockwave }

public class Activator : MonoBehaviour
{
    public ActivationControl activationControl;

    GroundMovement groundMovement;
    Transform player;
    Transform destroyPoint;

    /// <summary>
    /// Offset of the trigger line; for example, an object at x = 10 with an offset of -5 activates
    /// once the player's x exceeds 5.
    /// </summary>
    public float detectionOffsetX;
    float activation;

    Rigidbody2D rb;
    Animator anim;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player").transform;
        // Only the component for the selected mode is fetched, so that component must exist on the
        // object for the later enable call to work.
        switch (activationControl)
        {
            case ActivationControl.GroundMovementActive:
                ActivatorInitialize();
                break;
            case ActivationControl.KinematicToDynamic:
                KinematicToDynamicInitialize();
                break;
            case ActivationControl.Shockwave:
                ShockwaveInitialize();
                break;
        }
    }

    void Update()
    {
        activation = transform.position.x + detectionOffsetX;

        // Activation runs again every frame after the line is passed, which only sets the same
        // state again.
        if (player.position.x > activation)
        {
            switch (activationControl)
            {
                case ActivationControl.GroundMovementActive:
                    M_Activator();
                    break;
                case ActivationControl.KinematicToDynamic:
                    KinematicToDynamic();
                    break;
                case ActivationControl.Shockwave:
                    Shockwave();
                    break;
            }
        }
    }
   
    void ActivatorInitialize()
    {
        groundMovement = GetComponent<GroundMovement>();
        groundMovement.enabled = false;
    }

    void M_Activator()
    {
        groundMovement.enabled = true;
    }

    void KinematicToDynamicInitialize()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = true;
    }

    void KinematicToDynamic()
    {
        rb.isKinematic = false;
    }

    void ShockwaveInitialize()
    {
        anim = GetComponent<Animator>();
        anim.enabled = false;
    }

    void Shockwave()
    {
        anim.enabled = true;
    }
}
