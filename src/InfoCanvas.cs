using TMPro;
using UnityEngine;

public class InfoCanvas : MonoBehaviour
{

    private Camera mainCamera;
    public TextMeshProUGUI itemName;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        mainCamera = Camera.main;
    }
    void LateUpdate()
    {
        if (mainCamera == null) return;

        transform.forward = mainCamera.transform.forward;
    }
}
