/*
 * Plays a timed cutscene. After a short pause, the camera moves toward a target in steps. Dialogue
 * lines then start on their own coroutine while the camera shakes, and three seconds after the
 * shake the Credits scene loads. The dialogue coroutine runs alongside the main flow and, after
 * the second line, swings the camera to a fixed pose. The scene load does not wait for the
 * dialogue to finish. All camera motion writes mainCamera's transform directly each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections.Generic;

public class CutsceneController : MonoBehaviour
{
    public Camera mainCamera;
    public Transform cameraTargetPosition;
    public float zoomDuration = 1.2f;
    public float shakeDuration = 2f;
    public float shakeMagnitude = 0.2f;

    private Vector3 cameraStartPos;
    private float cameraStartFOV;

    [System.Serializable]
    public struct DialogueLine
    {
        public string speaker;
        public string text;
    }

    public List<DialogueLine> dialogueSequence = new();
    public float dialogueInterval = 3f;

    void Start()
    {
        cameraStartPos = mainCamera.transform.position;
        cameraStartFOV = mainCamera.fieldOfView;

        StartCoroutine(CutsceneFlow());
    }

    IEnumerator CutsceneFlow()
    {
        // Wait for 0.5 seconds at the start
        yield return new WaitForSeconds(0.5f);

        // Stepwise zoom into character
        yield return StartCoroutine(CameraZoomTo(cameraTargetPosition, zoomDuration, 3)); // 3 steps

        // Dialogue Flow (start playing dialogues after the first zoom)
        StartCoroutine(PlayDialogues());

        // Camera Shake at Final Position
        yield return StartCoroutine(CameraShake(shakeDuration, shakeMagnitude));

        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Credits");
    }

    /// <summary>
    /// Splits the path into steps equal legs, each lasting duration / steps. With duration 1.2 and
    /// 3 steps, the camera stops at one third, two thirds and the end of the path, 0.4 seconds per
    /// leg.
    /// </summary>
    IEnumerator CameraZoomTo(Transform target, float duration, int steps = 3)
    {
        Vector3 startPos = mainCamera.transform.position;
        Vector3 endPos = target.position;
        Quaternion startRot = mainCamera.transform.rotation;

        for (int i = 1; i <= steps; i++)
        {
            Vector3 stepTarget = Vector3.Lerp(startPos, endPos, (float)i / steps);
            float t = 0;
            // Each leg starts from where the camera actually is, so the previous leg's snapped
            // position is the start of the next one.
            Vector3 segmentStart = mainCamera.transform.position;
            while (t < 1)
            {
                // t can pass 1 on the last frame. Vector3.Lerp clamps it, and the snap after the
                // loop removes any remainder.
                t += Time.deltaTime / (duration / steps);
                mainCamera.transform.position = Vector3.Lerp(segmentStart, stepTarget, t);
                // Keep rotation constant
                mainCamera.transform.rotation = startRot;
                yield return null;
            }
            // Snap to final
            mainCamera.transform.position = stepTarget;
            mainCamera.transform.rotation = startRot;
        }
    }

    IEnumerator CameraShake(float duration, float magnitude)
    {
        // The shake jitters around the position it starts from and restores that position
        // afterwards, so the camera does not drift.
        Vector3 originalPos = mainCamera.transform.position;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            // Offsets are along world X and Y only, each within plus or minus magnitude.
            float offsetX = Random.Range(-1f, 1f) * magnitude;
            float offsetY = Random.Range(-1f, 1f) * magnitude;

            mainCamera.transform.position = originalPos + new Vector3(offsetX, offsetY, 0f);
            elapsed += Time.deltaTime;
            yield return null;
        }

        mainCamera.transform.position = originalPos;
    }

    IEnumerator MoveAndRotateCameraToTarget(Vector3 targetPosition, Vector3 targetEulerAngles, float duration)
    {
        Vector3 startPos = mainCamera.transform.position;
        Quaternion startRot = mainCamera.transform.rotation;
        Quaternion endRot = Quaternion.Euler(targetEulerAngles);
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            mainCamera.transform.position = Vector3.Lerp(startPos, targetPosition, t);
            mainCamera.transform.rotation = Quaternion.Slerp(startRot, endRot, t);
            yield return null;
        }
        mainCamera.transform.position = targetPosition;
        mainCamera.transform.rotation = endRot;
    }

    IEnumerator PlayDialogues()
    {
        for (int i = 0; i < dialogueSequence.Count; i++)
        {
            DialogueLine line = dialogueSequence[i];

            // 1. Show dialogue line
            DialogueManager.Instance.SetDialogue(line.speaker, line.text, null);
            // This is a realtime wait, so each line stays up for dialogueInterval seconds even if
            // Time.timeScale is changed.
            yield return new WaitForSecondsRealtime(dialogueInterval);

            // 2. Hide the dialogue panel
            DialogueManager.Instance.DisablePanel();

            // 3. If this is the second dialogue (index 1), move and rotate the camera
            if (i == 1)
            {
                Vector3 scaryPos = new Vector3(-8.775f, 4.335f, 0f);
                Vector3 scaryRot = new Vector3(27.484f, 90f, 0f);
                // Waiting on this move delays the third line until the camera has reached the
                // pose, one second later.
                yield return StartCoroutine(MoveAndRotateCameraToTarget(scaryPos, scaryRot, 1f));
            }
        }
    }
}
