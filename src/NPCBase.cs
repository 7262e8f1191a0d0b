/*
 * Shared behaviour for task-giving NPCs, driven by three states: Default, InTask and Free.
 * Interacting in Default shows dialogue, switches to InTask and registers the task. OnTriggered
 * with the task object then frees the NPC and finishes the task, while the false object shows
 * failure dialogue. Subclasses react through OnFreed and OnWrongItemUsed. Start loads taskSO by
 * objectName, so interaction relies on it having run.
 */
using UnityEngine;

public class NPCBase : Interactables {
    [Header("Texture for States")]
    public Texture2D happyTexture;
    public Texture2D sadTexture;
    private Renderer npcRenderer;

    [Header("Dialogue")]
    public string defaultText;
    public string freeText;
    protected MiniTask_SO taskSO;

    [Header("Special Item (if any)")]
    public string itemToGive;
    public Sprite itemSprite;
    public InventoryFolder inventory;

    protected NPCState curState;
    protected virtual void Start(){
        curState = NPCState.Default;
        npcRenderer = GetComponent<Renderer>();
        // The lookup is keyed by objectName, so that name must match a task known to GameManager.
        taskSO = GameManager.Instance.GetTask(objectName);
        SetSadFace();
    }

    public override void Interact(string heldItemId){
        // Dialogue is picked before the state changes, so the first talk shows defaultText.
        DialogueManager.Instance.SetDialogue(objectName, GetCurDialogue(), this);
		if(curState == NPCState.Default){
			SetState(NPCState.InTask);
            MiniTask_Manager.Instance.AddTask(taskSO);
		}
    }

    public virtual void OnTriggered(string itemName){
        // Items that arrive outside InTask, or match neither taskObject nor falseObject, are
        // ignored.
        if (curState != NPCState.InTask) return;

        if (itemName == taskSO.taskObject) {
            SetState(NPCState.Free);
            DialogueManager.Instance.SetDialogue(objectName, taskSO.diaStringTrue, this);
            MiniTask_Manager.Instance.finishTask(taskSO);
            OnFreed();
        }else if (itemName == taskSO.falseObject) {
            DialogueManager.Instance.SetDialogue(objectName, taskSO.diaStringFalse, this);
            OnWrongItemUsed();
        }
    }

    protected virtual void OnFreed() { }
    protected virtual void OnWrongItemUsed() { }

    protected void SetState(NPCState state){
        curState = state;

        // Only the switch to Free changes the face and notifies GameManager.
        if(state == NPCState.Free){
            SetHappyFace();
            GameManager.Instance.FreeNPC();
        }
    }

    public void SetHappyFace() {
        if (npcRenderer != null && happyTexture != null)
            npcRenderer.material.mainTexture = happyTexture;
    }

    public void SetSadFace() {
        if (npcRenderer != null && sadTexture != null)
            npcRenderer.material.mainTexture = sadTexture;
    }

    protected string GetCurDialogue(){
        return curState switch
        {
            NPCState.Default => defaultText,
            NPCState.InTask => defaultText,
            NPCState.Free => freeText,
            _ => ""
        };
    }
}
