// Stand-in for the LeanTween plug-in (not LeanTween): the called tweens, advanced by the host's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed, linear, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
    static int nextId;
    public int id = ++nextId;
    internal GameObject target;
    internal float time;
    internal float passed;
    internal LeanTweenType loopType = LeanTweenType.once;
    internal int loopCount;          // cycles (legs for ping-pong) left; -1 forever; 0 not set
    internal bool backward;
    internal bool started;
    internal Action onComplete;
    internal Action init;            // reads the start value on the first frame
    internal Action<float> apply;    // 0..1 along from -> to

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    // n <= 0 means forever.
    public LTDescr setLoopPingPong(int loops = -1) { loopType = LeanTweenType.pingPong; loopCount = loops <= 0 ? -1 : loops * 2; return this; }
    public LTDescr setLoopClamp(int loops = -1) { loopType = LeanTweenType.clamp; loopCount = loops <= 0 ? -1 : loops; return this; }
    public LTDescr setLoopCount(int loops)
    {
        if (loopType == LeanTweenType.once) loopType = LeanTweenType.clamp;
        loopCount = loops <= 0 ? -1 : loops;
        return this;
    }
    // Any type but once loops (forever unless a count was set), as in LeanTween.
    public LTDescr setLoopType(LeanTweenType type) { loopType = type; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        // Tweens advance only when the host raises OnFrame with its frame time. LeanTween drives
        // them from the Update of its own MonoBehaviour instead.
        Host.OnFrame += Update;
        Host.OnReset += () => tweens.Clear();
    }

    // Tweens in progress (host/tests).
    public static int tweenCount { get { return tweens.Count; } }

    static LTDescr Add(GameObject go, float time, Action init, Action<float> apply)
    {
        var d = new LTDescr { target = go, time = time, init = init, apply = apply };
        tweens.Add(d);
        return d;
    }

    static void Update(float dt)
    {
        foreach (var d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (!d.target) { tweens.Remove(d); continue; }
            try { Advance(d, dt); }
            catch (Exception e) { tweens.Remove(d); Host.Report(e); }
        }
    }

    static void Advance(LTDescr d, float dt)
    {
        if (!d.started) { d.started = true; d.init(); }
        d.passed += dt;
        float r = d.time <= 0 ? 1f : Math.Min(1f, d.passed / d.time);
        d.apply(d.backward ? 1f - r : r);
        if (r < 1f) return;
        bool once = d.loopType == LeanTweenType.once || d.loopCount == 1;
        if (once)
        {
            tweens.Remove(d);
            d.onComplete?.Invoke();
            return;
        }
        if (d.loopCount > 1) d.loopCount--;
        d.passed = d.time <= 0 ? 0 : d.passed - d.time;
        if (d.loopType == LeanTweenType.pingPong) d.backward = !d.backward;
    }

    public static void cancel(GameObject go)
    {
        tweens.RemoveAll(d => d.target == go);
    }
    public static void cancel(RectTransform rt) { if (rt != null) cancel(rt.gameObject); }

    // Alpha of the object's CanvasGroup, or else of the Graphics on it and under it.
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        float from = 1f;
        return Add(go, time, () => from = GetAlpha(go), r => SetAlpha(go, from + (to - from) * r));
    }
    public static LTDescr alpha(RectTransform rt, float to, float time) { return alpha(rt.gameObject, to, time); }

    static float GetAlpha(GameObject go)
    {
        var g = go.GetComponent<CanvasGroup>();
        if (g != null) return g.alpha;
        var gr = go.GetComponent<Graphic>();
        return gr != null ? gr.color.a : 1f;
    }

    static void SetAlpha(GameObject go, float a)
    {
        var g = go.GetComponent<CanvasGroup>();
        if (g != null) { g.alpha = a; return; }
        foreach (var gr in go.GetComponentsInChildren<Graphic>(true))
        {
            var c = gr.color; c.a = a; gr.color = c;
        }
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        var t = go.transform; Vector3 from = default;
        return Add(go, time, () => from = t.localScale, r => t.localScale = Vector3.LerpUnclamped(from, to, r));
    }
    public static LTDescr scale(RectTransform rt, Vector3 to, float time) { return scale(rt.gameObject, to, time); }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        var t = go.transform; Vector3 from = default;
        return Add(go, time, () => from = t.localPosition, r => t.localPosition = Vector3.LerpUnclamped(from, to, r));
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        var t = go.transform; float from = 0;
        return Add(go, time, () => from = t.localPosition.x, r => { var p = t.localPosition; p.x = from + (to - from) * r; t.localPosition = p; });
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        var t = go.transform; float from = 0;
        return Add(go, time, () => from = t.localPosition.y, r => { var p = t.localPosition; p.y = from + (to - from) * r; t.localPosition = p; });
    }

    // On a RectTransform LeanTween moves the anchored position, which is the local position here.
    public static LTDescr moveY(RectTransform rt, float to, float time) { return moveLocalY(rt.gameObject, to, time); }

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
    {
        var t = go.transform; Vector3 from = default;
        return Add(go, time, () => from = t.localEulerAngles, r => t.localEulerAngles = from + axis * (add * r));
    }

    public static LTDescr size(RectTransform rt, Vector2 to, float time)
    {
        Vector2 from = default;
        return Add(rt.gameObject, time, () => from = rt.sizeDelta, r => rt.sizeDelta = from + (to - from) * r);
    }
}
