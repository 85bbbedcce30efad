/*
 * A menu of four assist kinds (attack up, defense up, damage, recovery) shown in battle. If
 * TBattleAssistButton.s_IsFirstAssist is set, a choice sends AssistRequest at once, with the
 * localized stage name as its text. Otherwise the player needs at least one gem. The choice is
 * stored in the static s_AssistType, and a confirmation warning opens whose check button is
 * ASSIST_USEGEM_CHECK. No gem is deducted in this class. Attack and defense are also blocked while
 * their point counters are above zero. The fades lock TCreateRoleUI.s_IsCanInput.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TAssistFunctionUI : MonoBehaviour
{
	/// <summary>
	/// It is static, so the choice outlives this panel. It is written only on the gem path, so it
	/// holds the last choice that reached the gem confirmation.
	/// </summary>
	public static TGlobalEnum.ASSIST_TYPE s_AssistType;
	
	public UIPanel m_Panel;
	public UILabel m_UseGem;
	public UIButton m_AtkUpButton;
	public UIButton m_DefUpButton;
	
	private void Awake()
    {
        // Awake runs once, so the button states show the point counters at creation and do not
        // follow later changes.
        if(TBattleAssistButton.s_AtkUpPoint > 0)
		{
			m_AtkUpButton.enabled = false;
		}
		
		if(TBattleAssistButton.s_DefUpPoint > 0)
		{
			m_DefUpButton.enabled = false;
		}
    }

	public void FadeIn()
	{
		TCreateRoleUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		m_Panel.alpha = 0.0f;
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeInFinish);
		
		// The gem-cost label is shown only when this is not the first assist, which matches the
		// branches below that check gems.
		m_UseGem.gameObject.SetActive(!TBattleAssistButton.s_IsFirstAssist);
	}
	
	protected void FadeInFinish()
	{
		TCreateRoleUI.s_IsCanInput = true;
	}
	
	public void FadeOut()
	{
		TCreateRoleUI.s_IsCanInput = false;
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		TCoreTools.BlendingToZero(m_Panel, "alpha" , 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeOutFinish);
	}
	
	protected void FadeOutFinish()
	{
		this.gameObject.SetActive(false);
		TCreateRoleUI.s_IsCanInput = true;
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ASSIST_FUNCTION);
	}
	
	/// <summary>
	/// Only the mask is disabled here. Deleting the mask happens in FadeOutFinish.
	/// </summary>
	public void Close()
	{
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ASSIST_FUNCTION);
	}
	
	public void AtkUp()
	{
		// The guard is checked again because the button was only disabled in Awake, and the
		// counter may have risen since.
		if(TBattleAssistButton.s_AtkUpPoint > 0) return;
		
		// The first assist skips the gem check and does not set s_AssistType.
		if(TBattleAssistButton.s_IsFirstAssist)
		{
			TBattleAssistButton.Instance.AssistRequest(TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP, 
				TLocalizationSystem.Instance.GetText(TGlobal.s_SelectStage.StageStrID));
		}
		else
		{
			// With 0 gems the warning shows and s_AssistType is left as it was. With 1 or more
			// gems the confirmation opens.
			if(TPlayer.Instance.PlayerData.m_Gems < 1)
			{
				TMaskUI.Instance.EnableWarningUI("應援邀請", "曜石不夠無法發動應援", 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
				  return;
			}
			
			s_AssistType = TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP;
			
			TMaskUI.Instance.EnableWarningUI("應援邀請", "確定使用一顆曜石發動應援請求", 
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.ASSIST_USEGEM_CHECK, 
				TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
		}
	}
	
	public void DefUp()
	{
		if(TBattleAssistButton.s_DefUpPoint > 0) return;
		
		if(TBattleAssistButton.s_IsFirstAssist)
		{
			TBattleAssistButton.Instance.AssistRequest(TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP, 
				TLocalizationSystem.Instance.GetText(TGlobal.s_SelectStage.StageStrID));
		}
		else
		{
			if(TPlayer.Instance.PlayerData.m_Gems < 1)
			{
				TMaskUI.Instance.EnableWarningUI("應援邀請", "曜石不夠無法發動應援", 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
				  return;
			}
			
			s_AssistType = TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP;
			
			TMaskUI.Instance.EnableWarningUI("應援邀請", "確定使用一顆曜石發動應援請求", 
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.ASSIST_USEGEM_CHECK, 
				TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
		}
	}
	
	/// <summary>
	/// Unlike AtkUp and DefUp, Damage and Heal have no point-counter guard.
	/// </summary>
	public void Damage()
	{
		if(TBattleAssistButton.s_IsFirstAssist)
		{
			TBattleAssistButton.Instance.AssistRequest(TGlobalEnum.ASSIST_TYPE.ASSIST_DAMAGE, 
				TLocalizationSystem.Instance.GetText(TGlobal.s_SelectStage.StageStrID));
		}
		else
		{
			if(TPlayer.Instance.PlayerData.m_Gems < 1)
			{
				TMaskUI.Instance.EnableWarningUI("應援邀請", "曜石不夠無法發動應援", 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
				  return;
			}
			
			s_AssistType = TGlobalEnum.ASSIST_TYPE.ASSIST_DAMAGE;
			
			TMaskUI.Instance.EnableWarningUI("應援邀請", "確定使用一顆曜石發動應援請求", 
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.ASSIST_USEGEM_CHECK, 
				TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
		}
	}
	
	public void Heal()
	{
		if(TBattleAssistButton.s_IsFirstAssist)
		{
			TBattleAssistButton.Instance.AssistRequest(TGlobalEnum.ASSIST_TYPE.ASSIST_RECOVERY, 
				TLocalizationSystem.Instance.GetText(TGlobal.s_SelectStage.StageStrID));
		}
		else
		{
			if(TPlayer.Instance.PlayerData.m_Gems < 1)
			{
				TMaskUI.Instance.EnableWarningUI("應援邀請", "曜石不夠無法發動應援", 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
				  return;
			}
			
			s_AssistType = TGlobalEnum.ASSIST_TYPE.ASSIST_RECOVERY;
			
			TMaskUI.Instance.EnableWarningUI("應援邀請", "確定使用一顆曜石發動應援請求", 
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.ASSIST_USEGEM_CHECK, 
				TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
		}
	}
}
