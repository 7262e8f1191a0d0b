/*
 * Swings its first child open with a DOTween rotation on interaction, unless the door is flagged
 * as locked.
 */
using DG.Tweening;
using UnityEngine;

public class OpenableDoor : Interactables
{
    private GameObject doorObject;
    public bool isOfficeRoom; //logan's office
    public bool isBossesDoor;

    void Awake()
    {
        doorObject = transform.GetChild(0).gameObject;
        if (isOfficeRoom)
            objectName = "locked";
        // Overwrites the office message when both flags are set.
        if (isBossesDoor)
            objectName = "locked. finish all your tasks";
    }
    public override void Interact(string heldItemId)
    {
        if (isOfficeRoom || isBossesDoor) return;
        // Adds -90 degrees about the local Y axis to the current rotation over one second, easing
        // out.
        doorObject.transform.DORotate(Vector3.down* 90, 1.0f, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine);
        GetComponent<BoxCollider>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
