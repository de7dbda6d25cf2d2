/*
 * Snaps to the player's position each frame; unless allowYAxis is set, only x is copied and its
 * own y and z stay.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform player;

    public bool allowYAxis;

    void Update()
    {
        if (allowYAxis)
        {
            transform.position = player.position;
        }
        else
        {
            transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
        }
    }
}
