/*
 * Moves a particle symbol to a target, fades its particles out and destroys itself. Update is a
 * small state machine. PLAY advances T by 2 per second along a bowed Bézier curve, a half-second
 * trip, and turns the object to face its heading. STOP starts tweens shrinking the particle sizes
 * to zero and drops to NONE, and the size fade's callback destroys the GameObject.
 * PlayEffectStraight instead tweens linearly for 1s while in NONE and switches to STOP when done.
 */
using UnityEngine;
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSymbolEffect : MonoBehaviour 
{
    public GameObject       m_SubEffect;
    public ParticleEmitter  m_ParticleEmitter;

    protected Vector3			m_From;
    protected Vector3			m_To;
    protected Vector3			m_ControlPoint1;
    protected Vector3			m_ControlPoint2;

    protected float				m_T;

    protected EFFECT_TYPE		m_EffectType;
    protected TGlobalEnum.MEMBER_TYPE	m_TargetMamber;

    protected GameObject		m_FromGO;
    protected GameObject		m_ToGO;
    protected GameObject		m_CP1GO;
    protected GameObject		m_CP2GO;



    private void Awake()
    {
        // The component stays disabled, so Update is idle until a play method enables it.
        this.enabled = false;
    }

    private void OnDestroy()
    {
        if (m_FromGO != null)
        {
            Destroy(m_FromGO);
        }

        if (m_ToGO != null)
        {
            Destroy(m_ToGO);
        }

        if (m_CP1GO != null)
        {
            Destroy(m_CP1GO);
        }

        if (m_CP2GO != null)
        {
            Destroy(m_CP2GO);
        }
    }
    

	private void Update()
    {
        switch (m_EffectType)
        {
            case EFFECT_TYPE.NONE:
                
                break;

            case EFFECT_TYPE.PLAY:

                Vector3 tPos1 = TCoreTools.BezierCurve(m_From, m_ControlPoint1, m_ControlPoint2, m_To, m_T);
                // The heading is measured from the previous position before that position is
                // overwritten.
                Vector3 tSub = (tPos1 - transform.localPosition).normalized;
                transform.localPosition = tPos1;

                // Acos gives 0 to 180 degrees from up, so the sign comes from the rightward
                // component. Moving straight right gives cos 0, which is 90 degrees, and this is
                // negated to -90.
                float tCos = Vector3.Dot(Vector3.up, tSub);
                float tRad = Mathf.Acos(tCos);
                float tDeg = Mathf.Rad2Deg * tRad;
                if (Vector3.Dot(Vector3.right, tSub) > 0.0f)
                {
                    tDeg = -tDeg;
                }
                transform.localRotation = Quaternion.Euler(0.0f, 0.0f, tDeg);

                m_T += Time.deltaTime * 2.0f;

                if (m_T >= 1.0f)
                {
                    m_T = 1.0f;
                    m_EffectType = EFFECT_TYPE.STOP;
                }

                break;

            // STOP lasts a single frame: it starts the fade tweens and then switches to NONE so
            // they are not restarted.
            case EFFECT_TYPE.STOP:

                TCoreTools.BlendingToZero(m_ParticleEmitter, "minSize", 1.0f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish,null,false,false);
                TCoreTools.BlendingToZero(m_ParticleEmitter, "maxSize", 1.0f, EaseType.EaseOutSine, 0.0f, 1, true, null,null,false,false);
                m_EffectType = EFFECT_TYPE.NONE;

                break;
        }
    }

    protected void FadeOutFinish()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void PlayEffect(Vector3 iFrom, Vector3 iTo, TGlobalEnum.MEMBER_TYPE iMamberType)
    {
        m_From = iFrom;
        m_To = iTo;
        m_T = 0.0f;

        Vector3 tSub = m_To - m_From;
        // Crossing with forward gives a perpendicular in the XY plane. For a path from (0,0) to
        // (200,0) it is (0,-1), which puts the control points at (66,-100) and (150,-100).
        Vector3 tRightAngle = Vector3.Cross(tSub.normalized, Vector3.forward);
        m_ControlPoint1 = m_From + tSub.normalized * 0.33f * tSub.magnitude + tRightAngle * 100.0f;
        m_ControlPoint2 = m_From + tSub.normalized * 0.75f * tSub.magnitude + tRightAngle * 100.0f;
        transform.localPosition = iFrom;

        this.enabled = true;
        m_EffectType = EFFECT_TYPE.PLAY;

        m_TargetMamber = iMamberType;
    }

    public void PlayEffectStraight(Vector3 iFrom, Vector3 iTo)
    {
        transform.localPosition = iFrom;

        this.enabled = true;
        // NONE keeps Update idle while the tween moves the object. PlayEffectFinish then switches
        // to STOP.
        m_EffectType = EFFECT_TYPE.NONE;

        TCoreTools.LocalPositionTo(transform, iTo, 1.0f, EaseType.Linear, 0.0f, 1, true, PlayEffectFinish, null,false,false);
    }

    protected void PlayEffectFinish()
    {
        m_EffectType = EFFECT_TYPE.STOP;
    }

    public enum EFFECT_TYPE
    {
        NONE,
        PLAY,
        STOP,
        MAX,
    };
}
