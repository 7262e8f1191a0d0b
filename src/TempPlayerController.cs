/*
 * First-person controller built on the Input System. Start finds the named actions, subscribes to
 * them and enables them. The callbacks only store values in fields: FixedUpdate turns the stored
 * move input into rigidbody velocity, and Update turns the stored look input into rotation.
 * Opening the inventory frees the cursor and stops look handling. Each toggle then stays blocked
 * until StopInventoryDelay is called.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class TempPlayerController : MonoBehaviour {
    [Header("Player Settings")]
    [SerializeField]
    private float speed = 3f;
    [SerializeField]
    private float mouseSensitivity = 10f;
    private float sprintFactor = 1f;

    [Header("Component References")]
    [SerializeField]
    private Rigidbody rb;

    [SerializeField]
    private PlayerInput playerInput;

    [SerializeField]
    private Transform cameraTransform;

    public GameObject inventoryPanel;
    public SceneDistorter distorter;
    public Rewinder rewinder;

    private InputAction move;
    private InputAction look;
    private InputAction inventory;
    private InputAction sprint;

    private Vector2 moveInput;
    private Vector2 lookInput;

    private float xRotation = 0f;

    private bool inventoryOpen = false;
    private bool delayed = false;

    public float sprintMultiplier;

    void Start() {
        move = playerInput.actions.FindAction("Move");
        look = playerInput.actions.FindAction("Look");
        inventory = playerInput.actions.FindAction("inventory");
        sprint = playerInput.actions.FindAction("Sprint");

        move.performed += ctx => moveInput = ctx.ReadValue<Vector2>();
        move.canceled += ctx => moveInput = Vector2.zero;

        look.performed += ctx => lookInput = ctx.ReadValue<Vector2>();
        look.canceled += ctx => lookInput = Vector2.zero;

        inventory.performed += InventoryPressed;

        sprint.performed += SprintPressed;
        sprint.canceled += SprintReleased;

        move.Enable();
        look.Enable();
        inventory.Enable();
        sprint.Enable();

        Cursor.lockState = CursorLockMode.Locked;
        // Replaces the serialized sensitivity with the saved value, which defaults to 21.
        mouseSensitivity = PlayerPrefs.GetFloat("mouseSensitivity", 21f);
    }

    void FixedUpdate() {
        // Normalizing keeps diagonal input as fast as straight input, but it also drops partial
        // stick tilt.
        Vector3 move3D = new Vector3(moveInput.x, 0, moveInput.y).normalized;
        Vector3 worldMove = transform.TransformDirection(move3D) * speed * sprintFactor;

        // Keeps the physics vertical velocity, so gravity still acts while horizontal speed is set
        // directly.
        worldMove.y = rb.linearVelocity.y;
        rb.linearVelocity = worldMove;
    }

    void Update() {
        if (!inventoryOpen && IsMouseInGameWindow()){
            HandleLook();
        }
        

        // Anywhere outside y -3 to 3, the player is reset to (0, 1.01, 0) and stopped.
        if (transform.position.y < -3 || transform.position.y > 3) {
            transform.position = Vector3.up * 1.01f;
            rb.linearVelocity = Vector2.zero;
        }
    }

    private void HandleLook() {
        // A delta of 5 with sensitivity 21 at dt 0.016 gives 1.68 degrees.
        float lookX = lookInput.x * mouseSensitivity * Time.deltaTime;
        float lookY = lookInput.y * mouseSensitivity * Time.deltaTime;

        // Pitch goes on the camera, clamped to ±90 so it cannot flip over; yaw turns the body, so
        // movement follows the view.
        xRotation -= lookY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        cameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        transform.Rotate(Vector3.up * lookX);
    }

    private void InventoryPressed(InputAction.CallbackContext context) {
        // Stays true until StopInventoryDelay runs, so presses in between are ignored.
        if (!delayed) {
            delayed = true;
            inventoryPanel.GetComponent<InventoryFolder>().toggleFolder();

            if (!inventoryOpen) {
                inventoryOpen = true;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            } else {
                inventoryOpen = false;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }

    private void SprintPressed(InputAction.CallbackContext context) {
        // FixedUpdate applies this factor to speed until the sprint action is released.
        sprintFactor = sprintMultiplier;
    }

    private void SprintReleased(InputAction.CallbackContext context) {
        sprintFactor = 1;
    }

    public void StopInventoryDelay() {
        delayed = false;
    }

    private bool IsMouseInGameWindow() {
        Vector2 mouse = Mouse.current.position.ReadValue();
        // Screen coordinates start at the bottom-left, so any negative value or one at the width
        // or height means the pointer is outside the window.
        return mouse.x >= 0 && mouse.y >= 0 && mouse.x < Screen.width && mouse.y < Screen.height;
    }
}
