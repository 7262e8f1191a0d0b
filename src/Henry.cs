/*
 * Counts trash collected and frees this NPC once the count reaches totalTrashCount.
 */
using UnityEngine;

public class Henry : NPCBase {
    [Header("Trash Collection Settings")]
    public int totalTrashCount = 10;
    private int currentTrashCollected = 0;

    public void OnTrashCollected() {
        currentTrashCollected++;

        // The Free check stops calls past the target from removing the task again.
        if (currentTrashCollected >= totalTrashCount && curState != NPCState.Free) {
            SetState(NPCState.Free);
            DialogueManager.Instance.SetDialogue(objectName, freeText, this);
            MiniTask_Manager.Instance.RemoveTask(GameManager.Instance.GetTask("Henry"));
        }
    }
}
