/*
 * Each frame, casts a ray from the camera out to interactionRange and highlights the Interactables
 * it hits. It also shows that object's name in the info box. When the Interact action is pressed,
 * trash pickups are interacted with directly. Items are added to the inventory and then interacted
 * with. Anything else receives the equipped item id that was stored through SetCurItem.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInteraction : MonoBehaviour{
	[SerializeField]
	private float interactionRange = 2.5f;
	
	[SerializeField]
	private InventoryFolder inventory;

    [SerializeField]
    private GameObject infoBox;
    [SerializeField]
	private TMP_Text infoText;

    [SerializeField]
    private Camera cam;
    
	private InputAction interactAction;
    private Interactables lastFrameSelected;
    private string curItem = "";
    void Awake(){
		interactAction = InputSystem.actions.FindAction("Player/Interact");
    }
    void SelectNewInteractables(Interactables interactables){
        // Returning early on an unchanged target keeps the highlight from being toggled every
        // frame; passing null clears the previous highlight.
        if (interactables == lastFrameSelected) return;

        if (lastFrameSelected != null) lastFrameSelected.SetHighlighted(false);
        if (interactables != null) interactables.SetHighlighted(true);

        lastFrameSelected = interactables;
    }
    void Update(){
        if(Physics.Raycast(cam.transform.position, cam.transform.forward, out RaycastHit hit, interactionRange)){
            if (hit.collider.TryGetComponent(out Interactables interactables)){
                SelectNewInteractables(interactables);
            }else{
                SelectNewInteractables(null);
            }
        }else{
            SelectNewInteractables(null);
        }
        
        // Runs before the null return, so the info box is hidden whenever nothing is targeted.
        ShowInfo(lastFrameSelected);

        if (lastFrameSelected == null) return;
        if(interactAction.WasPressedThisFrame()){
            // Trash is checked before Items and returns early, so it never takes the inventory
            // path and never gets the held item.
            if(lastFrameSelected is TrashPickup){
                lastFrameSelected.Interact("");
                return;
            }

            if (lastFrameSelected is Items item) {
                inventory.TryAddItem(item.GetItemName(), item.GetItemSprite(), item.GetGameobject());
                item.Interact("");
            }else{
                lastFrameSelected.Interact(curItem);
            }
        }
    }
    void ShowInfo(Interactables interactable)
{
    if (interactable != null)
    {
        infoBox.SetActive(true);
        infoText.text = interactable.objectName;
    }
    else
    {
        infoBox.SetActive(false);
    }
}

    public void SetCurItem(string equiptedItem) {
        curItem = equiptedItem;
    }

    public string GetCurItem() {
        return curItem;
    }
}
