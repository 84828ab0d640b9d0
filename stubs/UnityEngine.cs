// Stand-in for the Unity engine: what the scripts call, and Host for the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class Object
{
    public string name;
    public override string ToString() => name;
    /// <summary>
    /// Only null is false here; Unity also treats destroyed objects as false.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;
}

public class GameObject : Object
{
    internal static List<GameObject> All = new();
    internal List<Component> Parts = new();
    public string tag;
    public Transform transform;
    public bool activeSelf = true;
    public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name) { this.name = name; All.Add(this); transform = AddComponent<Transform>(); }
    /// <summary>
    /// Only sets the flag; OnEnable or OnDisable runs at the next Host.Frame, whereas Unity calls
    /// them during SetActive.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; Parts.Add(c); return c; }
    public T GetComponent<T>() => Parts.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Inactive objects match here too; Unity returns only active ones.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => All.Find(g => g.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    /// <summary>
    /// Includes inactive children, unlike Unity's default, which skips them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.Parts.OfType<T>().Concat(GameObject.All
        .Where(g => g.transform.parent == transform).SelectMany(g => g.transform.GetComponentsInChildren<T>())).ToArray();
}

public class Transform : Component
{
    public Transform parent;
    public void SetParent(Transform p) => parent = p;
}

public class Behaviour : Component { public bool enabled = true; }

public class Camera : Behaviour { public int cullingMask = -1; }

public class MonoBehaviour : Behaviour
{
    internal bool m_Live, m_Started;

    public Coroutine StartCoroutine(IEnumerator routine) => new(routine);

    internal void Call(string message)
    {
        if (GetType().GetMethod(message, Host.Own)?.Invoke(this, null) is IEnumerator routine) StartCoroutine(routine);
    }
}

public class Coroutine
{
    internal static List<Coroutine> Running = new();
    internal IEnumerator m_Routine;
    internal bool m_Done;

    internal Coroutine(IEnumerator routine) { m_Routine = routine; Running.Add(this); Step(); }

    internal void Step()
    {
        if (!m_Done && m_Routine.Current is not Coroutine { m_Done: false }) m_Done = !m_Routine.MoveNext();
    }
}

public static class Time { public static float time; }

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Log("Warning: " + message);
}

public static class LayerMask
{
    static string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Avatars" };
    public static int NameToLayer(string layerName) => Array.IndexOf(Layers, layerName);
}

public static class Application { public static void Quit() => Console.WriteLine("Application quits"); }

public static class Host
{
    internal const BindingFlags Own = BindingFlags.Instance | BindingFlags.NonPublic;

    public static void Frame(float deltaTime)
    {
        Time.time += deltaTime;
        var scripts = GameObject.All.SelectMany(g => g.Parts.OfType<MonoBehaviour>()).ToList();
        foreach (var s in scripts)
            if (s.m_Live != (s.enabled && s.gameObject.activeInHierarchy))
                s.Call((s.m_Live = !s.m_Live) ? "OnEnable" : "OnDisable");
        foreach (var s in scripts.Where(s => s.m_Live && !s.m_Started)) { s.m_Started = true; s.Call("Start"); }
        foreach (var s in scripts.Where(s => s.m_Live)) s.Call("Update");
        Coroutine.Running.ToList().ForEach(c => c.Step());
        Coroutine.Running.RemoveAll(c => c.m_Done);
    }

    public static void SetField(object target, string field, object value) => target.GetType().GetField(field, Own).SetValue(target, value);
}

