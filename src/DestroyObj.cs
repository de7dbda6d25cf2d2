/*
 * Removes its object about duration seconds after its first frame.
 */
using UnityEngine;

public class DestroyObj : MonoBehaviour
{
    public float duration;

    void Update()
    {
        Destroy(gameObject, duration);
    }
}
