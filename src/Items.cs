// Items.cs - This script is attached to items in the world that can be picked up by the player

using UnityEngine;


public class Items : Interactables
{
    public Sprite itemSprite;

    public override void Interact(string heldItemId)
    {

        gameObject.SetActive(false);
    }

    public void setItemName(string name, Sprite sprite)
    {
        objectName = name;
        itemSprite = sprite;
    }

    public Sprite GetItemSprite()
    {
        return itemSprite;
    }
    public string GetItemName()
    {
        return objectName;
    }    
    public GameObject GetGameobject()
    {
        return gameObject;
    }
}
