/*
 * Loads three settings into sliders whenever the component is enabled, and Apply writes them back
 * to PlayerPrefs and saves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [Header("Setting Objects")]
    public Slider mouseSensitivity;
    public Slider mainVolume;
    public Slider musicVolume;

    private void OnEnable()
    {
        mouseSensitivity.value = PlayerPrefs.GetFloat("mouseSensitivity", 10f);
        mainVolume.value = PlayerPrefs.GetFloat("mainVolume", 1f);
        musicVolume.value = PlayerPrefs.GetFloat("musicVolume", 1f);
    }

    public void Apply()
    {
        PlayerPrefs.SetFloat("mouseSensitivity", mouseSensitivity.value);
        PlayerPrefs.SetFloat("mainVolume", mainVolume.value);
        PlayerPrefs.SetFloat("musicVolume", musicVolume.value);
        PlayerPrefs.Save();
    }
    public void ResetSettings()
    {
        // Deletes every PlayerPrefs key, not just these three, then reloads the defaults 10, 1 and
        // 1, which are not stored until Apply.
        PlayerPrefs.DeleteAll();
        OnEnable();
    }
}
