/*
 * Sync writes the slider value into the input field with up to two decimals, so 0.456 shows as
 * 0.46.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(TMP_InputField))]
public class SettingsSliderInputField : MonoBehaviour
{
    public Slider slider;
    private TMP_InputField inputField;

    private void Awake()
    {
        inputField = GetComponent<TMP_InputField>();

    }

    public void Sync()
    {
        inputField.text = slider.value.ToString("0.##");
    }
}
