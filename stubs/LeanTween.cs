// Stand-in for LeanTween (not the real LeanTween): real tweens of a GameObject's transform, advanced on
// Engine.Frame, landing exactly on their target at their time and then calling onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad }

public class LTDescr
{
    internal GameObject gameObject;
    internal float time;
    internal double start;
    internal Func<Action<float>> begin;   // reads the start value on the first update and gives the setter
    internal Action<float> apply;
    internal Action onComplete;
    internal LeanTweenType ease;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new();

    static LeanTween()
    {
        Engine.Frame += Advance;
        Engine.Resetting += () => tweens.Clear();
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
        => Add(gameObject, time, tr => { var from = tr.position; return t => tr.position = Vector3.Lerp(from, to, t); });

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
        => Add(gameObject, time, tr => { var from = tr.localPosition; return t => tr.localPosition = Vector3.Lerp(from, to, t); });

    // Tweens the local euler angles to the given ones.
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
        => Add(gameObject, time, tr => { var from = tr.localRotation.eulerAngles; return t => tr.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t)); });

    // Adds degrees about the axis to the local euler angles.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
        => Add(gameObject, time, tr => { var from = tr.localRotation.eulerAngles; return t => tr.localRotation = Quaternion.Euler(from + axis * (add * t)); });

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
        => Add(gameObject, time, tr => { var from = tr.localScale; return t => tr.localScale = Vector3.Lerp(from, to, t); });

    // World position on a Catmull-Rom path through the inner points (first and last are control points only).
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        var p = (Vector3[])to.Clone();
        return Add(gameObject, time, tr => t => tr.position = t >= 1f ? p[p.Length - 2] : Spline(p, t));
    }

    static Vector3 Spline(Vector3[] p, float t)
    {
        int segments = p.Length - 3;
        if (segments < 1) return p[p.Length - 2];
        float u = t * segments;
        int i = Math.Min((int)u, segments - 1);
        u -= i;
        Vector3 p0 = p[i], p1 = p[i + 1], p2 = p[i + 2], p3 = p[i + 3];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
            + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    static LTDescr Add(GameObject go, float time, Func<Transform, Action<float>> begin)
    {
        var d = new LTDescr { gameObject = go, time = time, start = Engine.now, begin = () => begin(go.transform) };
        tweens.Add(d);
        return d;
    }

    // Progress is the frame time since the tween was made; tweens on destroyed objects are dropped.
    static void Advance()
    {
        foreach (var d in tweens.ToArray())
        {
            if (!d.gameObject)
            {
                tweens.Remove(d);
                continue;
            }
            d.apply ??= d.begin();
            double elapsed = Engine.now - d.start;
            if (elapsed + 1e-6 < d.time)
            {
                float t = (float)(elapsed / d.time);
                d.apply(d.ease == LeanTweenType.easeInQuad ? t * t : t);
                continue;
            }
            tweens.Remove(d);
            d.apply(1f);
            try { d.onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }
}
