/*
 * Starts an asynchronous scene load when Play is called and shows the loading object while it
 * runs. Each frame, a bar's fill and gradient colour track the load progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public int playIndex;
    public Image loadingBar;
    public Gradient gradient;
    public GameObject loading;

    private void Start()
    {
        loading.SetActive(false);
    }

    public void Play()
    {
        StartCoroutine(LoadAsync(playIndex));
    }

    IEnumerator LoadAsync(int index)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(index);
        loading.SetActive(true);
        while (!operation.isDone)
        {
            // Unity reports load progress up to 0.9 until the scene is activated, so dividing by
            // 0.9 maps the bar to a full 0..1; for example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            loadingBar.fillAmount = progress;
            loadingBar.color = gradient.Evaluate(progress);
            yield return null;
        }
        
    }
}
