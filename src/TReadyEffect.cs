/*
 * Runs a "ready" indicator: a frame fades in while four light points take turns moving along its
 * sides in an endless loop. Awake hides every sprite and records each point's layout position.
 * Play kills any running tweens, resets the sprites, fades the frame in and starts the left point.
 * Each move method snaps its point back to the saved spot and tweens it 80 units over one second,
 * passing the next move as the tween's callback, so the order left, up, right, down, left repeats.
 * Stop fades the frame out, and StopFinish kills every tween and deactivates the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TReadyEffect : MonoBehaviour 
{
    public UISprite		m_Frame;
    public UISprite		m_Left;
    public UISprite		m_Up;
    public UISprite		m_Right;
    public UISprite		m_Down;

    /// <summary>
    /// Layout positions saved in Awake. Each move resets its point here before tweening, so
    /// repeated laps never drift.
    /// </summary>
    protected Vector3 m_LeftPos;
    protected Vector3 m_UpPos;
    protected Vector3 m_RightPos;
    protected Vector3 m_DownPos;



    private void Awake()
    {
        m_Frame.alpha = 0.0f;
        m_Left.alpha = 0.0f;
        m_Up.alpha = 0.0f;
        m_Right.alpha = 0.0f;
        m_Down.alpha = 0.0f;

        m_LeftPos = m_Left.transform.localPosition;
        m_UpPos = m_Up.transform.localPosition;
        m_RightPos = m_Right.transform.localPosition;
        m_DownPos = m_Down.transform.localPosition;
    }
    

    public void Play()
    {
        gameObject.SetActive(true);

		// Tweens are killed on both the sprites (alpha) and their transforms (position), so a
		// repeated Play restarts the loop rather than running a second one alongside it.
		Holoville.HOTween.HOTween.Kill(m_Frame);
		Holoville.HOTween.HOTween.Kill(m_Left);
		Holoville.HOTween.HOTween.Kill(m_Up);
		Holoville.HOTween.HOTween.Kill(m_Right);
		Holoville.HOTween.HOTween.Kill(m_Down);
		
		Holoville.HOTween.HOTween.Kill(m_Left.transform);
		Holoville.HOTween.HOTween.Kill(m_Up.transform);
		Holoville.HOTween.HOTween.Kill(m_Right.transform);
		Holoville.HOTween.HOTween.Kill(m_Down.transform);
    
		// Setting color to white also sets alpha to 1, so alpha is zeroed again after it.
		m_Frame.color = Color.white;
		m_Left.color = Color.white;
		m_Up.color = Color.white;
		m_Right.color = Color.white;
		m_Down.color = Color.white;
        m_Frame.alpha = 0.0f;
        m_Left.alpha = 0.0f;
        m_Up.alpha = 0.0f;
        m_Right.alpha = 0.0f;
        m_Down.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Frame, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, null,null,false,false);
        
        // Only the left point is started here; the other points join through the callback chain.
        LeftMove();
    }

    protected void LeftMove()
    {
        m_Left.transform.localPosition = m_LeftPos;
        // The offsets trace a clockwise square: left moves up 80, up moves right 80, right moves
        // down 80 and down moves left 80.
        LightPointMove(m_Left, m_LeftPos + new Vector3(0.0f, 80.0f, 0.0f), UpMove);
    }

    protected void UpMove()
    {
        m_Up.transform.localPosition = m_UpPos;
        LightPointMove(m_Up, m_UpPos + new Vector3(80.0f, 0.0f, 0.0f), RightMove);
    }

    protected void RightMove()
    {
        m_Right.transform.localPosition = m_RightPos;
        LightPointMove(m_Right, m_RightPos + new Vector3(0.0f, -80.0f, 0.0f), DownMove);
    }

    protected void DownMove()
    {
        m_Down.transform.localPosition = m_DownPos;
        LightPointMove(m_Down, m_DownPos + new Vector3(-80.0f, 0.0f, 0.0f), LeftMove);
    }

    /// <summary>
    /// The position tween lasts 1s and carries the callback. The alpha tween runs 0.5s with two
    /// yoyo loops, so the point fades 0 to 1 and back to 0 within the same second and is invisible
    /// again when the next point starts.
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

    public void Stop()
    {
        // An already invisible frame has nothing to fade, so StopFinish runs at once. Otherwise
        // StopFinish runs as the callback of the fade-out.
        if (m_Frame.alpha == 0.0f)
        {
            StopFinish();
        }
        else
        {
            TCoreTools.BlendingToZero(m_Frame, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, StopFinish, null,false,false);
        }
    }

    protected void StopFinish()
    {
       		Holoville.HOTween.HOTween.Kill(m_Frame);
		Holoville.HOTween.HOTween.Kill(m_Left);
		Holoville.HOTween.HOTween.Kill(m_Up);
		Holoville.HOTween.HOTween.Kill(m_Right);
		Holoville.HOTween.HOTween.Kill(m_Down);
		// Killing the position tweens also removes the callbacks that would start the next point.
		Holoville.HOTween.HOTween.Kill(m_Left.transform);
		Holoville.HOTween.HOTween.Kill(m_Up.transform);
		Holoville.HOTween.HOTween.Kill(m_Right.transform);
		Holoville.HOTween.HOTween.Kill(m_Down.transform);
		
        gameObject.SetActive(false);
    }
}
