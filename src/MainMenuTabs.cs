/*
 * Shows or hides the credits panel; the panel starts hidden and each Credits call flips it.
 */
using UnityEngine;

public class MainMenuTabs : MonoBehaviour
{
    public GameObject creditsPanel;

    bool toggle;

    void Awake()
    {
        creditsPanel.SetActive(toggle);
    }

    public void Credits()
    {
        toggle = !toggle;
        creditsPanel.SetActive(toggle);
    }
}
