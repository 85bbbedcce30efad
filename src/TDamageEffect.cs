/*
 * Shows one damage number on a label. The label's gradient colours come from the attacker's
 * attribute and the critical flag, read from TBattle.Instance. The motion is chosen by the
 * relation that TTools.CheckAttributeRelation returns for attacker and receiver. A neutral hit
 * arcs along a Bezier curve driven by T and sampled in Update. A POWER_UP hit grows to 1.2x and
 * moves up, and a POWER_DOWN hit shrinks to 0.8x, both tweened straight to m_To. The static
 * s_DirType alternates left and right across all instances, and each path ends in FadeOut, then
 * FadeOutFinish destroys the object.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 傷血特效
/// </summary>
public class TDamageEffect : MonoBehaviour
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
    /// 傷血特效狀態類型
    /// </summary>
    public enum STATE_TYPE
    {
        JUMP,
        MOVE, 
        MAX
    }

    protected const float BLENDING_TIME = 1.0f;
    /// <summary>
    /// Base horizontal reach of the neutral arc, and 1.5 times this is the height of its control
    /// points.
    /// </summary>
    protected const float OFFSET_POS = 100;
    /// <summary>
    /// Step size for the random jitter. Random.Range(-2, 3) yields -2 to 2, so the jitter spans -40
    /// to 40.
    /// </summary>
    private static int UNIT_OFFSET = 20;
    /// <summary>
    /// Static, so it is shared by every damage number. Each Play reads it and flips it, which makes
    /// consecutive numbers go to alternate sides.
    /// </summary>
    protected static DIR_TYPE s_DirType = DIR_TYPE.LEFT;

    public UILabel m_Label;

    protected Vector3 m_Position;
    protected Vector3 m_From;
    protected Vector3 m_To;
    protected Vector3 m_ControlPoint1;
    protected Vector3 m_ControlPoint2;
    protected float m_T;
    protected Vector3 m_MoveDir;
    protected STATE_TYPE e_State;
    protected Transform m_MyTransform;

    //貝茲曲線參考數 (可利用這個讓傷血特效的Sequence Animation 時間有所不同)
    public float T
    {
        get { return m_T; }
        set { m_T = value; }
    }

    private void Awake()
    {
        // Caches the label's transform, not this object's, so every position write moves the
        // label. m_Label must be assigned before Awake runs.
        m_MyTransform = m_Label.transform;
    }

    private void Update()
    {
        if (e_State == STATE_TYPE.JUMP)
        {
            Vector3 P = TCoreTools.BezierCurve(m_From, m_ControlPoint1, m_ControlPoint2, m_To, m_T);
            m_MyTransform.localPosition = P;
        }
    }

	void OnDestroy()
	{
		// Kills the tweens on this component (T), on the label (alpha, scale) and on its
		// transform, so none keep running after the object is gone.
		HOTween.Kill( this );
		HOTween.Kill( m_Label );
		HOTween.Kill( m_Label.transform );
		
	}

    /// <summary>
    /// 播放傷血特效，依據攻擊屬性與被攻擊屬性決定跳動方式與顏色
    /// </summary>
    /// <param name="iPosition"> 特效要出現的位置 </param>
    /// <param name="iPower"> 顯示的數字 </param>
    /// <param name="iAttack"> 攻擊方的屬性 </param>
    /// <param name="iReciver"> 被攻擊方的屬性 </param>
    /// <param name="iIsCritical"> 是否為爆擊 </param>
	public void Play( Vector3 iPosition, DIR_TYPE iDir, int iPower, TGlobalEnum.ATTRIBUTE_TYPE iAttack, TGlobalEnum.ATTRIBUTE_TYPE iReciver, bool iIsCritical )
    {

        m_Label.text = iPower.ToString();
        m_Position = iPosition;
        m_MyTransform.localPosition = m_Position;


		//決定顯示字的顏色
		if( iAttack == TGlobalEnum.ATTRIBUTE_TYPE.FIRE )
		{
            // A critical hit shifts the gradient: the normal bottom colour becomes the top and the
            // critical colour becomes the bottom. The same pattern repeats for each attribute
            // below.
            if( iIsCritical )
            {
                m_Label.gradientTop = TBattle.Instance.m_FireBottom;
                m_Label.gradientBottom = TBattle.Instance.m_FireCritical;
            }
            else
            {
			    m_Label.gradientTop = TBattle.Instance.m_FireTop;
			    m_Label.gradientBottom = TBattle.Instance.m_FireBottom;
            }
		}
		else if( iAttack == TGlobalEnum.ATTRIBUTE_TYPE.WATER )
		{
            if (iIsCritical)
            {
                m_Label.gradientTop = TBattle.Instance.m_WaterBottom;
                m_Label.gradientBottom = TBattle.Instance.m_WaterCritical;
            }
            else
            {
			    m_Label.gradientTop = TBattle.Instance.m_WaterTop;
			    m_Label.gradientBottom = TBattle.Instance.m_WaterBottom;
            }
		}
		else if( iAttack == TGlobalEnum.ATTRIBUTE_TYPE.WOOD )
		{
            if (iIsCritical)
            {
                m_Label.gradientTop = TBattle.Instance.m_WoodBottom;
                m_Label.gradientBottom = TBattle.Instance.m_WoodCritical;
            }
            else
            {
			    m_Label.gradientTop = TBattle.Instance.m_WoodTop;
			    m_Label.gradientBottom = TBattle.Instance.m_WoodBottom;
            }
		}
		else if( iAttack == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT )
		{
            if (iIsCritical)
            {
                m_Label.gradientTop = TBattle.Instance.m_LightBottom;
                m_Label.gradientBottom = TBattle.Instance.m_LightCritical;
            }
            else
            {
			    m_Label.gradientTop = TBattle.Instance.m_LightTop;
			    m_Label.gradientBottom = TBattle.Instance.m_LightBottom;
            }
		}
		else if( iAttack == TGlobalEnum.ATTRIBUTE_TYPE.DARK )
		{
            if (iIsCritical)
            {
                m_Label.gradientTop = TBattle.Instance.m_DarkBottom;
                m_Label.gradientBottom = TBattle.Instance.m_DarkCritical;
            }
            else
            {
			    m_Label.gradientTop = TBattle.Instance.m_DarkTop;
			    m_Label.gradientBottom = TBattle.Instance.m_DarkBottom;
            }
		}
		else if( iAttack == TGlobalEnum.ATTRIBUTE_TYPE.NONE )
		{
			// NONE is always solid red, whatever the critical flag. Any other attribute value
			// leaves the gradient as it was.
			m_Label.gradientTop = Color.red;
			m_Label.gradientBottom = Color.red;
		}



		//決定特效跳出去的位置與移動方向
		TGlobalEnum.ATTRIBUTE_RELATION eRelation = TTools.CheckAttributeRelation( iAttack, iReciver );
		if( eRelation == TGlobalEnum.ATTRIBUTE_RELATION.NONE )
        {
            if (s_DirType == DIR_TYPE.LEFT)
            {
                m_MoveDir = Vector3.left;
                s_DirType = DIR_TYPE.RIGHT;
            }
            else
            {
                m_MoveDir = Vector3.right;
                s_DirType = DIR_TYPE.LEFT;
            }
            

			m_From = m_MyTransform.localPosition;
			// With both random factors at 0, m_To is exactly 100 units sideways at the same
			// height. At the extremes, the reach runs from 60 to 140 and the vertical offset from
			// -40 to 40.
			m_To = m_MyTransform.localPosition + m_MoveDir * ( OFFSET_POS + Random.Range( -2, 3 ) * UNIT_OFFSET )
                                                     + Vector3.up * (float)Random.Range(-2, 3) * UNIT_OFFSET;
			m_T = 0.0f;
			Vector3 vFinal = m_To - m_From;
			// Both control points are lifted 150 units above the start, which bows the path upward
			// between m_From and m_To.
			m_ControlPoint1 = m_From + vFinal.normalized * 0.33f * vFinal.magnitude + Vector3.up * OFFSET_POS * 1.5f;
			m_ControlPoint2 = m_From + vFinal.normalized * 0.75f * vFinal.magnitude + Vector3.up * OFFSET_POS * 1.5f;

			// Starts invisible and fades in over half of BLENDING_TIME while the T tween runs.
			// FadeOut is chained to the end of the T tween.
			m_Label.alpha = 0.0f;
			TCoreTools.BlendingToOne(    m_Label, "alpha", BLENDING_TIME * 0.5f, 
											EaseType.EaseOutSine, 0.0f, 1, true );
			TCoreTools.BlendingTo(   this, "T", 1.0f, 1.0f, EaseType.EaseOutSine,
										0.0f, 1, true, FadeOut );


			// JUMP makes Update write the curve position each frame.
			e_State = STATE_TYPE.JUMP;
		}
		else if( eRelation == TGlobalEnum.ATTRIBUTE_RELATION.POWER_UP )
		{
            if (s_DirType == DIR_TYPE.LEFT)
            {
                m_MoveDir = Vector3.left;
                s_DirType = DIR_TYPE.RIGHT;
            }
            else
            {
                m_MoveDir = Vector3.right;
                s_DirType = DIR_TYPE.LEFT;
            }

			// These branches do not use m_From. The label starts from m_Position, shifted sideways
			// by -40 to 40 along the chosen direction.
			m_Label.transform.localPosition = m_Position + m_MoveDir * (float)(Random.Range( -2, 3 ) * UNIT_OFFSET);
			// Random.Range(1, 3) yields 1 or 2, so the label rises 50 or 100 units.
			m_To = m_Label.transform.localPosition + Vector3.up * (float)Random.Range( 1, 3 ) * 50.0f;
			m_Label.alpha = 0.0f;
			TCoreTools.BlendingToOne(    m_Label, "alpha", BLENDING_TIME * 0.5f, 
											EaseType.EaseOutSine, 0.0f, 1, true );
			TCoreTools.LocalScaleTo(    m_Label.transform, Vector3.one * 1.2f, BLENDING_TIME,
										EaseType.EaseOutSine, 0.0f, 1, true );
			TCoreTools.LocalPositionTo( m_Label.transform, m_To, BLENDING_TIME,
										EaseType.EaseInBack, 0.0f, 1, true, FadeOut );

			// MOVE keeps Update from overwriting the position that LocalPositionTo is tweening.
			e_State = STATE_TYPE.MOVE;
		}
		else if( eRelation == TGlobalEnum.ATTRIBUTE_RELATION.POWER_DOWN )
		{
            if (s_DirType == DIR_TYPE.LEFT)
            {
                m_MoveDir = Vector3.left;
                s_DirType = DIR_TYPE.RIGHT;
            }
            else
            {
                m_MoveDir = Vector3.right;
                s_DirType = DIR_TYPE.LEFT;
            }

			m_Label.transform.localPosition = m_Position + m_MoveDir * (float)(Random.Range( -2, 3 ) * UNIT_OFFSET);
			m_To = m_Label.transform.localPosition + Vector3.up * (float)Random.Range( -1, -3 ) * 50.0f;
			m_Label.alpha = 0.0f;
			TCoreTools.BlendingToOne(    m_Label, "alpha", BLENDING_TIME * 0.5f, 
											EaseType.EaseOutSine, 0.0f, 1, true );
			TCoreTools.LocalScaleTo(	m_Label.transform, Vector3.one * 0.8f, BLENDING_TIME,
										EaseType.EaseOutSine, 0.0f, 1, true );
			TCoreTools.LocalPositionTo( m_Label.transform, m_To, BLENDING_TIME, 
										EaseType.EaseInBack, 0.0f, 1, true, FadeOut );
			// MOVE keeps Update from overwriting the position that LocalPositionTo is tweening.
			e_State = STATE_TYPE.MOVE;
		}
    }

    /// <summary>
    /// Fade out
    /// 數字淡出
    /// </summary>
    protected void FadeOut()
    {
		// Fades the label out over half of BLENDING_TIME, and FadeOutFinish runs at the end to
		// destroy the object.
		TCoreTools.BlendingToZero(  m_Label, "alpha", BLENDING_TIME * 0.5f, 
									EaseType.EaseOutSine, 0.2f, 1, true, FadeOutFinish );
    }

    /// <summary>
    /// 數字淡出完成
    /// </summary>
    protected void FadeOutFinish()
    {
        Destroy( gameObject );
    }
}
