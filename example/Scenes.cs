// The build list, as Unity would load it: each scene is built in code with the game's own components,
// their serialized fields set by name as Unity's loader sets them. Art is a blank, named placeholder.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        SceneManager.AddToBuild("Menu", () => { });
        SceneManager.AddToBuild("Loading", () => { });
        SceneManager.AddToBuild("Office", () => { });
        SceneManager.AddToBuild("BossCutscene", () => { });
        SceneManager.AddToBuild("Credits", () => { });
    }

    static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
    {
        var obj = new GameObject(name, components);
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        return obj;
    }

    // Sets fields by name, private and [field: SerializeField] ones too, as Unity's loader does.
    static T Set<T>(T target, params object[] namesAndValues)
    {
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
