using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Splash screen: waits splashDuration seconds, then loads the scene at buildIndex.
/// </summary>
public class InitialLoad : MonoBehaviour
{
    public int buildIndex;
    public float splashDuration;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForSeconds(splashDuration);
        SceneManager.LoadScene(buildIndex);
    }
}
