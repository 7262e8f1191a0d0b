/*
 * On Start, loads build index 2 asynchronously and updates a slider and percentage text each frame
 * until loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Slider progressBar;
    public TextMeshProUGUI percentage;
    private void Start()
    {
        StartCoroutine(Load());
    }
    IEnumerator Load()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(2); 
        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before activation, so 0.45 becomes 0.5
            // and shows as 50%.
            float progress = operation.progress / 0.9f;
            progressBar.value = progress;
            percentage.text = string.Format("{0}%", (progress * 100));
            yield return null;
        }

    }
}
