// Stand-in for the LeanTween tween library. Tweens advance every frame from the engine's loop, on scaled
// time unless setIgnoreTimeScale(true), eased by their curve; they call onUpdate with the value each frame
// and onComplete once at the end. move, rotate and color act on the transform or the Image.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInQuad,
    easeInCubic,
    easeOutSine,
    easeInBack
}

public class LTDescr
{
    internal GameObject target;
    internal float from, to, duration, passed;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal LeanTweenType ease;
    internal bool ignoreTimeScale;

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }

    internal float Eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2 - t);
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case LeanTweenType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
            default: return t;
        }
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => Add(gameObject, from, to, time, null);

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, from, to, time, callOnUpdate);

    /// <summary>Moves the local position.</summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 start = rectTrans.localPosition;
        return Add(rectTrans.gameObject, 0, 1, time, t => rectTrans.localPosition = Vector3.LerpUnclamped(start, to, t));
    }

    /// <summary>Turns the Euler angles to the given ones.</summary>
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 start = gameObject.transform.eulerAngles;
        return Add(gameObject, 0, 1, time, t => gameObject.transform.eulerAngles = Vector3.LerpUnclamped(start, to, t));
    }

    /// <summary>Changes the colour of the object's Image.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Image image = rectTrans.GetComponent<Image>();
        Color start = image.color;
        return Add(rectTrans.gameObject, 0, 1, time, t => image.color = Color.Lerp(start, to, t));
    }

    /// <summary>Drops the object's tweens without completing them.</summary>
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(d => ReferenceEquals(d.target, gameObject));

    static LTDescr Add(GameObject gameObject, float from, float to, float time, Action<float> onUpdate)
    {
        LTDescr d = new LTDescr { target = gameObject, from = from, to = to, duration = time, onUpdate = onUpdate };
        tweens.Add(d);
        return d;
    }

    /// <summary>One frame of every tween; a tween whose object was destroyed is dropped.</summary>
    internal static void Advance()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
                continue;
            if (d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            d.passed += d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float ratio = d.duration <= 0 ? 1 : Mathf.Clamp01(d.passed / d.duration);
            d.onUpdate?.Invoke(d.from + (d.to - d.from) * d.Eased(ratio));
            if (ratio >= 1 && tweens.Remove(d))
                d.onComplete?.Invoke();
        }
    }
}
