/*
 * Runs the same chasing light points around a rectangle 120 wide and 165 tall, but with two chains
 * running at once. Play only activates the object. PlayEffect kills running tweens, hides the
 * points, captures their start positions on the first call, and then starts the left and right
 * points together. Each chain then moves through left, up, right and down through the tween
 * callbacks. Stop only deactivates the object, and Destroy is what kills the tweens.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSkillSwitchEffect : MonoBehaviour 
{
    public UISprite		m_Left;
    public UISprite		m_Up;
    public UISprite		m_Right;
    public UISprite		m_Down;

    protected Vector3 m_LeftPos;
    protected Vector3 m_UpPos;
    protected Vector3 m_RightPos;
    protected Vector3 m_DownPos;
    /// <summary>
    /// Nothing shown resets this flag, so the positions are captured once per component instance.
    /// </summary>
    protected bool m_PosSaved = false;



    private void Awake()
    {
    }

 
    /// <summary>
    /// Only hides the points and kills no tweens. A running loop makes each point visible again on
    /// its next move.
    /// </summary>
    public void AlphaToZero()
    {
        m_Left.alpha = 0.0f;
        m_Up.alpha = 0.0f;
        m_Right.alpha = 0.0f;
        m_Down.alpha = 0.0f;
    }


    public void PlayEffect()
    {
		// Sprite tweens (alpha) and transform tweens (position) are both killed, so a new
		// PlayEffect replaces the old chains instead of adding to them.
		Holoville.HOTween.HOTween.Kill(m_Left);
		Holoville.HOTween.HOTween.Kill(m_Up);
		Holoville.HOTween.HOTween.Kill(m_Right);
		Holoville.HOTween.HOTween.Kill(m_Down);
		Holoville.HOTween.HOTween.Kill(m_Left.transform);
		Holoville.HOTween.HOTween.Kill(m_Up.transform);
		Holoville.HOTween.HOTween.Kill(m_Right.transform);
		Holoville.HOTween.HOTween.Kill(m_Down.transform);
    
		m_Left.color = Color.white;
		m_Up.color = Color.white;
		m_Right.color = Color.white;
		m_Down.color = Color.white;
        m_Left.alpha = 0.0f;
        m_Up.alpha = 0.0f;
        m_Right.alpha = 0.0f;
        m_Down.alpha = 0.0f;


        // Positions are captured only on the first PlayEffect, so later calls reuse the original
        // start positions even while points are mid-move.
        if (!m_PosSaved)
        {
            m_LeftPos = m_Left.transform.localPosition;
            m_UpPos = m_Up.transform.localPosition;
            m_RightPos = m_Right.transform.localPosition;
            m_DownPos = m_Down.transform.localPosition;
            m_PosSaved = true;
        }

        // The two chains stay two steps apart. After 1s the left chain moves up while the right
        // chain moves down. After 2s they move right and left. No point is ever driven by both
        // chains at once.
        LeftMove();
        RightMove();
    }

    public void Play()
    {
        gameObject.SetActive(true);
    }
    
    protected void LeftMove()
    {
        m_Left.transform.localPosition = m_LeftPos;
        // The offsets form a clockwise rectangle: up 165, right 120, down 165, left 120.
        LightPointMove(m_Left, m_LeftPos + new Vector3(0.0f, 165.0f, 0.0f), UpMove);
    }
    
    protected void UpMove()
    {
        m_Up.transform.localPosition = m_UpPos;
        LightPointMove(m_Up, m_UpPos + new Vector3(120.0f, 0.0f, 0.0f), RightMove);
    }
    
    protected void RightMove()
    {
        m_Right.transform.localPosition = m_RightPos;
        LightPointMove(m_Right, m_RightPos + new Vector3(0.0f, -165.0f, 0.0f), DownMove);
    }
    
    protected void DownMove()
    {
        m_Down.transform.localPosition = m_DownPos;
        LightPointMove(m_Down, m_DownPos + new Vector3(-120.0f, 0.0f, 0.0f), LeftMove);
    }
    
    /// <summary>
    /// One second of linear movement fires iCB. Alongside it, a 0.5s alpha tween with two yoyo
    /// loops fades the point in and back out.
    /// </summary>
    protected void LightPointMove(UISprite iSprite, Vector3 iMovePos, TweenDelegate.TweenCallback iCB)
    {
        TCoreTools.LocalPositionTo(iSprite.transform, iMovePos, 1.0f, EaseType.Linear, 0.0f, 1, true, iCB, null,false,false);
        
        TweenParms tParms = new TweenParms();
        tParms.AutoKill(true);
        tParms.Prop("alpha", 1.0f);
        tParms.Ease(EaseType.Linear);
        tParms.Loops(2, LoopType.Yoyo);
        HOTween.To(iSprite, 0.5f, tParms);
    }
    
    /// <summary>
    /// Unlike Destroy, Stop kills no tweens and only deactivates the object.
    /// </summary>
    public void Stop()
    {
        StopFinish();
    }
    
    protected void StopFinish()
    {
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Kills the tweens only and does not destroy the GameObject.
    /// </summary>
    public void Destroy()
    {
	    Holoville.HOTween.HOTween.Kill(m_Left);
		Holoville.HOTween.HOTween.Kill(m_Up);
		Holoville.HOTween.HOTween.Kill(m_Right);
		Holoville.HOTween.HOTween.Kill(m_Down);
		Holoville.HOTween.HOTween.Kill(m_Left.transform);
		Holoville.HOTween.HOTween.Kill(m_Up.transform);
		Holoville.HOTween.HOTween.Kill(m_Right.transform);
		Holoville.HOTween.HOTween.Kill(m_Down.transform);
    }
}
