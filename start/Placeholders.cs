using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's stand-in for what a scene or prefab would hold: each unset serialized reference of a
/// script is set to a blank object of its type, recursively, before the script is awoken.
/// </summary>
public static class Placeholders
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    const int MaxDepth = 4;

    /// <summary>A new object holding these scripts, filled, then made active (so awoken) under parent.</summary>
    public static GameObject Create(string name, Transform parent, params Type[] scripts)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in scripts) Fill(go.AddComponent(t), 0);
        go.SetActive(true);
        return go;
    }

    /// <summary>Sets a serialized field, as the scene's saved value would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo f = type.GetField(field, Fields);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>Sets each unset serialized field of target; arrays stay as the script made them.</summary>
    public static void Fill(object target, int depth)
    {
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object) && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo f in type.GetFields(Fields))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), true)) continue;
                object value = f.GetValue(target);
                if (value is UnityEngine.Object o ? o != null : value != null) continue;
                object blank = Blank(f.FieldType, target as Component, depth);
                if (blank != null) f.SetValue(target, blank);
            }
        }
    }

    /// <summary>A child object holding a script of the type, set up by setup(), filled, then made active (so awoken).</summary>
    public static Component Child(Transform parent, Type type, int depth, Action<Component> setup = null)
    {
        // The scripts' objects sit in a canvas, as UI graphics need: a RectTransform.
        var go = new GameObject(type.Name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        Component script = go.AddComponent(type);
        setup?.Invoke(script);
        Fill(script, depth);
        go.SetActive(true);
        return script;
    }

    static object Blank(Type type, Component owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType && !type.IsAbstract) return Activator.CreateInstance(type);
        if (depth >= MaxDepth) return null;
        if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
        {
            var go = new GameObject(type.Name);
            if (type == typeof(RectTransform)) go.AddComponent<RectTransform>();
            if (owner != null) go.transform.SetParent(owner.transform, false);
            return type == typeof(GameObject) ? (object)go : go.transform;
        }
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return Child(owner?.transform, type, depth + 1);
        if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) return ScriptableObject.CreateInstance(type);
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
        {
            object plain = Activator.CreateInstance(type);
            Fill(plain, depth + 1);
            return plain;
        }
        return null;
    }
}
