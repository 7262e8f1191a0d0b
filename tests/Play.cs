using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays a scene of the example's build list through the stand-in's input, as a user types it.
static class Play
{
    public static void Scene(int index, params (string key, float value)[] prefs)
    {
        // Prefs are wiped first, so each test sees defaults plus only the prefs it passes.
        PlayerPrefs.DeleteAll();
        foreach ((string key, float value) in prefs) PlayerPrefs.SetFloat(key, value);
        Program.Start(index);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Do(line);
    }

    // Strafes along the row of stations: one station every 3 m, one second each.
    public static void Walk(int stations) => Do($"hold Move {System.Math.Sign(stations)} 0", $"wait {System.Math.Abs(stations)}", "release Move");

    // Opens the inventory, equips the item in the slot, and shuts the inventory again.
    public static void Equip(int slot) => Do("press inventory", "wait 0.5", $"click Item{slot}", "press inventory", "wait 0.5");

    public static string Dialogue => Find<TMPro.TextMeshProUGUI>("DialogueText").text;

    /// <summary>
    /// Throws when no object has that name or it lacks the component.
    /// </summary>
    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string SceneName => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
