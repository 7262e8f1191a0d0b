/// <summary>
/// Frees this NPC and finishes its task when interacted with mid-task while holding the task
/// object; otherwise uses base interaction.
/// </summary>
public class Courtney : NPCBase {
    public override void Interact(string heldItemId) {
        if (curState == NPCState.InTask && heldItemId == taskSO.taskObject) {
            SetState(NPCState.Free);
            DialogueManager.Instance.SetDialogue(objectName, taskSO.diaStringTrue, this);
            MiniTask_Manager.Instance.finishTask(taskSO);
        } else {
            base.Interact(heldItemId);
        }
    }
}
