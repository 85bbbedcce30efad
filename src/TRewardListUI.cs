using UnityEngine;

/// <summary>
/// The selected stage's rewards, opened from the pause menu; closing it returns to the pause menu
/// after the fade ends, as the quit confirm does.
/// </summary>
public class TRewardListUI : MonoBehaviour
{
	public UIPanel m_Panel;
	public UILabel m_Coin;
	public UILabel m_Diamond;
	public UILabel m_Exp;
	public UILabel m_Monster;
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		// The stage row's drops; a DropMonster of "0" (or unknown) names no role.
		TStageDataCenter.TStageData lStage = TGlobal.s_SelectStage;
		if(lStage != null)
		{
			m_Coin.text = lStage.DropCoin.ToString();
			m_Diamond.text = lStage.DropDiamond.ToString();
			m_Exp.text = lStage.DropExp.ToString();
			TRoleDataCenter.TRoleData lRole = TRoleDataCenter.Instance.GetData(lStage.DropMonster);
			m_Monster.text = lRole != null ? lRole.Name : string.Empty;
		}
		
		m_Panel.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeInFinish);
	}
	
	protected void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}
	
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		TCoreTools.BlendingToZero(m_Panel, "alpha" , 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeOutFinish);
	}
	
	protected void FadeOutFinish()
	{
		TMaskUI.s_IsCanInput = true;
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.REWARD_CHECK);
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
	}
	
	public void OnCancel()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.REWARD_CHECK);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
	}
}
