/*
 * Flies a point along a randomized cubic Bézier curve. Update places the object at the curve value
 * for T each frame, and T is tweened from 0 to 1 through the public property, looked up by name.
 * Play builds a curve from a spawn position and delays the start by iDelay×0.1s, and the object
 * appears only when the tween starts. ToPowerUp sends the point from where it is to a fixed
 * target, and TtoOne then hides it and decrements the shared point count.
 */
using UnityEngine;
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSupremePointEffect : MonoBehaviour 
{
    public static bool s_IsFirst = false;

    protected Vector3 m_From;
    protected Vector3 m_To;
    protected Vector3 m_ControlPoint1;
    protected Vector3 m_ControlPoint2;

    protected float m_T;



    /// <summary>
    /// The tweens address this property by the string "T", so renaming it breaks them.
    /// </summary>
    public float T 
	{
        get {
            return m_T;
        }

        set {
            m_T = value;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        Vector3 _pos = TCoreTools.BezierCurve(m_From, m_ControlPoint1, m_ControlPoint2, m_To, m_T);
        transform.localPosition = _pos;
    }

    public void Play(Vector3 iTargetPos, Vector3 iPos, int iDelay)
    {
        transform.localPosition = iPos;

        m_From = iPos;
        m_To = iTargetPos;
        m_T = 0.0f;

        Vector3 _sub = m_To - m_From;
        // The control points sit at 33% and 75% along the straight line, each raised by a random
        // integer from -100 to 99. For example, from (0,0) to (300,0) they land at (99,r1) and
        // (225,r2).
        m_ControlPoint1 = m_From + _sub.normalized * 0.33f * _sub.magnitude + Vector3.up * UnityEngine.Random.Range(-100, 100);
        m_ControlPoint2 = m_From + _sub.normalized * 0.75f * _sub.magnitude + Vector3.up * UnityEngine.Random.Range(-100, 100);

        // The object stays hidden during the delay. OnStart is passed as the start callback and
        // activates it.
        gameObject.SetActive(false);
        TCoreTools.BlendingToOne(this, "T", 0.75f, EaseType.EaseOutSine, iDelay * 0.1f, 1, true, null, OnStart, false, false);
    }

    protected void OnStart()
    {
        gameObject.SetActive(true);
    }

    protected void TtoOne()
    {
        gameObject.SetActive(false);

        TBattleParameter.s_SupremePointCount--;

        if (TBattleParameter.s_SupremePointCount <= 0)
        {
            s_IsFirst = false;
        }
    }
    
    public void ToPowerUp()
    {
        m_From = transform.localPosition;
        m_To = new Vector3(115.0f, -50.0f, 0.0f);
        m_T = 0.0f;
        
        Vector3 _sub = m_To - m_From;
        m_ControlPoint1 = m_From + _sub.normalized * 0.33f * _sub.magnitude + Vector3.up * UnityEngine.Random.Range(-100, 100);
        m_ControlPoint2 = m_From + _sub.normalized * 0.75f * _sub.magnitude + Vector3.up * UnityEngine.Random.Range(-100, 100);

        TCoreTools.BlendingToOne(this, "T", 0.75f, EaseType.EaseOutSine, UnityEngine.Random.Range(0.0f, 0.25f), 1, true, TtoOne, null, false, false);

        // SupremeSymbolPlus runs only on the first ToPowerUp since the count last reached zero in
        // TtoOne.
        if (!s_IsFirst)
        {
            s_IsFirst = true;

            TFormula.SupremeSymbolPlus();
        }
    }
}
