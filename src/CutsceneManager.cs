/*
 * Pans a camera left along X in two stages with a pause after each, driven by a phase value. Phase
 * 1 moves at phase1Speed to endPosX1, then a coroutine waits pause1Time and sets phase 2, which
 * moves at phase2Speed to endPosX2. While a pause runs, phase is 0 and Update does nothing.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class CutsceneManager : MonoBehaviour
{
    public Transform curCamera;
    /// <summary>
    /// 1 and 2 are the moving stages; 0 is idle, set during each pause and kept after the final
    /// one.
    /// </summary>
    private int phase;
    private float curX, curY;

    public Vector3 camStartPos;
    public float phase1Speed;
    public float phase2Speed;
    public float pause1Time;
    public float pause2Time;
    public float endPosX1;
    public float endPosX2;

    void Start()
    {
        phase = 1;
        curCamera.position = camStartPos;
        curX = camStartPos.x;
    }

    void Update()
    {
        if (phase == 1)
        {
            curX -= 1 * Time.deltaTime * phase1Speed;
            curCamera.position = new Vector3(curX, camStartPos.y, camStartPos.z);

            // An overshoot is clamped back to the end position, and phase 0 is set in the same
            // frame so the coroutine starts only once.
            if (curX < endPosX1)
            {
                curX = endPosX1;
                curCamera.position = new Vector3(curX, camStartPos.y, camStartPos.z);
                StartCoroutine("speakPause");
                phase = 0;
                return;
            }
        }
        else if (phase == 2)
        {
            curX -= 1 * Time.deltaTime * phase2Speed;
            curCamera.position = new Vector3(curX, camStartPos.y, camStartPos.z);

            if (curX < endPosX2)
            {
                curX = endPosX2;
                curCamera.position = new Vector3(curX, camStartPos.y, camStartPos.z);
                StartCoroutine("finalPause");
                phase = 0;
            }
        }
    }

    private IEnumerator speakPause()
    {
        Debug.Log("WE QUIT!");
        yield return new WaitForSeconds(pause1Time);
        phase = 2;
        Debug.Log("End of phase1");
    }

    private IEnumerator finalPause()
    {
        Debug.Log("Oh, rats!");
        yield return new WaitForSeconds(pause2Time);
        Debug.Log("End of game!");
    }
}
