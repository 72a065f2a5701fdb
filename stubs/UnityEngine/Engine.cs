// Stand-in for the Unity engine (not Unity itself): the frame loop, lifecycle calls, coroutines, Invoke timers,
// trigger checks, Instantiate and Destroy. Engine is stand-in-only API that the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public static class Engine
{
    public static float FrameTime = 1f / 30f;
    public static event Action Frame;       // once a frame after the coroutines (LeanTween advances here)
    public static event Action Resetting;   // raised by Reset so stand-ins clear their static state

    const double Eps = 1e-6;
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static double now;
    internal static int frame;
    internal static readonly HashSet<GameObject> objects = new();
    internal static readonly List<Behaviour> behaviours = new();
    static readonly List<Coroutine> coroutines = new();
    static readonly List<Timer> timers = new();
    static List<Action> later = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    sealed class Timer { public MonoBehaviour owner; public string method; public double due; }

    // One frame: Later actions, Start, Update, coroutines, Frame, LateUpdate, triggers, Invoke timers, input edges.
    public static void Step()
    {
        frame++;
        now += FrameTime;
        Time.deltaTime = FrameTime;
        Input.BeginFrame();
        var queued = later;
        later = new();
        foreach (var a in queued)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }
        Tick(true, "Start");
        Tick(false, "Update");
        foreach (var c in coroutines.ToArray())
        {
            if (c.done) continue;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) StopCoroutines(c.owner);
            else if (c.frame < frame && now + Eps >= c.resumeAt) Advance(c);
        }
        Frame?.Invoke();
        Tick(false, "LateUpdate");
        CheckTriggers();
        foreach (var t in timers.ToArray())
        {
            if (now + Eps < t.due) continue;
            timers.Remove(t);
            if (!t.owner) continue;
            var m = Find(t.owner.GetType(), t.method, Type.EmptyTypes);
            if (m == null) Debug.LogError("Invoke: no method " + t.owner.GetType().Name + "." + t.method);
            Invoke(t.owner, m);
        }
        Input.EndFrame();
        behaviours.RemoveAll(b => b.destroyed);
    }

    // Start (once, for behaviours not started yet) or Update/LateUpdate (for started ones), in the order added.
    static void Tick(bool starting, string method)
    {
        foreach (var b in behaviours.ToArray())
            if (b.isOn && !b.destroyed && b.started != starting)
            {
                b.started = true;
                Call(b, method);
            }
    }

    public static void Run(float seconds)
    {
        double end = now + seconds;
        while (now + Eps < end) Step();
    }

    public static void Later(Action a) => later.Add(a);

    // Destroys every GameObject (no callbacks), clears coroutines, timers, Later queue, Resources, input, time
    // and the PlayerPrefs cache, then raises Resetting.
    public static void Reset()
    {
        foreach (var go in objects)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
        }
        objects.Clear();
        behaviours.Clear();
        coroutines.Clear();
        timers.Clear();
        later.Clear();
        touching.Clear();
        Resources.Clear();
        Input.Clear();
        PlayerPrefs.Unload();
        now = frame = 0;
        Resetting?.Invoke();
    }

    // ---- lifecycle ----

    static readonly Dictionary<(Type, string), MethodInfo> hooks = new();

    // Calls a lifecycle method found by name (private too; cached per type); OnTriggerEnter2D takes the other collider.
    static void Call(Behaviour b, string name, params object[] args)
    {
        var key = (b.GetType(), name);
        if (!hooks.TryGetValue(key, out var m))
            hooks[key] = m = Find(key.Item1, name, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(Collider2D) });
        Invoke(b, m, args);
    }

    static MethodInfo Find(Type t, string name, Type[] args)
    {
        for (; t != null && t != typeof(Behaviour); t = t.BaseType)
        {
            var m = t.GetMethod(name, All, null, args, null);
            if (m != null) return m;
        }
        return null;
    }

    // As in the engine, an exception in a script's callback is logged and the frame goes on.
    static void Invoke(object target, MethodInfo m, params object[] args)
    {
        if (m == null) return;
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
    }

    // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.
    internal static void Refresh(Behaviour b)
    {
        var go = b.gameObject;
        if (b.destroyed || go == null) return;
        if (!b.awoken && go.activeInHierarchy)
        {
            b.awoken = true;
            Call(b, "Awake");
        }
        bool on = !b.destroyed && go.activeInHierarchy;
        if (on != b.isOn)
        {
            b.isOn = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }
        if (!go.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb);
    }

    internal static void Propagate(GameObject go)
    {
        foreach (var c in go.components.ToArray())
            if (c is Behaviour b) Refresh(b);
        foreach (var child in go.transform.children.ToArray()) Propagate(child.gameObject);
    }

    static List<GameObject> Tree(GameObject go, List<GameObject> list)
    {
        list.Add(go);
        foreach (var child in go.transform.children) Tree(child.gameObject, list);
        return list;
    }

    // Immediate: OnDisable, then OnDestroy, on the behaviours of the object and its children; then detached.
    internal static void Destroy(Object obj)
    {
        if (!obj || obj is Transform) return;
        var comp = obj as Component;
        var all = obj is GameObject go ? Tree(go, new List<GameObject>()) : new List<GameObject>();
        var parts = new List<Component>();
        foreach (var g in all) parts.AddRange(g.components);
        if (comp != null) parts.Add(comp);
        foreach (var c in parts)
            if (c is Behaviour b && b.isOn)
            {
                b.isOn = false;
                Call(b, "OnDisable");
            }
        foreach (var c in parts)
        {
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            c.destroyed = true;
        }
        foreach (var g in all)
        {
            g.destroyed = true;
            objects.Remove(g);
        }
        obj.destroyed = true;
        comp?.gameObject?.components.Remove(comp);
        if (all.Count > 0) all[0].transform.SetParent(null);
    }

    // ---- coroutines and Invoke ----

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null) return null;
        if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
        {
            Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, routine = routine };
        coroutines.Add(c);
        Advance(c);
        return c;
    }

    // WaitForSeconds resumes after that much frame time; anything else resumes on the next frame.
    static void Advance(Coroutine c)
    {
        bool more;
        try { more = c.routine.MoveNext(); }
        catch (Exception e) { Debug.LogError(e); more = false; }
        if (!more || c.done)
        {
            c.done = true;
            coroutines.Remove(c);
            return;
        }
        c.frame = frame;
        c.resumeAt = c.routine.Current is WaitForSeconds w ? now + w.seconds : now;
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
        foreach (var c in coroutines)
            if (c.owner == owner) c.done = true;
        coroutines.RemoveAll(c => c.owner == owner);
    }

    internal static void AddTimer(MonoBehaviour owner, string method, float time)
        => timers.Add(new Timer { owner = owner, method = method, due = now + time });

    // ---- OnTriggerEnter2D on every behaviour of both objects when two active colliders begin to overlap ----

    static void CheckTriggers()
    {
        var cols = new List<Collider2D>();
        foreach (var b in behaviours)
            if (b is Collider2D col && b.isOn && !b.destroyed) cols.Add(col);
        var overlapping = new HashSet<(Collider2D, Collider2D)>();
        var entered = new List<(Collider2D, Collider2D)>();
        for (int i = 0; i < cols.Count; i++)
        {
            Vector3 p = cols[i].transform.position;
            for (int j = i + 1; j < cols.Count; j++)
            {
                Vector3 q = cols[j].transform.position;
                float dx = p.x - q.x, dy = p.y - q.y, r = cols[i].radius + cols[j].radius;
                if (dx * dx + dy * dy >= r * r) continue;
                overlapping.Add((cols[i], cols[j]));
                if (!touching.Contains((cols[i], cols[j]))) entered.Add((cols[i], cols[j]));
            }
        }
        touching = overlapping;
        foreach (var (a, b) in entered)
        {
            SendTrigger(a.gameObject, b);
            SendTrigger(b.gameObject, a);
        }
    }

    static void SendTrigger(GameObject go, Collider2D other)
    {
        foreach (var c in go.components.ToArray())
            if (c is Behaviour b && !b.destroyed) Call(b, "OnTriggerEnter2D", other);
    }

    // ---- Instantiate ----

    // Copies the hierarchy and its components (every instance field; [NonSerialized] ones left as constructed);
    // references into the tree, also in List/array fields and UnityEvent listeners, point at the copies.
    // The copy is at root, and lifecycle runs on it like on any new object.
    internal static GameObject Clone(GameObject root)
    {
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var pairs = new List<(Component from, Component to)>();
        foreach (var g in Tree(root, new List<GameObject>()))
        {
            var copy = new GameObject(g.name, false) { activeSelf = g.activeSelf };
            map[g] = copy;
            foreach (var c in g.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            copy.transform = (Transform)map[g.transform];
        }
        foreach (var (from, to) in pairs)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
            if (to is Behaviour b)
            {
                b.awoken = b.started = b.isOn = false;
                behaviours.Add(b);
            }
        }
        var top = (GameObject)map[root];
        top.transform.m_parent = null;
        Propagate(top);
        return top;
    }

    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null || v is string || v.GetType().IsValueType) return v;
        if (map.TryGetValue(v, out var mapped)) return mapped;
        var type = v.GetType();
        if (v is UnityEvent ev)
        {
            var copy = (UnityEvent)Activator.CreateInstance(type, true);
            foreach (var d in ev.calls)
                copy.calls.Add(d.Target != null && map.TryGetValue(d.Target, out var target)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, d.Method) : d);
            return copy;
        }
        if (v is Array a && a.Rank == 1)
        {
            var copy = Array.CreateInstance(type.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
            return copy;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var copy = (IList)Activator.CreateInstance(type);
            foreach (var e in (IList)v) copy.Add(Remap(e, map));
            return copy;
        }
        return v;
    }
}
