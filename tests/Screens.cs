using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Screens as a scene or prefab holds them: the arrays the script indexes set, the rest blank.</summary>
static class Screens
{
    public static T Create<T>(Action<T> arrays, bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.SetActive(false);
        T script = go.AddComponent<T>();
        arrays(script);
        Placeholders.Fill(script, 0);
        go.SetActive(active);
        return script;
    }

    public static T[] Blanks<T>(int count, params Type[] more) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Placeholders.Create(typeof(T).Name + i, new GameObject("Parent" + i).transform, more.Prepend(typeof(T)).Prepend(typeof(RectTransform)).Distinct().ToArray()).GetComponent<T>()).ToArray();
    }

    /// <summary>The second launch reaches the menu, where the screens live.</summary>
    public static void Menu(Func<string> launch)
    {
        launch();
        Assert.Equal("Menu", launch());
    }

    public static GameObject[] Objects(int count)
    {
        return Enumerable.Range(0, count).Select(i => new GameObject("Object" + i)).ToArray();
    }

    /// <summary>A serializable row of a script's array, its references blank.</summary>
    public static T Row<T>(Action<T> arrays = null) where T : new()
    {
        T row = new T();
        arrays?.Invoke(row);
        Placeholders.Fill(row, 1);
        return row;
    }
}
