/*
 * Hides the trash when interacted with and tells the assigned NPC component that it was collected.
 */
using UnityEngine;

public class TrashPickup : Interactables
{
    public Henry henryNpc;

    public override void Interact(string heldItemId)
    {

        gameObject.SetActive(false);
        henryNpc.OnTrashCollected();
    }
}
