/*
 * Makes a 3D text act as a button: each frame it raycasts from the mouse, turns bold while its own
 * collider is the first hit, and invokes onClick on the frame the left button is pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

[RequireComponent(typeof(TMPro.TextMeshPro), typeof(Collider))]
public class MenuButton : MonoBehaviour
{
    public UnityEvent onClick;
    private TMPro.TextMeshPro text;
    private Camera cam;
    private Collider collider;
    private void Awake()
    {
        cam = Camera.main;
        collider = GetComponent<Collider>();
        text = GetComponent<TMPro.TextMeshPro>();
    }

    private void Update()
    {
        Collider toggle = null;
        if (Physics.Raycast(cam.ScreenPointToRay(Mouse.current.position.value), out var hit))
        {
            toggle = hit.collider;
        }
        // On a miss, toggle stays null and the text returns to normal.
        if (toggle == collider)
        {
            text.fontStyle = TMPro.FontStyles.Bold;
            if (Mouse.current.leftButton.wasPressedThisFrame)
            {
                onClick.Invoke();
            }
        }
        else
        {
            text.fontStyle = TMPro.FontStyles.Normal;
        }
    }

}
