/*
 * Drops this NPC's task back to Default when the wrong item is used, and gives an item when freed.
 */
using UnityEngine;

public class Gary : NPCBase
{
    public GameObject item;

    protected override void OnWrongItemUsed() {
        SetState(NPCState.Default);
        MiniTask_Manager.Instance.RemoveTask(taskSO);
    }

    protected override void OnFreed() {
        if (!string.IsNullOrEmpty(itemToGive)) {
            inventory.TryAddItem(itemToGive, itemSprite, item);
        }
    }
}
