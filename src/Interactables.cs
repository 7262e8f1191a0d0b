/*
 * Base for anything the player can interact with; highlighting changes only this object's own
 * layer.
 */
using UnityEngine;


public abstract class Interactables : MonoBehaviour
{
    public string objectName;

    public abstract void Interact(string heldItemId);

    public virtual void SetHighlighted(bool highlight)
    {
        gameObject.layer = highlight ? 3 : 0;
    }
}
