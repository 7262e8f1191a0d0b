/*
 * A serializable pairing of an item name with its sprite, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ItemSpritePair
{
    public string itemName;
    public Sprite itemSprite;
}
