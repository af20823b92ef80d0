// Stand-in for NGUI's tweens (UITweener, TweenPosition/Scale/Alpha/Rotation): linear over `duration` seconds of Time, then onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    /// <summary>
    /// method and animationCurve are never read: the factor always moves linearly, where NGUI eases
    /// it by method or the curve.
    /// </summary>
    public Method method;
    public Style style;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delay, duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor, mStartTime;
    bool mForward = true, mStarted;

    void Update()
    {
        if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
        if (Time.time < mStartTime) return;
        mFactor += (duration > 0 ? Time.deltaTime / duration : 1000f) * (mForward ? 1 : -1);
        if (style == Style.Loop && mFactor > 1) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1 || mFactor < 0))
        {
            mFactor = mFactor > 1 ? 2 - mFactor : -mFactor;
            mForward = !mForward;
        }
        if (style == Style.Once && (mFactor > 1 || mFactor < 0))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            if (current == null)
            {
                current = this;
                try { EventDelegate.Execute(onFinished); } finally { current = null; }
            }
        }
        else OnUpdate(mFactor);
    }

    public void Play(bool forward) { mForward = forward; enabled = true; Update(); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void ResetToBeginning() { mStarted = false; mFactor = mForward ? 0 : 1; OnUpdate(mFactor); }
    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f) { var r = GetComponent<UIRect>(); if (r != null) r.alpha = Mathf.Lerp(from, to, f); }
}
