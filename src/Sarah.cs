/*
 * Frees this NPC only when the task object is triggered while her assigned computer is the last
 * stationary interacted with. The task object used elsewhere shows failure dialogue and resets her
 * to Default after five seconds.
 */
using System.Collections;
using UnityEngine;

public class Sarah : NPCBase {
    [Header("Assign her computer Stationary here")]
    public Stationary computerStationary;

    public override void OnTriggered(string itemName) {
        Stationary clicked = SarahStationary.lastInteracted;

        if (curState != NPCState.InTask || taskSO == null) return;

        if (itemName == taskSO.taskObject) {
            if (clicked == computerStationary) {
                SetState(NPCState.Free);
                DialogueManager.Instance.SetDialogue(objectName, taskSO.diaStringTrue, this);
                MiniTask_Manager.Instance.finishTask(taskSO);
            } else {
                DialogueManager.Instance.SetDialogue(objectName, taskSO.diaStringFalse, this);
                StartCoroutine(ResetToDefaultAfterDelay(5f));
            }
        }
    }

    public IEnumerator ResetToDefaultAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);

        // Checking the state after the wait keeps an NPC freed in the meantime from being reset.
        if (curState != NPCState.Free) {
            SetState(NPCState.Default);
            DialogueManager.Instance.SetDialogue(objectName, defaultText, this);
        }
    }
}
