/*
 * Forwards each interaction and its held item id to targetNPC, then runs OnAfterInteract, an empty
 * hook that subclasses can override.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stationary : Interactables
{
    public NPCBase targetNPC;
    public List<GameObject> appearances;

    public override void Interact(string heldItemId)
    {
        targetNPC.OnTriggered(heldItemId);
        OnAfterInteract(heldItemId);
    }

    protected virtual void OnAfterInteract(string heldItemId)
    {
        return;
    }
}
