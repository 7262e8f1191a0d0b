/*
 * Rotates a door about local Y between closed and open rotations, easing toward the current target
 * each frame. Interaction loads the boss cutscene once six or more NPCs are freed, opens a locked
 * door only with the matching held item, or otherwise toggles it. The box collider turns off as
 * soon as the door opens, and turns back on only after a closing swing settles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Door : Interactables
{
    public string keyName;
    public string doorType;
    public float closedAngle;
    public bool isOpen;

    [Header("Door Rotation")]
    public float openAngle = 90f;
    public float openCloseSpeed = 3f;

    [Header("Behavior")]
    public bool openInwards = true;

    private Quaternion targetRotation;
    private Quaternion closedRotation;
    private Quaternion openedRotation;
    private BoxCollider boxCollider;
    private bool waitingToEnableColliderAfterClose;

    void Start()
    {
        closedRotation = Quaternion.Euler(0f, closedAngle, 0f);

        // Opening inwards negates the angle, and Abs ignores the sign of openAngle, so an
        // openAngle of -90 with openInwards still gives -90.
        float directionMultiplier = openInwards ? -1f : 1f;
        openedRotation = Quaternion.Euler(0f, directionMultiplier * Mathf.Abs(openAngle), 0f);
        targetRotation = isOpen ? openedRotation : closedRotation;

        boxCollider = GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = !isOpen;
        }
    }

    void Update()
    {
        // Each frame the door covers a fraction of the remaining angle, so it slows near the
        // target and never quite reaches it; the snap below finishes the closing swing.
        transform.localRotation = Quaternion.Lerp(
            transform.localRotation,
            targetRotation,
            Time.deltaTime * openCloseSpeed
        );

        if (!waitingToEnableColliderAfterClose)
            return;

        if (Quaternion.Angle(transform.localRotation, targetRotation) <= 0.5f)
        {
            transform.localRotation = targetRotation;
            waitingToEnableColliderAfterClose = false;

            if (boxCollider != null && !isOpen)
            {
                boxCollider.enabled = true;
            }
        }
    }

    public override void Interact(string heldItemId)
    {
        if (doorType == "boss")
        {
            if(GameManager.Instance.NPCFreed() >= 6)
                SceneManager.LoadScene("BossCutscene");
        }
        else if (doorType == "locked" && !string.IsNullOrEmpty(keyName))
        {
            if (heldItemId == keyName)
            {
                // Clearing the type sends later interactions to the plain toggle branch, so the
                // key is needed only once.
                doorType = "";
                objectName = "Door";
                openDoor();
            }
        }
        else
        {
            openDoor();
        }
    }

    private void openDoor()
    {
        isOpen = !isOpen;
        targetRotation = isOpen ? openedRotation : closedRotation;

        if (boxCollider != null)
        {
            if (isOpen)
            {
                boxCollider.enabled = false;
                waitingToEnableColliderAfterClose = false;
            }
            else
            {
                waitingToEnableColliderAfterClose = true;
            }
        }
    }
}
