/*
 * Loops a small barrel animation as a timed state machine driven by `Update`. After 5 s of waiting
 * the barrel swaps frames for 0.15 s. Then smoke appears, and 0.15 s later it grows from 0.5 to
 * full scale while fading out over 0.5 s. The scale tween's completion calls `Stop`, which returns
 * to waiting through `Initail`. In the `EFFECT` and `STOP` states `Update` does nothing, so the
 * tween is what restarts the cycle.
 */
using UnityEngine;
using Holoville.HOTween;

public class TIslandEffect : MonoBehaviour
{
    public UISprite m_Barrel;
    public UISprite m_Smoke;

    public enum STATUS_TYPE
    { 
        NONE,
        WAIT,
        PLAY,
        CHANGE,
        EFFECT,
        STOP,
        MAX,
    }

    protected float m_Time;
    /// <summary>
    /// Seconds spent in `WAIT` before `Play` starts the barrel frames.
    /// </summary>
    protected float m_MaxWaitTime = 5.0f;
    /// <summary>
    /// Seconds each of the `PLAY` and `CHANGE` steps lasts before advancing.
    /// </summary>
    protected float m_ChangeTime = 0.15f;
    protected Vector3 m_SmokeStartScale = new Vector3(0.5f, 0.5f, 0.5f);
    protected bool m_StartCount;
    protected STATUS_TYPE e_Type;


    private void Start()
    {
        m_Smoke.alpha = 0.0f;
        Initail();
    }


	// Update is called once per frame
	private void Update () 
    {
        if (e_Type == STATUS_TYPE.WAIT)
        {
            m_Time += Time.deltaTime;
            if (m_Time > m_MaxWaitTime)
            {
                Play();
            }
        }
        else if (e_Type == STATUS_TYPE.PLAY)
        {
            m_Time += Time.deltaTime;

            // Called every frame once the time has passed; it leaves `PLAY` only when the barrel
            // shows "I006_02".
            if (m_Time > m_ChangeTime)
            {
                ChangeSpriteName();
            }
        }
        else if (e_Type == STATUS_TYPE.CHANGE)
        {
            m_Time += Time.deltaTime;

            if (m_Time > m_ChangeTime)
            {
                SmokeEffect();
            }
        }
    }


    public void Play()
    {
        ChangeSpriteName();
        m_Time = 0.0f;
        e_Type = STATUS_TYPE.PLAY;
    }

    

    /// <summary>
    /// Flips the barrel between its two frames. Going from frame 02 back to 01 also shows the
    /// smoke, resets the timer and enters `CHANGE`.
    /// </summary>
    protected void ChangeSpriteName()
    {
        if (m_Barrel.spriteName.Equals("I006_01"))
        {
            m_Barrel.spriteName = "I006_02";
        }
        else if (m_Barrel.spriteName.Equals("I006_02"))
        {
            e_Type = STATUS_TYPE.CHANGE;
            m_Time = 0.0f;
            m_Barrel.spriteName = "I006_01";
            m_Smoke.alpha = 1.0f;
        }

        m_Barrel.MakePixelPerfect();
        m_Smoke.MakePixelPerfect();
    }


    /// <summary>
    /// The state is set to `EFFECT` first so `Update` stops calling this method while the 0.5 s
    /// tweens run.
    /// </summary>
    protected void SmokeEffect()
    {
        e_Type = STATUS_TYPE.EFFECT;

        m_Smoke.spriteName = "I006_04"; 
        m_Smoke.MakePixelPerfect();

        m_Smoke.transform.localScale = m_SmokeStartScale;

        TCoreTools.BlendingToZero(m_Smoke
            , "alpha"
            , 0.5f
            , EaseType.Linear
            , 0.0f
            , 1
            , true
            );

        TCoreTools.LocalScaleTo(m_Smoke.transform
            , Vector3.one
            , 0.5f
            , EaseType.Linear
            , 0.0f
            , 1
            , true
            , Stop
            );
    }


    /// <summary>
    /// Puts both sprites back on their first frames and restarts the wait timer; `Start` and `Stop`
    /// both use it.
    /// </summary>
    public void Initail()
    {
        e_Type = STATUS_TYPE.WAIT;
        m_Time = 0.0f;
        m_Barrel.spriteName = "I006_01";
        m_Smoke.spriteName = "I006_03";
    }


    protected void Stop()
    {
        e_Type = STATUS_TYPE.STOP;
        m_Smoke.transform.localScale = Vector3.one;

        Initail();
    }
}
