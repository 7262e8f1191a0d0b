using UnityEngine;

//this script manages the folder, which handles the movement and storing of the items

public class InventoryFolder : MonoBehaviour
{

    //inventory is capped at 5

    string[] inventory = new string[5];
    /// <summary>
    /// Parallel to inventory: slot i here shows item i, so all five entries must be assigned.
    /// </summary>
    public ItemDragAndDrop[] inventoryItems = new ItemDragAndDrop[5];

    //file navigation
    public GameObject player;
    public float folderSpeed = 5f;
    //distance folder has gone out from camera, -50 represents folder is out
    public float minChange = -50f;
    public float maxChange = 30f;

    private bool activated = false;
    private bool isDelaying = false;
    private bool isMoving = false;
    RectTransform elementRectTransform;
    private float change;

    private float equiptName;

    public AudioSource audioOpen;
    public AudioSource audioClose;
    public AudioSource audioSelect;
    public AudioSource audioDeselect;
    public AudioSource audioDrop;

    void Start()
    {
        elementRectTransform = GetComponent<RectTransform>();
        activated = false;

        //starts at inventory folder in UI
        elementRectTransform.anchoredPosition = new Vector2(maxChange, 0);

        // Mirrors the x position set above; 30 is the default maxChange, the tucked-away rest
        // position.
        change = 30f;
    }

    // Update is called once per frame
    void Update()
    {
        //delegates animation
        if (isMoving == true)
        {
            // Closing slides x up toward maxChange; opening slides it down toward minChange. At
            // folderSpeed 5, the full 80-unit trip from 30 to -50 takes 16 seconds.
            if (activated == false)
            {
                if (change < maxChange)
                {
                    change += 1f * Time.deltaTime * folderSpeed;
                    elementRectTransform.anchoredPosition = new Vector2(change, 0);

                }
                else
                {
                    // The last step overshoots, so x is snapped to the limit before the slide
                    // ends.
                    elementRectTransform.anchoredPosition = new Vector2(maxChange, 0);
                    change = maxChange;
                    // Only cleared here, so toggleFolder ignores presses until the slide finishes.
                    isDelaying = false;
                    isMoving = false;
                    player.GetComponent<TempPlayerController>().StopInventoryDelay();
                }
            }
            else
            {
                if (change > minChange)
                {
                    change -= 1f * Time.deltaTime * folderSpeed;
                    elementRectTransform.anchoredPosition = new Vector2(change, 0);
                }
                else
                {
                    elementRectTransform.anchoredPosition = new Vector2(minChange, 0);
                    change = minChange;
                    isDelaying = false;
                    isMoving = false;
                    player.GetComponent<TempPlayerController>().StopInventoryDelay();
                }

            }
        }
    }

    //opens and closes the folder when pressed tab
    public void toggleFolder()
    {
        // A press during a slide is dropped rather than queued.
        if (isDelaying == false)
        {
            activated = !activated;
            isDelaying = true;
            isMoving = true;

            if (activated)
            {
                audioOpen.Play();
            }
            else
            {
                audioClose.Play();
            }
        }
    }

    //adds item to inventory
    public bool TryAddItem(string newItem, Sprite itemSprite, GameObject obj)
    {
        //checks if inventory slot available, add item to available spot
        for (int i = 0; i < inventory.Length; i++)
        {
            // Fills the first empty slot; the same name can occupy several slots. Returns false
            // when all five are full.
            if (inventory[i] == null)
            {
                inventory[i] = newItem;
                inventoryItems[i].InitialiseItem(newItem, itemSprite, obj);
                inventoryItems[i].enabled = true;
                return true;
            }
        }
        return false;
    }

    public void ItemRemoved(string targetItem)
    {

        audioDrop.Play();

        // Clears the equipped item first if it is the one being dropped.
        if (player.GetComponent<PlayerInteraction>().GetCurItem().Equals(targetItem))
        {
            player.GetComponent<PlayerInteraction>().SetCurItem("");
        }

        //iterates every item in the inv
        //basically if an item has been dropped by the player remove from inv
        for (int i = 0; i < inventory.Length; i++)
        {

            // Only the first matching slot is emptied, even if the name appears more than once.
            if (inventory[i] != null && inventory[i].Equals(targetItem))
            {
                inventory[i] = null;
                inventoryItems[i].Disable();

                return;
            }
        }
    }
    public void UnequipAllItems(ItemDragAndDrop item)
    {

        audioSelect.Play();

        for (int i = 0; i < inventory.Length; i++)
        {

            // Empty slots are skipped, so only occupied slots are told to unequip.
            if (inventory[i] != null)
            {
                inventoryItems[i].UnequipItem();
            }

        }
    }

    public void UnEquipCurrent()
    {
        audioDeselect.Play();
        player.GetComponent<PlayerInteraction>().SetCurItem("");

    }

    public void SetEquipped(string name)
    {

        player.GetComponent<PlayerInteraction>().SetCurItem(name);

    }

}
