/*
 * Backs one inventory slot icon tied to a world object. InitialiseItem fills the slot and shows
 * the icon. A left click toggles equipping, which tints the slot and parents the object in front
 * of the main camera. A right click drops the item: it is unequipped, removed from the inventory,
 * set on the surface ahead of the camera as a frozen body, and the slot is emptied.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemDragAndDrop : MonoBehaviour, IPointerClickHandler
{


    [SerializeField] public float distanceFromCam = 2f;

    //handling the dragging of item icon
    private RectTransform itemTransform;
    private Vector3 initialPosition;


    // itemName and spriteDisplayed are kept private and updated later on
    public string ItemName { get; private set; }
    public bool equipped;

    public GameObject inventoryManager;
    public Transform mainCamera;

    public Sprite spriteDisplayed;

    private GameObject worldObject;

    //sets the sprite to the item icon
    //sets the dragger object
    void Start()
    {
        //component to control the layouts and positions in ui
        itemTransform = this.GetComponent<RectTransform>();
        // The starting position is saved so the icon can return here when the slot is emptied.
        initialPosition = itemTransform.position;

        equipped = false;
        GetComponent<Image>().enabled = false;
    }

    public void DropItem()
    {
        if (equipped == true)
        {
            UnequipItem();
        }

        inventoryManager.GetComponent<InventoryFolder>().ItemRemoved(ItemName);

        // Raycast down to find surface
        Vector3 dropPos = mainCamera.position + mainCamera.forward * distanceFromCam + Vector3.up * 1f;
        // A hit within 10 units moves the drop point onto the surface, lifted 0.02 along its
        // normal; a miss leaves the object floating at the start point, which with the default
        // distance is 2 units ahead of the camera and 1 unit up.
        if (Physics.Raycast(dropPos, Vector3.down, out RaycastHit hit, 10f))
        {
            dropPos = hit.point + hit.normal * 0.02f;
        }

        // The object gets a collider only if it has none, and an existing Rigidbody is reused
        // rather than duplicated.
        if (!worldObject.TryGetComponent<Collider>(out _))
        {
            worldObject.AddComponent<BoxCollider>();
        }

        if (!worldObject.TryGetComponent<Rigidbody>(out Rigidbody rb))
        {
            rb = worldObject.AddComponent<Rigidbody>();
        }

        // Detaching while keeping the world position stops an equipped object from following the
        // camera.
        worldObject.transform.SetParent(null, true);
        worldObject.transform.position = dropPos;
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        // Velocities are zeroed and the body is made kinematic without gravity, so the object
        // stays exactly where it was placed.
        rb.useGravity = false;
        rb.isKinematic = true;

        worldObject.SetActive(true);

        ItemName = null;
        itemTransform.position = initialPosition;
        itemTransform.anchoredPosition = Vector2.zero;

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks on an empty slot are ignored.
        if (ItemName == null) return;

        //left click to equip item
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (equipped == true)
            {
                UnequipItem();
                equipped = false;

                inventoryManager.GetComponent<InventoryFolder>().UnEquipCurrent();
            }
            else
            {
                equipped = true;
                inventoryManager.GetComponent<InventoryFolder>().UnequipAllItems(this);
                EquipItem();
            }

        }
        //right click to drop
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            DropItem();
        }
    }

    void EquipItem()
    {
        // The parent slot image is tinted purple while equipped; UnequipItem restores a faint
        // white.
        transform.parent.GetComponent<Image>().color = new Color(0.5f, 0.2f, .8f, 1);

        inventoryManager.GetComponent<InventoryFolder>().SetEquipped(ItemName);

        PlaceItemInFront();
        equipped = true;
    }

    private void PlaceItemInFront()
    {
        worldObject.SetActive(true);

        // parent to camera and place item in front
        worldObject.transform.parent = Camera.main.transform;
        // In camera space this is half a unit below and distanceFromCam ahead, so the object moves
        // with the view.
        worldObject.transform.localPosition = new Vector3(0f, -.5f, distanceFromCam);
    }

    public void UnequipItem()
    {
        equipped = false;
        worldObject.SetActive(false);

        transform.parent.GetComponent<Image>().color = new Color(1f, 1, 1, .2f);


    }

    public void InitialiseItem(string item, Sprite sprite, GameObject gameObj_)
    {
        ItemName = item;
        spriteDisplayed = sprite;
        worldObject = gameObj_;

        //setting sprite
        GetComponent<Image>().sprite = spriteDisplayed;
        GetComponent<Image>().enabled = true;

    }
    public void Disable()
    {
        GetComponent<Image>().enabled = false;
        this.enabled = false;
    }

}
