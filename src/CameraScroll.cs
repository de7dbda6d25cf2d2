using UnityEngine;

public class CameraScroll : MonoBehaviour
{
    public float scrollSpeed;
    // Update is called once per frame
    void Update()
    {
        // Moves along the camera's own right axis at scrollSpeed units per second, whatever the
        // frame rate.
        transform.position += transform.right * Time.deltaTime * scrollSpeed;
    }
}
