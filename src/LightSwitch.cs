/*
 * A one-shot switch: the light and USB object start hidden, and the first interaction shows both;
 * later interactions change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightSwitch : Stationary
{
    public GameObject usbObject;
    public Light roomLight;

    private bool isOn = false;

    void Start()
    {
        if (roomLight != null)
        {
            roomLight.enabled = false;
        }

        if (usbObject != null)
        {
            usbObject.SetActive(false);
        }
    }

    /// <summary>
    /// Overrides Stationary's Interact without calling it, so targetNPC is not triggered here.
    /// </summary>
    public override void Interact(string heldItemId)
    {
        if (!isOn)
        {
            isOn = true;

            if (roomLight != null)
            {
                roomLight.enabled = true;
            }

            if (usbObject != null)
            {
                usbObject.SetActive(true);
            }
        }
    }
}
