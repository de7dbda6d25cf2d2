/*
 * Follows the player along x only while the player is level with or ahead of it, so it moves
 * rightward with the player and never back. Its own y and z stay unchanged.
 */
using UnityEngine;

public class BoundingBox : MonoBehaviour
{
    Transform targetPos;

    void Start()
    {

        if (targetPos == null)
        {
            targetPos = GameObject.FindWithTag("Player").transform;
        }
        else
        {
            Debug.LogWarning("There's no Player Obj in here");
        }
    }

    void Update()
    {
        if (targetPos.position.x >= transform.position.x)
        {
            transform.position = new Vector3(targetPos.position.x, transform.position.y, transform.position.z);
        }
    }
}
