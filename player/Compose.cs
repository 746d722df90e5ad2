// What the Unity editor's scene files would hold, in code: helpers the scene compositions in
// Scenes/ use to create objects, set serialized fields and fill the rest with Unity's defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Compose
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>A new object under parent (a root when null) carrying the given components.</summary>
    public static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A new object under parent carrying component T, which is returned.</summary>
    public static T Add<T>(string name, GameObject parent) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>Hidden by a zero scale, the way the scripts open and close their panels.</summary>
    public static GameObject Closed(GameObject go)
    {
        go.transform.localScale = Vector3.zero;
        return go;
    }

    /// <summary>Sets a serialized field, whatever its visibility, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        FieldInfo f = Field(target.GetType(), field) ?? throw new ArgumentException(target.GetType().Name + " has no field " + field);
        f.SetValue(target, value);
    }

    public static T Get<T>(object target, string field) => (T)Field(target.GetType(), field).GetValue(target);

    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Fields);
            if (f != null) return f;
        }
        return null;
    }

    public static List<int> Zeros(int count) => Enumerable.Repeat(0, count).ToList();

    public static Sprite Sprite(string name) => UnityEngine.Sprite.Blank(name);

    public static List<Sprite> Sprites(params string[] names) => names.Select(Sprite).ToList();

    /// <summary>A prefab asset: never woken, only cloned by Instantiate.</summary>
    public static GameObject Prefab(GameObject root)
    {
        FillAll(root);
        return EngineHost.MakePrefab(root);
    }

    /// <summary>Fills every script under root, as FillDefaults does.</summary>
    public static void FillAll(GameObject root)
    {
        foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true).ToList())
            if (mb.GetType().Assembly == typeof(GS).Assembly) FillDefaults(mb);
    }

    /// <summary>
    /// Gives a script's serialized fields what Unity's deserialization gives them when the scene
    /// leaves them empty: "" for strings, empty lists, new serializable objects. A null reference to
    /// an engine object (a text, a button, a panel, a sprite) is filled with a fresh object named
    /// after the field, under the script's object. References to scripts are left to the scene.
    /// </summary>
    public static void FillDefaults(MonoBehaviour script)
    {
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = f.GetValue(script);
                Type ft = f.FieldType;
                if (ft == typeof(string)) { if (value == null) f.SetValue(script, ""); }
                else if (ft.IsArray) { if (value == null) f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0)); }
                else if (typeof(IList).IsAssignableFrom(ft) && ft.IsGenericType) { if (value == null) f.SetValue(script, Activator.CreateInstance(ft)); }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                {
                    if ((UnityEngine.Object)value == null) f.SetValue(script, Fresh(ft, f.Name, script.gameObject));
                }
                else if (!ft.IsValueType && ft.IsSerializable && value == null && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(script, Activator.CreateInstance(ft));
            }
    }

    static object Fresh(Type type, string name, GameObject owner)
    {
        if (type == typeof(Sprite)) return Sprite(name);
        if (type == typeof(Font) || type == typeof(Material) || type == typeof(AudioClip) || type == typeof(Texture2D))
            return type == typeof(Texture2D) ? new Texture2D(1, 1) { name = name } : (UnityEngine.Object)Activator.CreateInstance(type);
        if (type.Assembly != typeof(GameObject).Assembly) return null;
        GameObject go = Obj(name, owner);
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return go;
        Component c = go.AddComponent(type);
        if (c is ScrollRect scroll) scroll.content = (RectTransform)Obj("Content", go).transform;
        return c;
    }
}
