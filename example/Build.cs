// The example's helpers to build objects as Unity's scene and prefab files would hold them.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Make, Add, Label and Button each create a new GameObject, so every component they return sits on
/// its own object rather than on the parent.
/// </summary>
public static class Build
{
    public static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the child's default local rotation and scale under the parent,
            // instead of adjusting them to hold its world transform.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component always goes on a new child called name, never on parent. Make sets the child's
    /// active state before AddComponent runs.
    /// </summary>
    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Make(name, parent, active: active).AddComponent<T>();
    }

    public static Text Label(GameObject parent, string name)
    {
        return Add<Text>(parent, name);
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick, bool active = true)
    {
        Button button = Add<Button>(parent, name, active);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Creates the object directly with the given name; nothing is loaded.
    /// </summary>
    public static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    // Sets a private [SerializeField] field, as the inspector does.
    public static void Set(object target, string field, object value)
    {
        // Searches public and non-public instance fields of the runtime type. A name that matches
        // no field makes GetField return null, so the call throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
