// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, TweenAlpha) and its
// TypewriterEffect: they move their values frame by frame while enabled. Written from the calls
// that the scripts in src/ make; not NGUI's code.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays while enabled; a Once tween ends at its end value, disables itself and runs onFinished.
/// Play restarts a tween that is off or already at its end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    float direction = 1;

    bool AtEnd
    {
        get { return direction > 0 ? factor >= 1 : factor <= 0; }
    }

    void OnEnable()
    {
        if (style == Style.Once && AtEnd) factor = direction > 0 ? 0 : 1;
    }

    void Update()
    {
        factor += direction * (duration > 0 ? Time.deltaTime / duration : 1);
        if (style == Style.Loop && factor > 1)
        {
            factor -= (float)Math.Floor(factor);
        }
        else if (style == Style.PingPong && (factor > 1 || factor < 0))
        {
            factor = factor > 1 ? 2 - factor : -factor;
            direction = -direction;
        }
        bool finished = style == Style.Once && AtEnd;
        factor = Mathf.Clamp01(factor);
        OnUpdate(animationCurve.Evaluate(factor));
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void OnUpdate(float value);

    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        if (!enabled || AtEnd) factor = forward ? 0 : 1;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, value);
    }
}

/// <summary>Lerps the Euler angles, so a target of -5580 degrees is 15.5 turns.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value)
    {
        transform.localEulerAngles = Vector3.LerpUnclamped(from, to, value);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float value)
    {
        foreach (UIWidget w in gameObject.GetComponents<UIWidget>()) w.alpha = from + (to - from) * value;
    }
}

/// <summary>When enabled, reveals its label's text over time, then runs onFinished.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    UILabel label;
    string fullText;
    float shown;
    bool reset;
    bool typing;

    void OnEnable()
    {
        reset = true;
    }

    void Update()
    {
        if (reset)
        {
            reset = false;
            label = GetComponent<UILabel>();
            fullText = label.text ?? "";
            shown = 0;
            typing = true;
        }
        if (!typing) return;
        shown += Time.deltaTime * charsPerSecond;
        int count = Math.Min(fullText.Length, (int)shown);
        label.text = fullText.Substring(0, count);
        if (count < fullText.Length) return;
        typing = false;
        EventDelegate.Execute(onFinished);
    }
}
