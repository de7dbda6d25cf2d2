/*
 * Each physics step, moves a Rigidbody2D toward a point offset by targetPosition from where the
 * object started, on the enabled axes only. Start records that start point, so the offset is
 * measured from it rather than from the world origin.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GroundMovement : MonoBehaviour
{

    public float velocity;

    public bool enableXAxis;
    public bool enableYAxis;

    public Vector2 targetPosition;
    private float xTarget;
    private float yTarget;
    private float xStartPos;
    private float yStartPos;

    //components
    private Rigidbody2D rb;

    void Start()
    {
        xStartPos = transform.position.x;
        yStartPos = transform.position.y;
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (enableXAxis)
        {
            xTarget = targetPosition.x + xStartPos;
        }
        else
        {
            // A disabled axis targets its current coordinate, so it never moves. For example, with
            // start (5,2), targetPosition (3,9) and only X enabled, the target is x = 8 and y
            // stays wherever it is.
            xTarget = transform.position.x;
        }

        if (enableYAxis)
        {
            yTarget = targetPosition.y + yStartPos;
        }
        else
        {
            yTarget = transform.position.y;
        }

        rb.MovePosition(Vector2.MoveTowards(rb.position, new Vector2(xTarget,yTarget), velocity * Time.deltaTime));
    }
}
