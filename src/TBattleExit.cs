/*
 * A battle-exit confirmation whose fades lock TMaskUI.s_IsCanInput. OnCheck sends the exit action
 * to the server. It clears both snapshot flags and their stored snapshots, resets the compete mode
 * and the supreme symbol cap, and requests a module change if no fade is running. OnCancel sets
 * m_IsCancel, so the fade-out ends by reopening the battle settings mask.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TBattleExit : MonoBehaviour
{
	public UIPanel m_Panel;
	
	/// <summary>
	/// It is read only in FadeOutFinish, after the fade ends. It starts false.
	/// </summary>
	protected bool m_IsCancel;
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		// Any fade still running on the panel is stopped before the panel restarts from alpha 0.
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
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.BATTLE_EXIT);
		
		if(m_IsCancel)
		{
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BATTLE_SETTING);
		}
	}
	
	public void OnCheck()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TConnectServer.Instance.SendAction(new TCSend_BattleExit());
		TGlobal.s_IsGapTweenSnapshotExists = false;
		TBattleTimeMachine.Instance.RemoveGapTweenSnapshot();
		
		TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
		TGlobal.s_IsSnapshotExists = false;
		TBattleTimeMachine.Instance.RemoveSnapshot();
		TFormula.Instance.m_MaxSupremeSymbol = 5.0f;
		// The module change is requested only when no fade is in progress at the time of the
		// check.
		if(TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
		{
			TModuleSystem.Instance.ReadyChangeModule(4, 2);
		}
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BATTLE_EXIT);
		// This is cleared so the pending fade-out ends without reopening settings.
		m_IsCancel = false;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		
	    // A null stage is skipped. Only statuses whose numeric value is below 3 are overwritten
	    // with PLAY.
	    if(TGlobal.s_SelectPlayerStage != null
			&& (int)TGlobal.s_SelectPlayerStage.e_Status < 3)
	    TGlobal.s_SelectPlayerStage.e_Status = TGlobalEnum.STAGE_STATUS.PLAY;
		
	}
	
	public void OnCancel()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		m_IsCancel = true;
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BATTLE_EXIT);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
	}
}
