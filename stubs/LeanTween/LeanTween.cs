// Stand-in for the LeanTween tweening library: the calls the game makes (move, scale, alpha,
// value, delayed calls, sequences, cancel), run each frame by a hidden runner object with the
// ease curves the game names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeOutBounce,
    clamp
}

public class LTDescr
{
    private static int _nextId;

    internal GameObject Target;
    internal Func<Vector3> Getter;
    internal Action<Vector3> Setter;
    internal Vector3 From;
    internal Vector3 To;
    internal bool HasFrom;
    internal bool Started;
    internal float Duration;
    internal float Delay;
    internal float Elapsed;
    internal LeanTweenType Ease = LeanTweenType.linear;
    internal Action OnComplete;
    internal bool Done;

    public int id { get; } = ++_nextId;

    public LTDescr setEase(LeanTweenType easeType)
    {
        Ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        Delay = delay;
        return this;
    }

    public LTDescr setFrom(Vector3 from)
    {
        From = from;
        HasFrom = true;
        return this;
    }

    public LTDescr setFrom(float from) { return setFrom(new Vector3(from, 0f, 0f)); }

    public LTDescr setOnComplete(Action onComplete)
    {
        OnComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam = null)
    {
        OnComplete = () => onComplete(onCompleteParam);
        return this;
    }

    /// <summary>
    /// Moves the tween on by a frame; true once it has finished.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        if (Done)
            return true;
        if (Target != null && !Target)
            return Done = true;
        if (Delay > 0f)
        {
            Delay -= deltaTime;
            if (Delay > 0f)
                return false;
            deltaTime = -Delay;
        }
        if (!Started)
        {
            Started = true;
            if (!HasFrom && Getter != null)
                From = Getter();
        }
        Elapsed += deltaTime;
        var t = Duration <= 0f ? 1f : Mathf.Clamp01(Elapsed / Duration);
        Setter?.Invoke(Vector3.LerpUnclamped(From, To, LeanTween.Evaluate(Ease, t)));
        if (t < 1f)
            return false;
        Done = true;
        OnComplete?.Invoke();
        return true;
    }
}

public class LTSeq
{
    private float _time;
    private readonly LTDescr _handle;

    internal LTSeq()
    {
        _handle = LeanTween.Add(new LTDescr { Duration = 0f });
    }

    public int id { get { return _handle.id; } }

    /// <summary>
    /// The tween starts when everything appended before it has run.
    /// </summary>
    public LTSeq append(LTDescr tween)
    {
        tween.Delay += _time;
        LeanTween.Group(tween, _handle);
        _time += tween.Delay - _time + tween.Duration;
        return this;
    }

    public LTSeq append(float delay)
    {
        _time += delay;
        return this;
    }

    public LTSeq append(Action callback)
    {
        var call = LeanTween.Add(new LTDescr { Delay = _time, OnComplete = callback });
        LeanTween.Group(call, _handle);
        return this;
    }
}

public static class LeanTween
{
    /// <summary>
    /// This list grows without limit, whereas LeanTween itself keeps a fixed pool of tweens (400
    /// unless LeanTween.init sets another size) and reports an error when the pool runs out.
    /// </summary>
    private static readonly List<LTDescr> Tweens = new List<LTDescr>();
    private static readonly Dictionary<LTDescr, LTDescr> Groups = new Dictionary<LTDescr, LTDescr>();
    private static LeanTweenRunner _runner;

    /// <summary>
    /// The hidden object whose Update runs the tweens.
    /// </summary>
    private class LeanTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            foreach (var tween in Tweens.ToArray())
                if (tween.Advance(Time.deltaTime))
                {
                    Tweens.Remove(tween);
                    Groups.Remove(tween);
                }
        }

        private void OnDestroy()
        {
            Tweens.Clear();
            Groups.Clear();
        }
    }

    internal static LTDescr Add(LTDescr tween)
    {
        if (!_runner)
        {
            var runnerObject = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(runnerObject);
            _runner = runnerObject.AddComponent<LeanTweenRunner>();
        }
        Tweens.Add(tween);
        return tween;
    }

    internal static void Group(LTDescr tween, LTDescr handle) { Groups[tween] = handle; }

    private static LTDescr Vector(GameObject target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float time)
    {
        return Add(new LTDescr { Target = target, Getter = getter, Setter = setter, To = to, Duration = time });
    }

    private static LTDescr Float(GameObject target, Func<float> getter, Action<float> setter, float to, float time)
    {
        return Vector(target, () => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Vector(gameObject, () => t.localPosition, v => t.localPosition = v, to, time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Float(gameObject, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Float(gameObject, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Vector(gameObject, () => t.localScale, v => t.localScale = v, to, time);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Float(gameObject, () => from, callOnUpdate, to, time).setFrom(from);
    }

    /// <summary>
    /// The alpha of the UI graphics on the object.
    /// </summary>
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        var graphics = rectTransform.GetComponents<Graphic>();
        return Float(rectTransform.gameObject, () => graphics.Length > 0 ? graphics[0].color.a : 1f, a =>
        {
            foreach (var graphic in graphics)
            {
                var color = graphic.color;
                color.a = a;
                graphic.color = color;
            }
        }, to, time);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Float(canvasGroup.gameObject, () => canvasGroup.alpha, a => canvasGroup.alpha = a, to, time);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(new LTDescr { Target = gameObject, Delay = delayTime, OnComplete = callback });
    }

    public static LTSeq sequence() { return new LTSeq(); }

    public static bool isTweening(GameObject gameObject) { return Tweens.Any(t => t.Target == gameObject && !t.Done); }

    public static bool isTweening(int id) { return Tweens.Any(t => t.id == id && !t.Done); }

    public static void cancel(GameObject gameObject)
    {
        foreach (var tween in Tweens.Where(t => t.Target == gameObject).ToArray())
            Remove(tween);
    }

    public static void cancel(RectTransform rectTransform) { cancel(rectTransform.gameObject); }

    /// <summary>
    /// A tween by its id, or a whole sequence by the sequence's id.
    /// </summary>
    public static void cancel(int id)
    {
        foreach (var tween in Tweens.Where(t => t.id == id || Groups.TryGetValue(t, out var handle) && handle.id == id).ToArray())
            Remove(tween);
    }

    public static void cancelAll(bool callComplete = false)
    {
        foreach (var tween in Tweens.ToArray())
        {
            Remove(tween);
            if (callComplete)
                tween.OnComplete?.Invoke();
        }
    }

    private static void Remove(LTDescr tween)
    {
        tween.Done = true;
        Tweens.Remove(tween);
        Groups.Remove(tween);
    }

    internal static float Evaluate(LeanTweenType ease, float t)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            case LeanTweenType.easeInBack: return (back + 1f) * t * t * t - back * t * t;
            case LeanTweenType.easeOutBack: return 1f + (back + 1f) * Mathf.Pow(t - 1f, 3f) + back * Mathf.Pow(t - 1f, 2f);
            case LeanTweenType.easeInOutBack:
                const float s = back * 1.525f;
                return t < 0.5f
                    ? Mathf.Pow(2f * t, 2f) * ((s + 1f) * 2f * t - s) / 2f
                    : (Mathf.Pow(2f * t - 2f, 2f) * ((s + 1f) * (t * 2f - 2f) + s) + 2f) / 2f;
            case LeanTweenType.easeOutBounce:
                const float n = 7.5625f;
                const float d = 2.75f;
                if (t < 1f / d) return n * t * t;
                if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                t -= 2.625f / d;
                return n * t * t + 0.984375f;
            default: return t;
        }
    }
}
