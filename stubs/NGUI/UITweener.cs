// Replaces NGUI's UITweener (written from the game's calls): the base of the tweens. While enabled it
// moves its factor from 0 to 1 over `duration` seconds (after `delay`) on the frame loop, in real
// time or, with ignoreTimeScale false, in game time; eased by `method`, the value is applied each
// frame through OnUpdate(factor, isFinished), which each tween overrides. Style Once stops at the
// end, switches itself off and runs onFinished and eventReceiver's `callWhenFinished` method (given
// the tween); Loop starts over; PingPong turns back at each end.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected virtual void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= (float)Math.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -1f;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = 1f;
            }
        }
        else if (mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            finished = true;
        }
        Sample(mFactor, finished);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>Applies the value at factor (0: from, 1: to), eased by method.</summary>
    void Sample(float factor, bool isFinished)
    {
        float f = method == Method.EaseInOut ? factor - (float)Math.Sin(2.0 * Math.PI * factor) / (2f * (float)Math.PI) : factor;
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>Back to the start of the current direction, delay included.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    /// <summary>The tween T of go (added if missing), started afresh over duration; 0 jumps to the end.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>For Begin with no duration: the value goes to its end at once.</summary>
    protected void FinishAtOnce()
    {
        if (duration <= 0f)
        {
            mFactor = 1f;
            Sample(1f, true);
            enabled = false;
        }
    }
}
