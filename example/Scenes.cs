// The build list, as Unity would load it: each scene is built in code with the game's own components,
// their serialized fields set by name as Unity's loader sets them. Art is a blank, named placeholder.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static bool registered;

    /// <summary>
    /// The call order is the build order, so Office, third, is build index 2, as its file says; the
    /// flag keeps a second call from adding the scenes again.
    /// </summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        SceneManager.AddToBuild("Menu", Menu);
        SceneManager.AddToBuild("Loading", Loading);
        SceneManager.AddToBuild("Office", Office);
        SceneManager.AddToBuild("BossCutscene", BossCutscene);
        SceneManager.AddToBuild("Credits", Credits);
    }

    static void Menu()
    {
        // The two views are 20 m apart on x, each 4 m behind its buttons at z = 0: main buttons at
        // x = 0, settings buttons at x = 20; the camera starts at the main view.
        Transform mainView = Obj("MainView", null, new Vector3(0, 1, -4)).transform;
        Transform settingsView = Obj("SettingsView", null, new Vector3(20, 1, -4)).transform;
        Obj("Main Camera", null, mainView.position, typeof(Camera));
        var menu = Obj("Menu", null, Vector3.zero, typeof(Menu)).GetComponent<Menu>();
        Set(menu, "mainMenu", mainView, "settingsMenu", settingsView, "fadeToBlackPrefab", FadePrefab(),
            "settingsSound", Clip("Click", 0.5f), "applySettingsSound", Clip("Apply", 0.5f));
        // Keeps the default savedVolume, so the menu music gets a MusicVolumeManager.
        Music("MenuMusic", 120);

        var canvas = Obj("SettingsCanvas", null, new Vector3(20, 1, 0), typeof(RectTransform), typeof(Canvas)).transform;
        // Links a slider and its field both ways: a slider change calls the field's Sync, and a
        // finished edit calls the slider's Sync.
        Slider SettingSlider(string name, float min, float max)
        {
            var slider = Obj(name, canvas, Vector3.zero, typeof(RectTransform), typeof(Slider), typeof(SettingsSlider)).GetComponent<Slider>();
            var field = Obj(name + "Field", canvas, Vector3.zero, typeof(RectTransform), typeof(TMP_InputField), typeof(SettingsSliderInputField)).GetComponent<TMP_InputField>();
            (slider.minValue, slider.maxValue) = (min, max);
            slider.GetComponent<SettingsSlider>().inputField = field;
            field.GetComponent<SettingsSliderInputField>().slider = slider;
            slider.onValueChanged.AddListener(_ => field.GetComponent<SettingsSliderInputField>().Sync());
            field.onEndEdit.AddListener(_ => slider.GetComponent<SettingsSlider>().Sync());
            return slider;
        }
        // Ranges are 1 to 100 for sensitivity and 0 to 1 for both volumes; the array order feeds
        // the assignment below.
        var sliders = new[] { SettingSlider("MouseSensitivity", 1, 100), SettingSlider("MainVolume", 0, 1), SettingSlider("MusicVolume", 0, 1) };
        var settings = new GameObject("SettingsMenu").AddComponent<SettingsMenu>();
        (settings.mouseSensitivity, settings.mainVolume, settings.musicVolume) = (sliders[0], sliders[1], sliders[2]);

        // The label text is the object name, which Program's click command finds it by. Listeners
        // run in the order given, so Settings switches view before its sound plays. Buttons step
        // 0.6 m and are 0.4 m tall, leaving 0.2 m gaps.
        void Button(string name, Vector3 position, params Action[] calls)
        {
            GameObject button = Obj(name, null, position, typeof(BoxCollider), typeof(TextMeshPro), typeof(MenuButton));
            button.GetComponent<BoxCollider>().size = new Vector3(2, 0.4f, 0.1f);
            button.GetComponent<TextMeshPro>().text = name;
            button.GetComponent<MenuButton>().onClick = new UnityEvent();
            foreach (Action call in calls) button.GetComponent<MenuButton>().onClick.AddListener(call);
        }
        Button("Play", new Vector3(0, 1.6f, 0), menu.Play);
        Button("Settings", new Vector3(0, 1, 0), menu.GoToSettingsMenu, menu.PlaySettingsSound);
        Button("Quit", new Vector3(0, 0.4f, 0), menu.Quit);
        Button("Apply", new Vector3(20, 1.6f, 0), settings.Apply, menu.PlayApplySettingsSound);
        Button("Reset", new Vector3(20, 1, 0), settings.ResetSettings);
        Button("Back", new Vector3(20, 0.4f, 0), menu.ReturnToMainMenu, menu.PlaySettingsSound);
    }

    static void Loading()
    {
        Obj("Main Camera", null, Vector3.zero, typeof(Camera));
        var loading = Obj("LoadingScreen", null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(LoadingScreen)).GetComponent<LoadingScreen>();
        loading.progressBar = Obj("ProgressBar", loading.transform, Vector3.zero, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        loading.percentage = Text("Percentage", loading.transform, "");
    }

    static void BossCutscene()
    {
        var camera = Obj("Main Camera", null, new Vector3(0, 1.6f, -10), typeof(Camera)).GetComponent<Camera>();
        var cutscene = Obj("CutsceneController", null, Vector3.zero, typeof(CutsceneController)).GetComponent<CutsceneController>();
        (cutscene.mainCamera, cutscene.cameraTargetPosition, cutscene.dialogueInterval) = (camera, Obj("CameraTarget", null, new Vector3(0, 1.6f, -4)).transform, 1.2f);
        foreach ((string speaker, string text) in new[] { ("Simon", "We did all our tasks."), ("Gary", "And now we quit!"), ("Sarah", "Wait... who is that?") })
            cutscene.dialogueSequence.Add(new CutsceneController.DialogueLine { speaker = speaker, text = text });

        Dialogue(Ui("Canvas", null, typeof(Canvas)).transform);

        var pan = Obj("CutsceneManager", null, Vector3.zero, typeof(CutsceneManager)).GetComponent<CutsceneManager>();
        (pan.curCamera, pan.camStartPos, pan.phase1Speed, pan.phase2Speed, pan.pause1Time, pan.pause2Time, pan.endPosX1, pan.endPosX2) =
            (Obj("PanCamera", null, Vector3.zero).transform, new Vector3(10, 2, -6), 2, 2, 1, 1, 6, 2);
    }

    static void Credits()
    {
        Obj("Main Camera", null, Vector3.zero, typeof(Camera));
        var credits = Obj("Credits", null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(Credits)).GetComponent<Credits>();
        // A rect 800 tall, with a 6 s track and an endTimeMargin of 1.
        credits.creditsObj = Text("CreditsText", credits.transform, "Program: a game made by its team. Thanks for playing!").GetComponent<RectTransform>();
        credits.creditsObj.sizeDelta = new Vector2(0, 800);
        credits.endTimeMargin = 1;
        credits.music = Music("CreditsMusic", 6);
    }

    // The fade to black that Menu and Rewinder instantiate: a prefab of about a second.
    static TransitionToBlack FadePrefab()
    {
        // Each call builds a new prefab object, so Menu and the Office rewinder each get their
        // own.
        GameObject fade = Obj("Fade", null, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(TransitionToBlack));
        fade.isPrefab = true;
        return Set(fade.GetComponent<TransitionToBlack>(), "Duration", 1f);
    }

    /// <summary>
    /// Mono at 44100 Hz; the sample count is truncated, so 0.3 s gives 13230 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static AudioSource Music(string name, float seconds, bool savedVolume = true)
    {
        // savedVolume adds a MusicVolumeManager; Office turns it off for its background and
        // coworker tracks.
        var music = Obj(name, null, Vector3.zero, savedVolume ? new[] { typeof(AudioSource), typeof(MusicVolumeManager) } : new[] { typeof(AudioSource) }).GetComponent<AudioSource>();
        music.clip = Clip(name, seconds);
        return music;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var ui = Obj(name, parent, Vector3.zero, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        ui.text = text;
        return ui;
    }

    static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
    {
        var obj = new GameObject(name, components);
        // With false, local values are kept, so position is an offset from the parent, or a world
        // position when parent is null.
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        return obj;
    }

    // Sets fields by name, private and [field: SerializeField] ones too, as Unity's loader does.
    static T Set<T>(T target, params object[] namesAndValues)
    {
        // Values are read in pairs, name then value, so the array must have even length. For each
        // name the search starts at the runtime type and climbs base types, trying the plain field
        // and then the auto-property backing field, since DeclaredOnly hides inherited fields. A
        // name that no type declares climbs past object to a null type and throws.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            string name = (string)namesAndValues[i];
            FieldInfo field = null;
            for (Type type = target.GetType(); field == null; type = type.BaseType)
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? type.GetField($"<{name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            field.SetValue(target, namesAndValues[i + 1]);
        }
        return target;
    }
}
