/*
 * Drives one power-up entry in the HUD. CollectData sets its name, sprite and duration, Count sets
 * the stack counter, and each frame the timer image drains as duration counts down.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpHUD : MonoBehaviour
{
    [SerializeField]
    private Image timer;
    [SerializeField]
    private Text counter;
    private Image img;

    public string name;
    public Sprite sprite;
    public float duration;
    public int count;
    
    private float fullDuration;

    void Start()
    {
        img = GetComponent<Image>();
        // The full length is captured here, so CollectData must run before Start for the fill to
        // scale: with duration 10, after 2.5 s the fill is 7.5 / 10 = 0.75.
        fullDuration = duration;
        counter.enabled = true;
    }

    void Update()
    {
        img.sprite = sprite;
        counter.text = count.ToString();

        // Depletion animation;
        duration -= Time.deltaTime;

        timer.fillAmount = duration / fullDuration;
    }

    #region methods
    public void CollectData(string name, Sprite sprite, float duration) // Method to collect PowerUp data set by InGameUI.cs
    {
        this.name = name;
        this.sprite = sprite;
        this.duration = duration;
    }

    public void Count(int count) // Method to count how many times player picks the same PowerUp
    {
        this.count = count;
        if (this.count == 0)
        {
            counter.enabled = false;
        }
    }

    public void DestroyThis(float delay = 0f)
    {
        // Removes the grandparent object, so this component must sit two levels below the entry's
        // root.
        Destroy(transform.parent.parent.gameObject, delay);
    }
    #endregion
}
