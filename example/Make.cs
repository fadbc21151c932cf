// Helpers that keep the scene builders short: objects, UI elements, art placeholders, prefabs.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    /// <summary>A world object at a local position under parent (or a scene root).</summary>
    public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        if (tag != null)
            go.tag = tag;
        go.layer = layer;
        return go;
    }

    /// <summary>A UI object with a RectTransform of the given size.</summary>
    public static GameObject Ui(string name, Transform parent = null, float x = 0, float y = 0, float width = 100, float height = 100)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.parent = parent;
        var rect = (RectTransform)go.transform;
        rect.localPosition = new Vector3(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>Adds a component and sets it up.</summary>
    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 0, float y = 0) =>
        Ui(name, parent, x, y).With<TextMeshProUGUI>(t => t.text = text);

    public static Image Image(string name, Transform parent, string sprite = null, float x = 0, float y = 0, bool filled = false) =>
        Ui(name, parent, x, y).With<Image>(i =>
        {
            i.sprite = sprite == null ? null : Sprite(sprite);
            i.type = filled ? UnityEngine.UI.Image.Type.Filled : UnityEngine.UI.Image.Type.Simple;
        });

    /// <summary>An Image with a Button whose tap runs click.</summary>
    public static Button Button(string name, Transform parent, UnityAction click, float x = 0, float y = 0)
    {
        Image image = Image(name, parent, "button", x, y);
        var button = image.gameObject.With<Button>();
        if (click != null)
            button.onClick.AddListener(click);
        return button;
    }

    /// <summary>A control that acts on press and release.</summary>
    public static PointerTrigger Press(GameObject go, UnityAction down, UnityAction up) =>
        go.With<PointerTrigger>(p =>
        {
            p.down.AddListener(down);
            p.up.AddListener(up);
        });

    /// <summary>Sets a serialized field by name, private ones too, as the inspector does.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
            {
                f.SetValue(target, value);
                return target;
            }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    public static Sprite Sprite(string name) => new Sprite { name = name };

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Keeps a built object out of the scene, to be instantiated.</summary>
    public static GameObject Prefab(GameObject go) => Engine.MakePrefab(go);
}
