// Stand-in for the Unity engine (not Unity itself): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. The lifecycle and the frame loop behind them are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public virtual string name { get; set; }

    // False for null and for destroyed objects.
    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

    public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject);

    // Immediate: OnDisable, OnDestroy, then detached.
    public static void Destroy(Object obj) => Engine.Destroy(obj);

    public static void DontDestroyOnLoad(Object target) { }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();

    public Transform transform { get; internal set; }
    public bool activeSelf { get; internal set; } = true;
    public GameObject gameObject => this;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, true) { }

    internal GameObject(string name, bool withTransform)
    {
        this.name = name;
        if (withTransform) Attach(transform = new Transform());
        Engine.objects.Add(this);
    }

    internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

    public bool activeInHierarchy
        => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (value == activeSelf || destroyed) return;
        bool before = activeInHierarchy;
        activeSelf = value;
        if (before != activeInHierarchy) Engine.Propagate(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Awake and OnEnable run at once on an object active in hierarchy. RectTransform replaces the Transform.
    public Component AddComponent(Type componentType)
    {
        if (componentType == typeof(Transform)) return transform;
        if (componentType == typeof(RectTransform)) return ReplaceTransform();
        var c = (Component)Activator.CreateInstance(componentType, true);
        Attach(c);
        if (c is Behaviour b)
        {
            Engine.behaviours.Add(b);
            Engine.Refresh(b);
        }
        return c;
    }

    RectTransform ReplaceTransform()
    {
        if (transform is RectTransform rt) return rt;
        var old = transform;
        var r = new RectTransform
        {
            gameObject = this, localPosition = old.localPosition, localRotation = old.localRotation,
            localScale = old.localScale, m_parent = old.m_parent,
        };
        r.children.AddRange(old.children);
        foreach (var child in r.children) child.m_parent = r;
        if (old.m_parent != null) old.m_parent.children[old.m_parent.children.IndexOf(old)] = r;
        components[components.IndexOf(old)] = r;
        transform = r;
        old.destroyed = true;
        return r;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components)
            if (c is T t) return t;
        return default;
    }

    // Self first, then depth first through active children.
    public T GetComponentInChildren<T>()
    {
        T found = GetComponent<T>();
        if (found != null) return found;
        foreach (var child in transform.children)
        {
            if (!child.gameObject.activeSelf) continue;
            found = child.gameObject.GetComponentInChildren<T>();
            if (found != null) return found;
        }
        return default;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject != null ? gameObject.name : base.name;
        set { if (gameObject != null) gameObject.name = value; else base.name = value; }
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class Behaviour : Component
{
    // Awake done, Start done, OnEnable called last (not OnDisable).
    internal bool awoken, started, isOn;
}

public class MonoBehaviour : Behaviour
{
    // Runs the routine at once up to its first yield; not started on an inactive object.
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public void StopAllCoroutines() => Engine.StopCoroutines(this);

    // Calls the named method (private too) after that many seconds of frame time.
    public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time);
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal double resumeAt;   // frame time to wait for (WaitForSeconds)
    internal int frame;         // frame of the last yield: resumes on a later frame
    internal bool done;
    internal Coroutine() { }
}

// World position = parent's world position + localPosition (no parent rotation or scale).
public class Transform : Component
{
    internal Transform m_parent;
    internal List<Transform> children = new();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Vector3 position
    {
        get => m_parent == null ? localPosition : m_parent.position + localPosition;
        set => localPosition = m_parent == null ? value : value - m_parent.position;
    }

    public Transform parent { get => m_parent; }

    // Keeps localPosition; OnEnable/OnDisable follow a change of activeInHierarchy.
    public void SetParent(Transform parent)
    {
        if (parent == m_parent) return;
        m_parent?.children.Remove(this);
        m_parent = parent;
        parent?.children.Add(this);
        Engine.Propagate(gameObject);
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
    public Vector2 sizeDelta;
}
