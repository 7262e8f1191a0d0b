/*
 * Runs a menu scene. The camera eases between the main and settings transforms, Play fades to
 * black and loads scene 1, and button sounds play on short-lived objects. SetMenu records the old
 * and new menu and resets lerp, which Update then advances toward 1.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;


public class Menu : MonoBehaviour
{
    public enum MenuType
    {
        Main,
        Settings
    }
    private MenuType menu;
    private MenuType previousMenu;
    /// <summary>
    /// Transition progress from 0 to 1; at 6.4 per second, a transition takes about 0.16 seconds.
    /// </summary>
    private float lerp;

    [Header("Transforms")]
    public Transform mainMenu;
    public Transform settingsMenu;

    [Header("Transitions")]
    public TransitionToBlack fadeToBlackPrefab;
    private Camera cam;

    public AudioResource settingsSound;
    public AudioResource applySettingsSound;

    private void Awake()
    {
        cam = Camera.main;
    }

    private void Update()
    {
        // LERP
        lerp += Time.deltaTime * 6.4f;
        lerp = Mathf.Clamp01(lerp);

        Transform goal = GetTransform(menu);
        // The start point is the previous menu's transform, not the camera's current pose.
        Transform previous = GetTransform(previousMenu);    

        cam.transform.position = Vector3.Lerp(previous.position, goal.position, lerp);
        cam.transform.rotation = Quaternion.Lerp(previous.rotation, goal.rotation, lerp);
    }

    // Public API

    public void Play()
    {
        StartCoroutine(PlayAfterFade(fadeToBlackPrefab));
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void SetMenu(MenuType menuType)
    {
        previousMenu = menu;
        menu = menuType;

        lerp = 0;
    }

    public void ReturnToMainMenu()
    {
        SetMenu(MenuType.Main);
    }
    public void GoToSettingsMenu()
    {
        SetMenu(MenuType.Settings);
    }

    public void PlaySettingsSound()
    {
        // MainVolumeManager requires an AudioSource, so one is added with it, and its Start
        // applies the saved main volume.
        AudioSource audio = new GameObject("Sound", typeof(MainVolumeManager)).GetComponent<AudioSource>();
        audio.resource = settingsSound;
        StartCoroutine(PlaySound(audio)); 
            
    }
    public void PlayApplySettingsSound()
    {
        AudioSource audio = new GameObject("Sound", typeof(MainVolumeManager)).GetComponent<AudioSource>();
        audio.resource = applySettingsSound;
        StartCoroutine(PlaySound(audio));
    }

    private Transform GetTransform(MenuType menuType)
    {
        switch (menuType)
        {
            case MenuType.Main: return mainMenu;
            case MenuType.Settings: return settingsMenu;
            // Reached only for values outside the two enum members.
            default: return transform;
        }
    }

    /// <summary>
    /// Waits the prefab's Duration in unscaled time, so the time scale cannot stretch it, then
    /// loads scene 1.
    /// </summary>
    private IEnumerator PlayAfterFade(TransitionToBlack transitionPrefab)
    {
        // Create a transition instance:
        Instantiate(transitionPrefab);

        // Wait for transition and playback sound:
        yield return new WaitForSecondsRealtime(transitionPrefab.Duration);

        // Load scene:
        SceneManager.LoadScene(1);
    }

    private IEnumerator PlaySound(AudioSource audio)
    {
        // Wait for sound:
        audio.Play();
        // The sound object lives at least one second, then is polled each frame and destroyed once
        // playback stops.
        yield return new WaitForSeconds(1f);
        while (audio.isPlaying)
            yield return null;

        // Destroy audio
        Destroy(audio.gameObject);
    }
}
