/*
 * Spins the body at rotationSpeed degrees per second; for example, 90 with a 0.02 s physics step
 * turns it 1.8 degrees per step.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ObjectToRotate : MonoBehaviour
{
    public float rotationSpeed;
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }
}
