using UnityEngine;

/// <summary>
/// Moves the body toward a point offset from where it started, on the enabled axes only, at a fixed
/// speed.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class GroundMovement : MonoBehaviour
{

    public float velocity;

    public bool enableXAxis;
    public bool enableYAxis;

    public Vector2 targetPosition;
    private float xAxis;
    private float yAxis;
    private float xLastpos;
    private float yLastpos;

    //components
    private Rigidbody2D rb;

    void Start()
    {
        xLastpos = transform.position.x;
        yLastpos = transform.position.y;
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (enableXAxis)
        {
            // Target is relative to the start position, so targetPosition is an offset, not a
            // world point.
            xAxis = targetPosition.x + xLastpos;
        }
        else
        {
            xAxis = transform.position.x;
        }

        if (enableYAxis)
        {
            yAxis = targetPosition.y + yLastpos;
        }
        else
        {
            yAxis = transform.position.y;
        }

        // MoveTowards never overshoots, so the body stops exactly on the target and stays there.
        rb.MovePosition(Vector2.MoveTowards(rb.position, new Vector2(xAxis,yAxis), velocity * Time.deltaTime));
    }
}
