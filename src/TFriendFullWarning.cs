/*
 * Shows a pop-up saying the friend list is full and lets the player spend gems to raise the limit.
 * FadeIn and FadeOut run half-second alpha tweens on the panel. Both block input through the
 * shared TMaskUI.s_IsCanInput flag until the tween callback turns it back on. OnCheck and OnCancel
 * ignore clicks while that flag is false, then close the pop-up through TMaskUI.DisableMaskUI.
 * FadeOutFinish hides the object and removes the FRIEND_LIST_FULL mask entry.
 */
using UnityEngine;

public class TFriendFullWarning : MonoBehaviour {
	
	public UIPanel m_Panel ;
	
	public UILabel m_Count;
	public UILabel m_MaxCount;
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		
		m_Panel.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
		
		// The count label ends with a slash so the two labels read as one. For example, 48 friends
		// and a limit of 50 show as "48/" and "50".
		m_Count.text = TPlayer.Instance.PlayerData.m_FriendList.Count.ToString() + "/";
		m_MaxCount.text = TPlayer.Instance.PlayerData.m_FriendLimitPoint.ToString();
	}
	protected void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		// Any tween still running on the panel is stopped first, so an unfinished fade-in does not
		// keep driving alpha during the fade-out.
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
	}
	
	protected void FadeOutFinish()
	{
		TMaskUI.s_IsCanInput = true;
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.FRIEND_LIST_FULL);
	}

	public void OnCheck()
	{
		if(TMaskUI.s_IsCanInput == false)			return;

		
		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        
        // With too few gems this pop-up closes and a warning opens in its place; nothing is
        // deducted and no request is sent.
        if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.FRIEND_EXPAND_GEM)
        {
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_LIST_FULL);
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("NEED_DIAMOND"), TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
            TWarningUIButton.BUTTON_TYPE.NONE,
            string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
		
		// The gem cost and the limit increase are applied to local player data before the slot
		// request is sent. The confirmation message then shows the new limit.
		TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.FRIEND_EXPAND_GEM;
		TPlayer.Instance.PlayerData.m_FriendLimitPoint += TFenvelinCloudData.GEM_GET_FRIEND_LIMIT;
		TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_AddFrindSlot());
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_LIST_FULL);
		string info = TLocalizationSystem.Instance.GetText("BUY_FRIENDLIST_OK_MSG") + TPlayer.Instance.PlayerData.m_FriendLimitPoint.ToString();
        TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("BUY_FRIENDLIST"), info, TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
        TWarningUIButton.BUTTON_TYPE.NONE,
        string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
	}
	
	public void OnCancel()
	{
		if(TMaskUI.s_IsCanInput == false)			return;

		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FRIEND_LIST_FULL);
	}
}
