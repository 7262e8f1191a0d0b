/*
 * Copies a number typed into inputField onto the Slider on the same GameObject when Sync is
 * called. Text that does not parse leaves the slider unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(Slider))]
public class SettingsSlider : MonoBehaviour
{
    public TMP_InputField inputField;
    private Slider slider;

    private void Start()
    {
        slider = GetComponent<Slider>();
    }

    public void Sync()
    {
        if (float.TryParse(inputField.text, out float value)) slider.value = value;
    }
}
