/*
 * A dialog offering to refill energy for gems, with fades that lock TMaskUI.s_IsCanInput. OnCheck
 * does nothing when energy is already full. With too few gems it swaps this dialog for a warning.
 * Otherwise it updates the player data and a hidden achievement counter locally and sends two
 * server actions. It then closes this dialog and shows a success warning.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TEnergyWarning : MonoBehaviour
{
	public UIPanel m_Panel;
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		m_Panel.alpha = 0.0f;
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeInFinish, null);
	}
	
	protected void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}
	
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeOutFinish, null);
	}
	
	protected void FadeOutFinish()
	{
		TMaskUI.s_IsCanInput = true;
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING);
	}
	
	public void OnCheck()
	{
		if(!TMaskUI.s_IsCanInput) return;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		
		// With full energy the sound plays but nothing else happens, and the dialog stays open.
		if(TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
		{
			return;
		}
		
		if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.ENERGY_GEM)
        {
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING);
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("NEED_DIAMOND"), 
                TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG"), 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
		
		//更新資料庫
        TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.ENERGY_GEM;
		// Max energy is added to the current value rather than set as it. For example, 3 current
		// and 50 max give 53, which is above max.
		TPlayer.Instance.PlayerData.m_CurrentEnergyPoint += TPlayer.Instance.PlayerData.m_MaxEnergyPoint;
		// Both energy timing fields are reset to 0.
		TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = 0;
		
		TPlayer.Instance.PlayerData.m_EnergyRecoverTime = 0;
		
		// The counter is raised before CheckReachAchByType runs, so the check sees the new count.
		TPlayer.Instance.AchievementManager.m_HideAchievementData.m_RecoverEnergyTimes++;
		TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.BEHAVIOR);
			
		// The hidden achievement request is sent before the energy recover action.
		TConnectServer.Instance.SendAction(new TCSend_RequestHideAchievementData(false, TGlobalEnum.REACH_ACH.BEHAVIOR));
		TConnectServer.Instance.SendAction(new TCSend_EnergyRecover());
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING);
		TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("BUY_STAMINA"), 
                TLocalizationSystem.Instance.GetText("BUY_STAMINA_OK_MSG"), 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
	}
	
	public void OnCancel()
	{
		if(!TMaskUI.s_IsCanInput) return;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING);
	}
}
