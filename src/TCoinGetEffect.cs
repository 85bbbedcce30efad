/*
 * Animates one coin sprite that hops sideways and then fades away. Play places the coin and picks
 * left or right. It builds a cubic Bezier arc whose reach and height both equal one random value
 * from 50 to 250, and hands the public T property to TCoreTools.BlendingTo with JumpFinish as its
 * callback. While the state is JUMP, Update samples the curve at T every frame, and it spins the
 * coin in every state. JumpFinish switches to MOVE, slides the coin 50 units further the same way
 * and fades the sprite alpha, with FadeOut destroying the object at the end.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 獲得金幣特效
/// </summary>
public class TCoinGetEffect : MonoBehaviour
{
    /// <summary>
    /// Direct type
    /// 跳出方向類型
    /// </summary>
    public enum DIR_TYPE
    {
        LEFT,
        RIGHT,
        MAX
    }

    /// <summary>
    /// State type
    /// 獲得金幣狀態類型
    /// </summary>
    public enum STATE_TYPE
    {
        JUMP,
        MOVE, 
        MAX
    }

    public UISprite m_Sprite;

    protected Vector3 m_Position;
    protected Vector3 m_From;
    protected Vector3 m_To;
    protected Vector3 m_ControlPoint1;
    protected Vector3 m_ControlPoint2;
    /// <summary>
    /// Curve parameter from 0 to 1. The tween in Play writes it through the public T property by
    /// its name "T", so renaming that property cuts the link.
    /// </summary>
    protected float m_T;
    protected Vector3 m_MoveDir;
    protected STATE_TYPE e_State;
    protected Transform m_MyTransform;

    //貝茲曲線參考數 (可利用這個讓獲得金幣的Sequence Animation 時間有所不同)
    public float T
    {
        get { return m_T; }
        set { m_T = value; }
    }

    private void Awake()
    {
        m_MyTransform = transform;
    }

    private void Update()
    {
        // Spins 720 degrees per second around the y axis, in both JUMP and MOVE.
        m_MyTransform.Rotate(0, 720 * Time.deltaTime, 0);

        if (e_State == STATE_TYPE.JUMP)
        {
            Vector3 P = TCoreTools.BezierCurve(m_From, m_ControlPoint1, m_ControlPoint2, m_To, m_T);
            m_MyTransform.localPosition = P;
        }
    }

    /// <summary>
    /// 開始跳動
    /// </summary>
    /// <param name="iPosition"> 跳動初始位置 </param>
    /// <param name="iDir"> 跳動方向類型 </param>
    public void Play( Vector3 iPosition, DIR_TYPE iDir )
    {
        m_Position = iPosition;
        // m_From is read back from localPosition below, so this assignment makes the arc start
        // exactly at iPosition.
        m_MyTransform.localPosition = m_Position;


        //決定往哪個方向跳出去
        if( iDir == DIR_TYPE.LEFT )
        {
            m_MoveDir = Vector3.left;
        }            
        else
        {
            m_MoveDir = Vector3.right;
        }


        //決定跳出去的高度
        float fJumpSpeed = Random.Range(50.0f, 250.0f);
        m_From = m_MyTransform.localPosition;
        m_To = m_MyTransform.localPosition + m_MoveDir * fJumpSpeed;
        m_T = 0;
        Vector3 vFinal = m_To - m_From;
        // The same random value sets reach and height. For example, with 100, LEFT and a start at
        // the origin, m_To is (-100,0,0), the first control point is (-33,100,0) and the second is
        // (-75,100,0).
        m_ControlPoint1 = m_From + vFinal.normalized * 0.33f * vFinal.magnitude + Vector3.up * fJumpSpeed;
        m_ControlPoint2 = m_From + vFinal.normalized * 0.75f * vFinal.magnitude + Vector3.up * fJumpSpeed;


        TCoreTools.BlendingTo(   this, "T", 1.0f, 1.0f, EaseType.EaseOutSine,
                                0.0f, 1, true, JumpFinish );

        e_State = STATE_TYPE.JUMP;
    }


    /// <summary>
    /// 跳動結束
    /// </summary>
    protected void JumpFinish()
    {
        // Leaving JUMP stops Update from writing the position, so the LocalPositionTo tween below
        // has sole control of it.
        e_State = STATE_TYPE.MOVE;
        TCoreTools.LocalPositionTo(     m_MyTransform, m_MyTransform.localPosition + m_MoveDir * 50.0f, 1.0f, EaseType.Linear,
                                            0.0f, 1, true );

        // FadeOut is passed as this fade's callback and ends the effect by destroying the object.
        TCoreTools.BlendingToZero( m_Sprite, "alpha", 1.0f, 
                                    EaseType.EaseOutSine, 0.25f, 1, true, FadeOut );

    }

    /// <summary>
    /// Fade out
    /// 圖片淡出
    /// </summary>
    protected void FadeOut()
    {
        Destroy( gameObject );
    }
}
