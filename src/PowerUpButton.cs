/*
 * Holds one stored power-up on an on-screen button. GetData fills the slot with a name and sprite
 * and marks it occupied, and Used restores the default sprite and frees it. Update copies the
 * current sprite to the Image and polls the CnControls "PowerUpButton" each frame, which Pressed
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class PowerUpButton : MonoBehaviour
{
    public bool notUsed; // Fixes the empty PowerUp button spawning effect.
    public Sprite defaultSprite;
    
    [HideInInspector]
    public bool powerUp;
    public bool hasSpace = true; // Checks if PowerUp button is empty.

    private Image img;
    private Sprite sprite;
    private string name;

    void Start()
    {
        img = GetComponent<Image>();
        sprite = defaultSprite;
    }


    void Update()
    {
        img.sprite = sprite;
        // Holds true only for the frame the button went down, so Pressed must be read in that same
        // frame.
        powerUp = CnInputManager.GetButtonDown("PowerUpButton");
    }

    public void GetData(string name, Sprite sprite)
    {
        this.name = name;
        this.sprite = sprite;

        hasSpace = false;
        notUsed = false;
    }

    public void Used()
    {
        sprite = defaultSprite;
        hasSpace = true;
    }

    public bool Pressed()
    {
        return powerUp;
    }

    public bool NotUsed()
    {
        return notUsed;
    }
}
