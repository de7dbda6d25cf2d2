using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Empty menu script; it performs no logic.
/// </summary>
public class MainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
