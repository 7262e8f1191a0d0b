/*
 * Frees this NPC when interacted with mid-task while holding the task object, then adds itemToGive
 * to the inventory if one is set. Otherwise it defers to base interaction.
 */
using UnityEngine;

public class Simon : NPCBase{
	public GameObject item;
    public override void Interact(string heldItemId)
    {
        if (curState == NPCState.InTask && heldItemId == taskSO.taskObject)
        {
            SetState(NPCState.Free);
            DialogueManager.Instance.SetDialogue(objectName, taskSO.diaStringTrue, this);
            MiniTask_Manager.Instance.finishTask(taskSO);
            OnFreed();
        }else{
            base.Interact(heldItemId);
        }
    }

    protected override void OnFreed() {
        if (!string.IsNullOrEmpty(itemToGive)) {
            inventory.TryAddItem(itemToGive, itemSprite, item);
        }
    }
}
