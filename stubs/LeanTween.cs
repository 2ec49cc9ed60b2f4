// Stand-in for LeanTween: tweens of position, scale, rotation, alpha and values, advanced every frame with their easing.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TweenAction { MOVE, MOVE_X, MOVE_Y, MOVE_LOCAL_X, MOVE_LOCAL_Y, MOVE_SPLINE, SCALE, SCALE_X, SCALE_Y, SCALE_Z, ROTATE_Y, ROTATE_Z, ALPHA, CALLBACK }

public enum LeanTweenType
{
    notUsed, linear, once, pingPong, easeInQuad, easeInSine, easeOutSine, easeInOutSine, easeOutCubic, easeOutQuint,
    easeInExpo, easeOutExpo, easeInBack, easeOutBack, easeInOutBack, easeInBounce, easeOutBounce, easeInOutBounce
}

public class LTSpline
{
    public Vector3[] pts;

    public LTSpline(Vector3[] pts) { this.pts = pts; }

    // Catmull-Rom through pts[1]..pts[n-2]; the first and last points only shape the ends.
    internal Vector3 point(float ratio)
    {
        // Each section gets an equal share of the ratio whatever its length, so longer sections
        // are crossed faster. LeanTween's LTSpline by default moves at constant speed along the
        // path.
        int sections = pts.Length - 3;
        float t = Mathf.Clamp01(ratio) * sections;
        int i = Math.Min((int)t, sections - 1);
        float u = t - i;
        Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
    }
}

public class LTDescr
{
    public Transform trans;
    public TweenAction type;
    public Action<float> onUpdateFloat;
    internal Vector3 from, to;
    internal LTSpline spline;
    internal bool done;
    Action<float, object> onUpdateFloatObject;
    object onUpdateParam;
    Action onComplete;
    LeanTweenType ease = LeanTweenType.linear;
    float time, passed, delay, direction = 1;
    int loopCount;
    bool pingPong, hasFrom, started;

    internal LTDescr(GameObject go, TweenAction type, Vector3 to, float time)
    {
        trans = go.transform; this.type = type; this.to = to; this.time = time;
    }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; if (loopCount == 0) loopCount = -1; return this; }
    public LTDescr setRepeat(int repeat) { loopCount = repeat; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }

    public LTDescr setOnUpdate(Action<float, object> onUpdate, object onUpdateParam)
    {
        onUpdateFloatObject = onUpdate; this.onUpdateParam = onUpdateParam; return this;
    }

    internal void Update(float dt)
    {
        if (trans == null) { done = true; return; }
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
        }
        if (!started) { started = true; Init(); }
        passed += dt * direction;
        bool finished = direction > 0 ? passed >= time - 1e-4f : passed <= 1e-4f;
        if (finished) passed = direction > 0 ? time : 0;
        Apply(time > 0 ? passed / time : (direction > 0 ? 1 : 0));
        if (!finished || done) return;
        if (loopCount == 0 || loopCount == 1)
        {
            done = true;
            if (onComplete != null) onComplete();
            return;
        }
        if (loopCount > 0) loopCount--;
        if (pingPong) direction = -direction; else passed = 0;
    }

    void Init()
    {
        if (hasFrom || type == TweenAction.MOVE_SPLINE) return;
        Vector3 p = trans.position, l = trans.localPosition, s = trans.localScale, e = trans.eulerAngles;
        switch (type)
        {
            case TweenAction.MOVE: from = p; break;
            case TweenAction.MOVE_X: from.x = p.x; break;
            case TweenAction.MOVE_Y: from.x = p.y; break;
            case TweenAction.MOVE_LOCAL_X: from.x = l.x; break;
            case TweenAction.MOVE_LOCAL_Y: from.x = l.y; break;
            case TweenAction.SCALE: from = s; break;
            case TweenAction.SCALE_X: from.x = s.x; break;
            case TweenAction.SCALE_Y: from.x = s.y; break;
            case TweenAction.SCALE_Z: from.x = s.z; break;
            case TweenAction.ROTATE_Y: from.x = e.y; to.x = LeanTween.closestRot(from.x, to.x); break;
            case TweenAction.ROTATE_Z: from.x = e.z; to.x = LeanTween.closestRot(from.x, to.x); break;
            case TweenAction.ALPHA: from.x = LeanTween.Alpha(trans.gameObject); break;
        }
    }

    void Apply(float ratio)
    {
        float k = LeanTween.Ease(ease, ratio);
        Vector3 v = from + (to - from) * k;
        Vector3 p = trans.position, l = trans.localPosition, s = trans.localScale, e = trans.eulerAngles;
        switch (type)
        {
            case TweenAction.MOVE: trans.position = v; break;
            case TweenAction.MOVE_X: trans.position = new Vector3(v.x, p.y, p.z); break;
            case TweenAction.MOVE_Y: trans.position = new Vector3(p.x, v.x, p.z); break;
            case TweenAction.MOVE_LOCAL_X: trans.localPosition = new Vector3(v.x, l.y, l.z); break;
            case TweenAction.MOVE_LOCAL_Y: trans.localPosition = new Vector3(l.x, v.x, l.z); break;
            case TweenAction.MOVE_SPLINE: trans.position = spline.point(k); break;
            case TweenAction.SCALE: trans.localScale = v; break;
            case TweenAction.SCALE_X: trans.localScale = new Vector3(v.x, s.y, s.z); break;
            case TweenAction.SCALE_Y: trans.localScale = new Vector3(s.x, v.x, s.z); break;
            case TweenAction.SCALE_Z: trans.localScale = new Vector3(s.x, s.y, v.x); break;
            case TweenAction.ROTATE_Y: trans.eulerAngles = new Vector3(e.x, v.x, e.z); break;
            case TweenAction.ROTATE_Z: trans.eulerAngles = new Vector3(e.x, e.y, v.x); break;
            case TweenAction.ALPHA: LeanTween.SetAlpha(trans.gameObject, v.x); break;
        }
        if (onUpdateFloat != null) onUpdateFloat(v.x);
        if (onUpdateFloatObject != null) onUpdateFloatObject(v.x, onUpdateParam);
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool subscribed;

    internal static void ResetForHost() { tweens.Clear(); subscribed = false; }

    /// <summary>
    /// The argument is ignored and the tween list has no limit, whereas LeanTween sizes a fixed
    /// pool of tweens here.
    /// </summary>
    public static void init(int maxSimultaneousTweens) { }

    static LTDescr Add(GameObject go, TweenAction type, Vector3 to, float time)
    {
        // Tweens advance only when EngineHost.Engine raises OnFrame, by Time.deltaTime, whereas
        // LeanTween runs them from the Update of a hidden object it creates in the scene.
        if (!subscribed) { EngineHost.Engine.OnFrame += Update; subscribed = true; }
        var d = new LTDescr(go, type, to, time);
        tweens.Add(d);
        return d;
    }

    static void Update()
    {
        foreach (var d in tweens.ToArray())
            if (!d.done) d.Update(Time.deltaTime);
        tweens.RemoveAll(d => d.done);
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(go, TweenAction.MOVE, to, time); }
    public static LTDescr moveX(GameObject go, float to, float time) { return Add(go, TweenAction.MOVE_X, new Vector3(to, 0, 0), time); }
    public static LTDescr moveY(GameObject go, float to, float time) { return Add(go, TweenAction.MOVE_Y, new Vector3(to, 0, 0), time); }
    public static LTDescr moveLocalX(GameObject go, float to, float time) { return Add(go, TweenAction.MOVE_LOCAL_X, new Vector3(to, 0, 0), time); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { return Add(go, TweenAction.MOVE_LOCAL_Y, new Vector3(to, 0, 0), time); }
    public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(go, TweenAction.SCALE, to, time); }
    public static LTDescr rotateY(GameObject go, float to, float time) { return Add(go, TweenAction.ROTATE_Y, new Vector3(to, 0, 0), time); }
    public static LTDescr rotateZ(GameObject go, float to, float time) { return Add(go, TweenAction.ROTATE_Z, new Vector3(to, 0, 0), time); }
    public static LTDescr alpha(GameObject go, float to, float time) { return Add(go, TweenAction.ALPHA, new Vector3(to, 0, 0), time); }

    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        var d = Add(go, TweenAction.CALLBACK, new Vector3(to, 0, 0), time).setFrom(new Vector3(from, 0, 0));
        d.onUpdateFloat = callOnUpdate;
        return d;
    }

    public static LTDescr moveSpline(GameObject go, Vector3[] path, float time)
    {
        var d = Add(go, TweenAction.MOVE_SPLINE, Vector3.zero, time);
        d.spline = new LTSpline(path);
        return d;
    }

    public static bool isTweening(GameObject go)
    {
        return tweens.Exists(d => !d.done && ReferenceEquals(d.trans, go.transform));
    }

    public static void cancel(GameObject go)
    {
        foreach (var d in tweens)
            if (ReferenceEquals(d.trans, go.transform)) d.done = true;
    }

    internal static float closestRot(float from, float to)
    {
        float minusWhole = to - 360, plusWhole = to + 360;
        float toDiff = Math.Abs(to - from), minusDiff = Math.Abs(minusWhole - from), plusDiff = Math.Abs(plusWhole - from);
        if (toDiff < minusDiff && toDiff < plusDiff) return to;
        return minusDiff < plusDiff ? minusWhole : plusWhole;
    }

    /// <summary>
    /// Alpha is read only from a 2D Toolkit sprite or text mesh or a TextMeshPro, and is 1 when
    /// none of them is present, whereas LeanTween's alpha works on the colour of the renderer's
    /// material.
    /// </summary>
    internal static float Alpha(GameObject go)
    {
        var s = go.GetComponent<tk2dBaseSprite>(); if (s != null) return s.color.a;
        var t = go.GetComponent<tk2dTextMesh>(); if (t != null) return t.color.a;
        var m = go.GetComponent<TMPro.TextMeshPro>(); return m != null ? m.color.a : 1f;
    }

    internal static void SetAlpha(GameObject go, float a)
    {
        var s = go.GetComponent<tk2dBaseSprite>(); if (s != null) s.color.a = a;
        var t = go.GetComponent<tk2dTextMesh>(); if (t != null) t.color.a = a;
        var m = go.GetComponent<TMPro.TextMeshPro>(); if (m != null) m.color.a = a;
    }

    internal static float Ease(LeanTweenType ease, float t)
    {
        const float s = 1.70158f, s2 = s * 1.525f, hp = Mathf.PI / 2;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * hp);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * hp);
            case LeanTweenType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
            case LeanTweenType.easeOutCubic: t -= 1; return t * t * t + 1;
            case LeanTweenType.easeOutQuint: t -= 1; return t * t * t * t * t + 1;
            case LeanTweenType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
            case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
            case LeanTweenType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
            case LeanTweenType.easeInOutBack:
                t *= 2;
                if (t < 1) return 0.5f * (t * t * ((s2 + 1) * t - s2));
                t -= 2; return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
            case LeanTweenType.easeInBounce: return 1 - Bounce(1 - t);
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
    }
}
