/*
 * Shows the current attack multiplier from TBattleParameter.SupremeSymbolPlus as one-decimal text
 * such as "x 1.5", and animates each change. Start subscribes to s_OnAttackPlus and OnDestroy
 * unsubscribes. A change flattens the label to zero height, swaps the text, overshoots to 1.2
 * height, then settles at normal scale.
 */
using UnityEngine;
using Holoville.HOTween;

public class TAttackPlusLabel : MonoBehaviour
{

	public UILabel m_Label;
	protected float m_PlusValue;
	public UISprite m_Shine;
	// Use this for initialization
	void Start ()
	{
		if(m_Label != null)
		{
			m_PlusValue = TBattleParameter.SupremeSymbolPlus;
			m_Label.text = string.Format("x {0:0.0}", m_PlusValue); 
			TBattleParameter.s_OnAttackPlus += OnAtkValueChange;
		}
	}

	void OnDestroy()
	{
		TBattleParameter.s_OnAttackPlus -= OnAtkValueChange;
	}

	protected void OnAtkValueChange()
	{
		if(m_Label != null)
		{
			// The new value is stored here but written only in ScaleToHideFinish, so the text
			// changes while the label is flattened.
			TCoreTools.LocalScaleTo(m_Label.transform, new Vector3(1, 0, 1), 0.15f, EaseType.Linear, 0.0f, 1, true,
	                        ScaleToHideFinish);
			m_PlusValue = TBattleParameter.SupremeSymbolPlus;
		}
	}
	
	protected void ScaleToHideFinish()
	{
		m_Label.text = string.Format("x {0:0.0}", m_PlusValue); 
		TCoreTools.LocalScaleTo(m_Label.transform, new Vector3(1, 1.2f, 1), 0.15f, EaseType.EaseOutBack, 0.0f, 1, true,
	                        ToNormal);
	}
	
	protected void ToNormal()
	{
		TCoreTools.LocalScaleTo(m_Label.transform, Vector3.one, 0.1f, EaseType.Linear, 0.0f, 1, true);
	}
}
