// The host's part, as Unity would play it: registers the scenes, runs frames and feeds typed input, one command a line,
// then prints what the screen shows. Start: dotnet run --project example [sceneIndex]
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static bool quit;

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Application.quitting += () => quit = true;
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine(Show());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Do(line);
            Console.WriteLine(Show());
        }
    }

    /// <summary>Loads a scene of the build list, then runs the frame that builds it and its first frame.</summary>
    public static void Start(int sceneIndex)
    {
        Scenes.Register();
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneIndex);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    /// <summary>Runs one typed command.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                EngineLoop.Run(Number(1));
                return;
            case "press" when words[1] == "q":
                Keyboard.current.qKey.Press();
                break;
            case "press":
                InputSystem.actions.FindAction(words[1]).Press();
                EngineLoop.Step();
                InputSystem.actions.FindAction(words[1]).Release();
                return;
            case "hold":
                InputSystem.actions.FindAction(words[1]).Press(words.Length > 3 ? new Vector2(Number(2), Number(3)) : null);
                return;
            case "release":
                InputSystem.actions.FindAction(words[1]).Release();
                return;
            case "click":
                Click(GameObject.Find(words[1]), words.Length > 2 && words[2] == "right");
                return;
            case "set":
                GameObject target = GameObject.Find(words[1]);
                if (target.TryGetComponent(out Slider slider)) slider.value = Number(2);
                else if (target.TryGetComponent(out TMP_InputField field)) { field.text = words[2]; field.onEndEdit.Invoke(field.text); }
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        EngineLoop.Step();
    }

    // A 3D menu button sees the mouse through its own raycast; a UI element gets the click as the EventSystem delivers it.
    static void Click(GameObject target, bool right)
    {
        if (target.TryGetComponent(out MenuButton _))
        {
            Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
            Mouse.current.position.value = new Vector2(point.x, point.y);
            EngineLoop.Step();
            Mouse.current.leftButton.Press();
            EngineLoop.Step();
            return;
        }
        var data = new PointerEventData { button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left };
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            if (((Behaviour)handler).enabled) handler.OnPointerClick(data);
        if (!right && target.TryGetComponent(out Button button)) button.onClick.Invoke();
    }

    /// <summary>The scene's name, then each active non-empty text and each shown image with its art.</summary>
    public static string Show()
    {
        var shown = UnityEngine.Object.FindObjectsOfType<Behaviour>()
            .Where(b => b.enabled && b.gameObject.activeInHierarchy)
            .Select(b => b switch
            {
                TMP_Text text when !string.IsNullOrEmpty(text.text) => $"{b.name}: \"{text.text}\"",
                Image image when image.sprite != null => $"[{b.name}: {image.sprite.name}]",
                TMP_InputField field when !string.IsNullOrEmpty(field.text) => $"{b.name}: \"{field.text}\"",
                RawImage raw when raw.texture != null => $"[{b.name}: {raw.texture.name}]",
                _ => null,
            })
            .Where(s => s != null);
        return $"== {SceneManager.GetActiveScene().name}: " + string.Join(" | ", shown);
    }
}
