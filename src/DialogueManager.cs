/*
 * Shows an NPC's line in a panel with a portrait picked from that NPC's task state, then hides it
 * after five real-time seconds; one instance is reached through Instance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public GameObject dialoguePanel;
    public Image profilePicture;
    public TextMeshProUGUI NPC_name;
    public TextMeshProUGUI dialogueText;

    public Interactables currentSpeaker;

    public static DialogueManager Instance { get; private set; }

    private void Awake()
    {
        // Verify singleton
        if (Instance != null && Instance != this)
        {
            // A duplicate removes its whole GameObject, so Instance keeps pointing at the first
            // one.
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    public void SetDialogue(string npcName, string text, Interactables speaker = null)
    {
        dialoguePanel.SetActive(true);
        NPC_name.text = npcName;
        // The task is looked up by the displayed name, so npcName must be a name GameManager
        // knows.
        MiniTask_SO miniTask = GameManager.Instance.GetTask(npcName);
        profilePicture.sprite = miniTask.isTaskFinished ? miniTask.happySprite : miniTask.sadSprite;
        dialogueText.text = text;
        currentSpeaker = speaker;

        // Restarts the timer so an older timer cannot hide this newer line early.
        StopAllCoroutines();
        StartCoroutine(HideInFiveSeconds());
    }

    System.Collections.IEnumerator HideInFiveSeconds()
    {
        yield return new WaitForSecondsRealtime(5.0f);
        DisablePanel();
    }

    public void DisablePanel()
    {
        dialoguePanel.SetActive(false);
        currentSpeaker = null;
    }
}
