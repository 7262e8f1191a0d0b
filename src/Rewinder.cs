using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Rewinder : MonoBehaviour
{
    [SerializeField]
    private TransitionToBlack transitionToBlack;
    [SerializeField]
    private Camera targetCamera;
    [SerializeField]
    private RawImage rewindDisplay;
    [SerializeField]
    private Image blinkingIcon;
    [SerializeField]
    private int captureFrameInterval = 180;
    List<RenderTexture> capturedFrames = new List<RenderTexture>();
    private int rewindTextureWidth = 960;
    private int rewindTextureHeight = 540;

    bool rewinding = false;

    int countdown = 0;

    public void Rewind()
    {
        if (rewinding == true)
        {
            return;
        }

        StartCoroutine(RewindRoutine());
    }

    // This method is needed to clear out any remaining memory used for the rewind display when leaving the scene (RenderTexture objects are not automatically released when switching scenes)
    private void OnDestroy()
    {
        foreach (RenderTexture capturedFrame in capturedFrames)
        {
            capturedFrame.Release();
            Destroy(capturedFrame);
        }
    }

    private void CaptureFrame()
    {
        RenderTexture renderTexture = new RenderTexture(rewindTextureWidth, rewindTextureHeight, 24, RenderTextureFormat.ARGB32);
        renderTexture.name = "Capture" + capturedFrames.Count.ToString();
        renderTexture.Create();
        capturedFrames.Add(renderTexture);

        // Render the target camera and save the result in the newly created render texture
        targetCamera.targetTexture = renderTexture;
        targetCamera.Render();
        targetCamera.targetTexture = null;
    }

    void Update()
    {
        if (rewinding)
        {
            return;
        }

        // Record periodic frames to use as footage during rewind
        countdown++;
        if (countdown >= captureFrameInterval)
        {
            countdown = 0;
            CaptureFrame();
        }
    }

    private IEnumerator RewindRoutine()
    {
        rewinding = true;
        Time.timeScale = 0;
        blinkingIcon.gameObject.SetActive(true);
        rewindDisplay.enabled = true;

        // Rewind by playing back the captured frames, starting with the last one recorded
        for (int i = capturedFrames.Count - 1; i >= 0; i--)
        {
            rewindDisplay.texture = capturedFrames[i];

            // Yield between the updates of the display to show about 30 frames per second
            yield return new WaitForSecondsRealtime(0.033333333f); 
        }

        Time.timeScale = 1;
        blinkingIcon.gameObject.SetActive(false);

        Instantiate(transitionToBlack);

        // Yield until transition effect to black completes
        yield return new WaitForSecondsRealtime(transitionToBlack.Duration);

        // Load current scene by active index
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
