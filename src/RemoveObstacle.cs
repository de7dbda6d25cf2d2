/*
 * Destroys this object once it is left of the x of the object tagged RemoveObstacle; with no such
 * object it logs at Start and then does nothing.
 */
using UnityEngine;

public class RemoveObstacle : MonoBehaviour
{
    private Transform destroyPoint;

    void Start()
    {
        if (GameObject.FindWithTag("RemoveObstacle") == null)
        {
            Debug.Log("There is no RemoveObstacle Point in the Hierarchy");
            return;
        }

        destroyPoint = GameObject.FindWithTag("RemoveObstacle").transform;
    }

    void Update()
    {
        if (destroyPoint == null)
        {
            return;
        }

        if (transform.position.x < destroyPoint.position.x)
        {
            Destroy(gameObject);
        }
    }
}
