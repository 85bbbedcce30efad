/*
 * A confirmation panel for sending an assist to the player held in TAssistPlayerItem.s_AssistInfo,
 * with an optional message. Its fades lock TCreateRoleUI.s_IsCanInput rather than the mask flag.
 * OnSubmit copies the typed text into m_Msg, and AssistCheck sends that text later, so the submit
 * has to come before the check for a message to go out. A confirmed assist closes this mask and
 * opens the looping synchronize mask.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TAssistCheckUI : MonoBehaviour
{
	public UIPanel m_Panel;
	public UILabel m_MsgLabel;
	
	/// <summary>
	/// Stays null until OnSubmit runs, and AssistCheck passes it to Assist exactly as it is.
	/// </summary>
	protected string m_Msg;
	
	private void Awake()
    {
        
    }
	
	public void FadeIn()
	{
		TCreateRoleUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		m_Panel.alpha = 0.0f;
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeInFinish, null);
	}
	
	protected void FadeInFinish()
	{
		TCreateRoleUI.s_IsCanInput = true;
	}
	
	public void FadeOut()
	{
		TCreateRoleUI.s_IsCanInput = false;
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		// FadeOutFinish is passed as the completion callback, so it runs when this fade ends.
		TCoreTools.BlendingToZero(m_Panel, "alpha" , 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeOutFinish, null);
	}
	
	protected void FadeOutFinish()
	{
		this.gameObject.SetActive(false);
		TCreateRoleUI.s_IsCanInput = true;
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ASSIST_CHECK);
	}
	
	public void AssistCheck()
	{
		// The check needs at least 10 energy. With 9 it shows the warning and sends nothing; with
		// 10 it goes on. No energy is deducted here.
		if(TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < 10)
		{
			TMaskUI.Instance.EnableWarningUI("應援結果", "體力不夠無法應援", 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
			return;
		}
		
		TAssistUIRoot.Instance.Assist(TAssistPlayerItem.s_AssistInfo.m_PlayerID, m_Msg);
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ASSIST_CHECK);
		TSynchronizeUI.s_IsLoop = true;
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
	
	public void AssistCancel()
	{
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ASSIST_CHECK);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
	
	public void OnSubmit()
	{
		// With no label wired, m_Msg keeps its earlier value and no sound plays.
		if(m_MsgLabel == null) return;
		
		m_Msg = m_MsgLabel.text;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
	}
}
