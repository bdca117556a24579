// Stand-in for the LeanTween tween library (no registry serves it). Not the library's code: a plain
// replacement written for this project with the calls the game makes. Tweens run on the engine
// stand-in's frames (EngineHost.Frame calls LeanTween.update): each eases its value from where it starts
// to its target over its time, ping-pong loops run leg after leg, and the completion call follows the end.
// LTBezier, the library's curve class, stays in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInQuad, easeInOutQuad, easeOutCubic, easeInOutCubic, easeOutExpo, easeInElastic, easeOutElastic }

public class LTDescr
{
    internal GameObject m_target;
    internal float m_time, m_passed;
    internal Action<float> m_apply;
    internal Action m_onComplete;
    internal LeanTweenType m_ease = LeanTweenType.linear;
    internal int m_legsLeft = 1;
    internal bool m_pingPong, m_backwards;

    public LTDescr setEase(LeanTweenType ease) { m_ease = ease; return this; }
    /// <summary>Loops there and back, each leg taking the tween's time, forever unless setLoopCount says how many legs.</summary>
    public LTDescr setLoopPingPong() { m_pingPong = true; m_legsLeft = -1; return this; }
    public LTDescr setLoopCount(int legs) { m_legsLeft = legs; return this; }
    public LTDescr setOnComplete(Action onComplete) { m_onComplete = onComplete; return this; }

    internal static float Ease(LeanTweenType ease, float t)
    {
        const float c4 = 2 * Mathf.PI / 3;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
            case LeanTweenType.easeOutCubic: return 1 - Mathf.Pow(1 - t, 3);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
            case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case LeanTweenType.easeInElastic: return t <= 0 || t >= 1 ? t : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * c4);
            case LeanTweenType.easeOutElastic: return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * c4) + 1;
            default: return t;
        }
    }

    /// <summary>Advances by the frame's time; true once the tween has ended.</summary>
    internal bool Advance(float deltaTime)
    {
        m_passed += deltaTime;
        float ratio = m_time > 0 ? Mathf.Min(m_passed / m_time, 1) : 1;
        m_apply?.Invoke(Ease(m_ease, m_backwards ? 1 - ratio : ratio));
        if (ratio < 1) return false;
        if (m_legsLeft > 0) m_legsLeft--;
        if (m_pingPong && m_legsLeft != 0)
        {
            m_backwards = !m_backwards;
            m_passed = 0;
            return false;
        }
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> s_tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        var tween = new LTDescr { m_target = target, m_time = time, m_apply = apply };
        s_tweens.Add(tween);
        return tween;
    }

    static LTDescr Vector(GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> set) =>
        Add(target, time, t => set(from + (to - from) * t));

    static LTDescr Float(GameObject target, float from, float to, float time, Action<float> set) =>
        Add(target, time, t => set(from + (to - from) * t));

    public static LTDescr scale(GameObject target, Vector3 to, float time) =>
        Vector(target, target.transform.localScale, to, time, v => target.transform.localScale = v);

    public static LTDescr scaleY(GameObject target, float to, float time) =>
        Float(target, target.transform.localScale.y, to, time, y => { Vector3 s = target.transform.localScale; s.y = y; target.transform.localScale = s; });

    public static LTDescr move(GameObject target, Vector3 to, float time) =>
        Vector(target, target.transform.position, to, time, v => target.transform.position = v);

    public static LTDescr moveX(GameObject target, float to, float time) =>
        Float(target, target.transform.position.x, to, time, x => { Vector3 p = target.transform.position; p.x = x; target.transform.position = p; });

    public static LTDescr moveLocal(GameObject target, Vector3 to, float time) =>
        Vector(target, target.transform.localPosition, to, time, v => target.transform.localPosition = v);

    public static LTDescr moveLocalX(GameObject target, float to, float time) =>
        Float(target, target.transform.localPosition.x, to, time, x => target.transform.localPosition = new Vector3(x, target.transform.localPosition.y, target.transform.localPosition.z));

    public static LTDescr moveLocalY(GameObject target, float to, float time) =>
        Float(target, target.transform.localPosition.y, to, time, y => target.transform.localPosition = new Vector3(target.transform.localPosition.x, y, target.transform.localPosition.z));

    public static LTDescr rotate(GameObject target, Vector3 to, float time) =>
        Vector(target, target.transform.eulerAngles, to, time, v => target.transform.eulerAngles = v);

    public static LTDescr rotateLocal(GameObject target, Vector3 to, float time) =>
        Vector(target, target.transform.localEulerAngles, to, time, v => target.transform.localEulerAngles = v);

    /// <summary>Turns the short way round, as the library's rotateZ does: 330 to -30 stays put, 330 to 30 turns 60.</summary>
    public static LTDescr rotateZ(GameObject target, float to, float time) =>
        Float(target, target.transform.localEulerAngles.z, ClosestRot(target.transform.localEulerAngles.z, to), time, z => { Vector3 e = target.transform.localEulerAngles; e.z = z; target.transform.localEulerAngles = e; });

    static float ClosestRot(float from, float to) => from + ((to - from) % 360 + 540) % 360 - 180;

    /// <summary>Fades the alpha of the object's colour: a sprite's, a UI graphic's, or else its renderer material's.</summary>
    public static LTDescr alpha(GameObject target, float to, float time)
    {
        SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
        Graphic graphic = target.GetComponent<Graphic>();
        Renderer renderer = target.GetComponent<Renderer>();
        float from = sprite != null ? sprite.color.a : graphic != null ? graphic.color.a : renderer != null ? renderer.material.color.a : 1;
        return Float(target, from, to, time, a =>
        {
            if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
            else if (graphic != null) graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, a);
            else if (renderer != null) { Color c = renderer.material.color; renderer.material.color = new Color(c.r, c.g, c.b, a); }
        });
    }

    public static LTDescr delayedCall(float delay, Action callback) => Add(null, delay, null).setOnComplete(callback);

    public static void cancel(GameObject target) { s_tweens.RemoveAll(t => t.m_target == target && t.m_target != null); }

    /// <summary>Drops every tween.</summary>
    public static void reset() { s_tweens.Clear(); }

    /// <summary>Runs one frame of every tween with the engine's Time.deltaTime.</summary>
    public static void update()
    {
        foreach (LTDescr tween in s_tweens.ToList())
        {
            if (!s_tweens.Contains(tween)) continue;
            if (!ReferenceEquals(tween.m_target, null) && !tween.m_target) { s_tweens.Remove(tween); continue; }
            if (!tween.Advance(Time.deltaTime)) continue;
            s_tweens.Remove(tween);
            tween.m_onComplete?.Invoke();
        }
    }
}
