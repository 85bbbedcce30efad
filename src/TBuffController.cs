/*
 * Drives one buff icon in the UI. SetBuff picks the sprite when the buff type changes, reconciles
 * the remaining-round count against a data frame and updates the round label. It then either
 * pulses the icon's scale or, for DEATH on its last round, fades it out. GetLeftOffset and
 * GetRightOffset report the icon's horizontal extent at the m_FinishSize scale, so icons can be
 * laid out side by side.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class TBuffController : MonoBehaviour
{
	public UISprite m_BuffSprite;
	public UILabel m_RoundLabel;
	protected TGlobalEnum.BUFF_TYPE m_BuffType;
	protected int m_RoundLeft;
	/// <summary>
	/// Marks which batch of data the round count came from: a new frame replaces the count, while
	/// the same frame can only raise it.
	/// </summary>
	protected int m_DataFrame;
	protected float m_FinishSize=0.6f;

	public TGlobalEnum.BUFF_TYPE BuffType
	{
		get{ return m_BuffType;}
	}

	public int RoundLeft
	{
		get{ return m_RoundLeft;}
	}

	private void Awake()
	{
		m_DataFrame=0;
	}

	public void SetBuff(TGlobalEnum.BUFF_TYPE iType,int iRoundLeft,int iDataFrame)
	{
		// The field starts at the enum's default value, so a first call whose type equals that
		// default skips SetBuffSprite.
		if(m_BuffType!=iType)
		{
			m_BuffType=iType;
			SetBuffSprite();
		}

		// Example: frame 5 with 3 rounds, then frame 5 with 2, keeps 3; a later frame 6 with 2
		// sets 2.
		if(iDataFrame!=m_DataFrame)
		{
			m_RoundLeft=iRoundLeft;
			m_DataFrame=iDataFrame;
		}
		else if(m_RoundLeft<iRoundLeft)
		{
			m_RoundLeft=iRoundLeft;
		}
	
		// At zero or below, the label is left showing its last text.
		if(m_RoundLeft>0)
		{
			m_RoundLabel.text=m_RoundLeft.ToString();
			if(iType==TGlobalEnum.BUFF_TYPE.DEATH)
			{
				Extension.SetActive(m_RoundLabel,false);
			}
		}
		// Every SetBuff call for a non-DEATH type replays the scale pulse, even when neither the
		// type nor the count changed.
		if(iType==TGlobalEnum.BUFF_TYPE.DEATH)
		{
			if(m_RoundLeft==1)
			{
				AlphaBuffSprite();
			}
		}else
		{
			ScaleBuffSprite();
		}
	}

	public float GetLeftOffset()
	{
		// This is half the sprite width at the finish scale: a width of 100 gives 100*0.6*0.5 =
		// 30.
		return m_BuffSprite.width*m_FinishSize*0.5f;
	}

	public float GetRightOffset()
	{
		// This adds the label's font size at the finish scale: width 100 and font 20 give 30 + 12
		// = 42.
		return m_BuffSprite.width*m_FinishSize*0.5f+m_RoundLabel.fontSize*m_FinishSize;
	}

	public void AlphaBuffSprite()
	{
		TCoreTools.BlendingToZero(m_BuffSprite, "alpha",0.25f,EaseType.Linear,0,-1,true);
	}

	public void ScaleBuffSprite()
	{
		// The icon grows to 1.5x over 0.2s, and ResetBuffScale is handed to the helper as the
		// callback that returns it to unit scale.
		TCoreTools.LocalScaleTo(this.transform, Vector3.one*1.5f,0.2f,EaseType.Linear,0,2,true,ResetBuffScale);
	}

	protected void ResetBuffScale()
	{
		TCoreTools.LocalScaleTo(this.transform, Vector3.one,0.1f,EaseType.Linear,0,1,true);
	}

	/// <summary>
	/// Types not listed here leave the previous sprite name in place.
	/// </summary>
	protected void SetBuffSprite()
	{
		if(m_BuffType==TGlobalEnum.BUFF_TYPE.ATK_UP)
		{
			m_BuffSprite.spriteName="Icon_skill_AttackUp";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.ATK_DOWN)
		{
			m_BuffSprite.spriteName="Icon_skill_AttackDown";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DAMAGE_UP)
		{
			m_BuffSprite.spriteName="Icon_skill_DamageUp";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DAMAGE_DOWN)
		{
			m_BuffSprite.spriteName="Icon_skill_DamageDown";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DAMAGED_UP)
		{
			m_BuffSprite.spriteName="Icon_skill_ArmorDown";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN)
		{
			m_BuffSprite.spriteName="Icon_skill_ArmorUp";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DEF_UP)
		{
			m_BuffSprite.spriteName="Icon_skill_DefenseUp";
		}else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DEF_DOWN)
		{
			m_BuffSprite.spriteName="Icon_skill_DefenseDown";
		}
		else if(m_BuffType==TGlobalEnum.BUFF_TYPE.ATTACK_ALL)
		{
			m_BuffSprite.spriteName="Icon_skill_AttackAll";
	}
		else if(m_BuffType==TGlobalEnum.BUFF_TYPE.ADDICT)
		{
			m_BuffSprite.spriteName="Icon_skill_Addict";
		}
		else if(m_BuffType==TGlobalEnum.BUFF_TYPE.DEATH)
		{
			m_BuffSprite.spriteName="Icon_skill_Death";
		}
	}
}
