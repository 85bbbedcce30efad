/*
 * The in-battle options menu. Each handler plays a sound, closes the BATTLE_SETTING mask and opens
 * another one: game settings, battle exit or reward check. Resume only closes. The fades lock
 * TMaskUI.s_IsCanInput, and the handlers ignore input while it is off. FadeOutFinish hides the
 * panel and deletes the mask. OnRecordCheck differs from the rest: it skips the input check, shows
 * a record warning and deletes the mask straight away.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TBattleOption : MonoBehaviour
{
	public UIPanel m_Panel;
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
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
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
	}
	
	public void OnResume()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
	}
	
	public void OnGameSetting()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
		// s_PreType is set before game settings opens, so it already names this menu when that
		// screen starts.
		TGameSetting.s_PreType = TMaskUI.MASK_TYPE.BATTLE_SETTING;
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.GAME_SETTING);
	}
	
	public void OnExit()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BATTLE_EXIT);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
	}
	
	public void OnRewardCheck()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.REWARD_CHECK);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
	}
	
	/// <summary>
	/// This is the one handler with no input check.
	/// </summary>
	public void OnRecordCheck()
	{
		TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("RECORD"), 
		          TLocalizationSystem.Instance.GetText("RECORD_START_CHECK"), 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.RECORD_CHECK, 
				  TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);
		// DeleteMaskUI is called directly, the same call FadeOutFinish makes after a fade. So no
		// fade runs here and s_IsCanInput is left untouched.
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
	}
}
