// Stand-in for NGUI's tweens: UITweener, TweenPosition and TweenAlpha, run by the frame loop's Update while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;

    float amountPerDelta
    {
        get { return (duration > 0f) ? mDirection / duration : mDirection * 1000f; }
    }

    protected virtual void Update()
    {
        // The tween runs on scaled Time.deltaTime, so it slows with Time.timeScale, while NGUI's
        // tweener ignores time scale by default.
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.FloorToInt(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.FloorToInt(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            // Finishing only disables the component, while NGUI's tweener also calls its
            // onFinished delegates.
            enabled = false;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        // The factor is applied linearly, while NGUI's Sample first passes it through the tween's
        // method and animationCurve.
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    // Puts the tween back at its start (the "from" end when playing forward) without running it.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = (mDirection < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = new Vector3(
            from.x + (to.x - from.x) * factor,
            from.y + (to.y - from.y) * factor,
            from.z + (to.z - from.z) * factor);
    }
}

// Tweens the alpha of the widget or panel on its object (or the first one below it).
public class TweenAlpha : UITweener
{
    UIRect mRect;

    public float from = 1f;
    public float to = 1f;

    UIRect target
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null)
                {
                    mRect = GetComponentInChildren<UIRect>();
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return (target != null) ? target.alpha : 1f; }
        set
        {
            if (target != null)
            {
                target.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }
}
