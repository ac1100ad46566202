/*
 * Small helpers that build scene objects the way a scene file holds them: named objects nested
 * under their parents, components added, buttons with their persistent calls. Art is blank.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class SceneBuilder
{
    public static GameObject Node(string name, Transform parent = null, bool active = true, bool ui = true)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "", bool enabled = true)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        label.enabled = enabled;
        return label;
    }

    public static Image Picture(string name, Transform parent, bool active = true)
    {
        return Add<Image>(name, parent, active);
    }

    /// <summary>A button with an Image and a "Text" child, its onClick holding the given calls.</summary>
    public static Button Btn(string name, Transform parent, string caption, params (Object target, string method, object arg)[] calls)
    {
        var go = Node(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        Label("Text", go.transform, caption);
        foreach (var call in calls) button.onClick.AddPersistent(call.target, call.method, call.arg);
        return button;
    }

    /// <summary>The "Text" child that Btn gives a button.</summary>
    public static Text Caption(Component button)
    {
        return button.transform.Find("Text").GetComponent<Text>();
    }

    public static Text Caption(GameObject button)
    {
        return Caption(button.transform);
    }

    public static (Object, string, object) Call(Object target, string method, object arg = null)
    {
        return (target, method, arg);
    }

    public static (Object, string, object) Show(GameObject target, bool active = true)
    {
        return (target, "SetActive", active);
    }

    public static T[] Many<T>(int count, Func<int, T> make)
    {
        var items = new T[count];
        for (int i = 0; i < count; i++) items[i] = make(i);
        return items;
    }

    public static GameObject Prefab(string name, bool ui = false)
    {
        var go = Node(name, null, true, ui);
        go.MakePrefab();
        return go;
    }

    /// <summary>An inspector field that the script keeps private behind [SerializeField].</summary>
    public static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
