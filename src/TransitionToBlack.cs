/*
 * Fades a full-screen image between clear and black over Duration. Start builds an overlay canvas
 * with sorting order 999, moves this object under it, and starts the fade. A start transition
 * fades out and then destroys the canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransitionToBlack : MonoBehaviour {
    public bool isStartTransition;

    [field: SerializeField]
    public float Duration { get; private set; }

    void Start() {
        GameObject canvasObject = new GameObject("TransitionCanvas");
        canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<CanvasScaler>();
        canvasObject.AddComponent<GraphicRaycaster>();

        Canvas canvas = canvasObject.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = 999;

        // Passing false keeps the local layout instead of preserving the world position.
        transform.SetParent(canvasObject.transform, false);

        StartCoroutine(FadeToBlack());
    }

    IEnumerator FadeToBlack() {
        Image image = GetComponent<Image>();
        image.enabled = true;
        float elapsed = 0;

        // With a Duration of zero the loop is skipped and the image turns opaque at once.
        while (elapsed < Duration) {
            elapsed += Time.deltaTime;
            float alpha = Mathf.Clamp01(elapsed / Duration);

            // A start transition runs alpha from 1 down to 0, revealing the scene.
            alpha = isStartTransition ? 1 - alpha : alpha;
            image.color = new Color(0, 0, 0, alpha);

            yield return null;
        }

        image.color = new Color(0, 0, 0, 1);

        if (isStartTransition) {
            // Destroying the parent canvas destroys this object with it.
            Destroy(transform.parent.gameObject);
        }
    }
}
