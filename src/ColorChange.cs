/*
 * Cycles a UI Image's color back and forth along a gradient.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour
{
    public Gradient gradient;

    Image rend;

    float t;

    void Start()
    {
        rend = GetComponent<Image>();
    }

    void Update()
    {
        // Unscaled time keeps the colors cycling while the game is paused; t rises by 0.1 per
        // second, so one sweep takes 10 s.
        t += Time.unscaledDeltaTime / 10f;
        ColorRotation();
    }

    void ColorRotation()
    {
        rend.color = gradient.Evaluate(Mathf.PingPong(t, 1f));
    }
}
