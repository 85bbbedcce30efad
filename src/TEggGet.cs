/*
 * Plays the "egg obtained" animation. Play starts a shine that scales and fades in, then fades
 * back out and hides, while it keeps rotating. Play also fades the egg in and, if the egg has a
 * TJump component, starts its jump. When the jump ends, EggJumpFinish sets SHAKE, which jitters
 * the egg around its start point. It then builds a curve to m_Target bowed 300 units sideways and
 * starts a tween on T carrying two callbacks. EggShakeFinish switches to FLY, where Update moves
 * the egg along the curve and tilts it toward its heading. GetFinish runs the caller's callback
 * and destroys the object.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Egg get.
/// 獲得蛋動畫
/// </summary>
public class TEggGet : MonoBehaviour
{
    /// <summary>
    /// Animation state type
    /// 動畫狀態類型
    /// </summary>
    public enum STATE_TYPE
    {
        NONE,
        JUMP,
        SHAKE,
        FLY,
        MAX
    }

    public UISprite m_Shine;
    public UISprite m_Egg;
    public GameObject m_Target;

    protected Vector3 m_From;
    protected Vector3 m_To;
    protected Vector3 m_ControlPoint1;
    protected Vector3 m_ControlPoint2;
    protected float m_T;

    protected bool m_IsGo;
    protected STATE_TYPE e_Type;
    protected Vector3 m_Position;
    protected float m_Angle;
    protected Transform m_EggTrasform;
    protected Transform m_ShineTrasform;

    /// <summary>
    /// Caller-supplied action that GetFinish runs just before the object is destroyed. It may be
    /// null.
    /// </summary>
    protected System.Action m_CallbackWhenFinished;

    public float T
    {
        get { return m_T; }
        set { m_T = value; }
    }

    void Awake()
    {
        m_EggTrasform = m_Egg.transform;
        m_ShineTrasform = m_Shine.transform;
        m_CallbackWhenFinished = null;
    }
     
    void Update()
    {
        //讓光圈旋轉動畫
        if (m_Shine != null && m_Shine.gameObject.activeSelf)
        {
            // Turns the shine 45 degrees per second around z, only while it is active.
            m_ShineTrasform.Rotate(0.0f, 0.0f, 45.0f * Time.deltaTime);
        }

        //依據目前顯示跳出去的各種狀態與狀態時間來決定動作
        switch (e_Type)
        {
            // Update leaves the egg's transform alone during JUMP.
            case STATE_TYPE.JUMP:
                break;
            case STATE_TYPE.SHAKE:
                float fX = Random.Range(-5.0f, 5.0f);
                float fY = Random.Range(-5.0f, 5.0f);
                // Jitters up to 5 units on x and y around m_Position, the point passed to Play,
                // not the position where the jump ended.
                m_EggTrasform.localPosition = m_Position + new Vector3(fX, fY);
                break;
            case STATE_TYPE.FLY:
                Vector3 P = TCoreTools.BezierCurve(m_From, m_ControlPoint1, m_ControlPoint2, m_To, m_T);
                // The heading is taken from the egg's previous position to the new curve point,
                // before the position is overwritten.
                Vector3 iDir = P - m_EggTrasform.localPosition;
                iDir.Normalize();
                m_EggTrasform.localPosition = P;
                float fCosine = Vector3.Dot(Vector3.up, iDir);
                // Acos gives 0 to pi radians from straight up, and 57.29578 converts that to
                // degrees. For a heading straight right, the cosine is 0, giving 90 degrees, which
                // is negated to -90 because the heading points right.
                float fAngle = Mathf.Acos(fCosine);
                float fDegree = 57.29578f * fAngle;
                if (Vector3.Dot(Vector3.right, iDir) > 0.0f)
                    fDegree = -fDegree;
                // Eases toward the target angle by 5 times deltaTime each frame rather than
                // snapping to it.
                m_Angle = Mathf.Lerp(m_Angle, fDegree, Time.deltaTime * 5.0f);
                m_EggTrasform.localRotation = Quaternion.Euler(0.0f, 0.0f, m_Angle);
                break;

        }
    }

    /// <summary>
    ///  開始播放獲得蛋物件
    /// </summary>
    /// <param name="iPosition"> 出發點座標 </param>
    /// <param name="iCallback"> 結束完成後要執行的函式 </param>
    public void Play( Vector3 iPosition, System.Action iCallback )
    {
        m_CallbackWhenFinished = iCallback;
        gameObject.SetActive(true);
        //光圈
        if (m_Shine != null)
        {
            m_ShineTrasform.localPosition = iPosition;
            m_ShineTrasform.localScale = Vector3.zero;
            m_Shine.alpha = 0.0f;

            TCoreTools.LocalScaleTo(m_ShineTrasform, Vector3.one, 0.5f,
                                        EaseType.EaseOutSine, 0.0f, 1, true, ShineFadeInFinish);
            TCoreTools.BlendingToOne(m_Shine, "alpha", 0.5f,
                                        EaseType.EaseOutSine, 0.0f, 1, true);
        }

        //蛋物件
        if (m_Egg != null)
        {
            m_EggTrasform.localPosition = iPosition;
            m_Egg.alpha = 0.0f;
            TCoreTools.BlendingToOne(m_Egg, "alpha", 0.2f,
                                        EaseType.EaseOutSine, 0.0f, 1, true);

            TJump iJump = m_Egg.GetComponent<TJump>();
            if (iJump != null)
            {
                iJump.JumpStart(EggJumpFinish);
                // The state only becomes JUMP when a TJump is present. Without one, it keeps its
                // current value and EggJumpFinish is never reached from here.
                e_Type = STATE_TYPE.JUMP;
            }
        }

        // Stored as the centre for the SHAKE jitter.
        m_Position = iPosition;
    }

    /// <summary>
    /// 蛋跳躍結束
    /// </summary>
    protected void EggJumpFinish()
    {
        e_Type = STATE_TYPE.SHAKE;

        m_From = m_EggTrasform.localPosition;
        m_To = m_Target.transform.localPosition;
        m_T = 0.0f;
        Vector3 vFinal = m_To - m_From;
        // Crossing the heading with forward gives a perpendicular in the XY plane. For a heading
        // of (0,1,0), this is (1,0,0). Both control points are pushed 300 units along it, so the
        // path bows to that side.
        Vector3 vRight = Vector3.Cross(vFinal.normalized, Vector3.forward);
        m_ControlPoint1 = m_From + vFinal.normalized * 0.33f * vFinal.magnitude + vRight * 300.0f;
        m_ControlPoint2 = m_From + vFinal.normalized * 0.75f * vFinal.magnitude + vRight * 300.0f;

        TCoreTools.BlendingTo(  this, "T", 1.0f, 1.0f, EaseType.EaseOutSine,
                                0.5f, 1, true, GetFinish, EggShakeFinish );
    }

    /// <summary>
    /// 蛋顫抖結束
    /// </summary>
    protected void EggShakeFinish()
    {
        e_Type = STATE_TYPE.FLY;
    }

    /// <summary>
    /// 描繪結束
    /// </summary>
    protected void GetFinish()
    {
        if (m_CallbackWhenFinished != null)
        {
            m_CallbackWhenFinished();
        }
        // The callback runs before Destroy, while this object still exists.
        Destroy(gameObject);
    }

    /// <summary>
    /// 光圈淡入完成
    /// </summary>
    protected void ShineFadeInFinish()
    {
        TCoreTools.BlendingToZero(  m_Shine, "alpha", 0.5f,
                                    EaseType.EaseOutSine, 0.5f, 1, true, ShineFadeOutFinish);
    }

    /// <summary>
    /// 光圈淡出完成
    /// </summary>
    protected void ShineFadeOutFinish()
    {
        // Once the shine is hidden, Update stops rotating it.
        m_Shine.gameObject.SetActive(false);
    }
}
