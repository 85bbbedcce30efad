/*
 * A dialog shown when the monster bag is full. It shows the member count against the limit and
 * offers to buy more room with gems. The fades lock TMaskUI.s_IsCanInput. OnCheck updates gems and
 * the limit locally, refreshes the gacha page if one exists, sends TCSend_AddBags, and swaps to
 * the store-success mask. FadeOutFinish also unlocks the gacha button and closes the mail check
 * mask when those screens are present.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TBagsFullUI : MonoBehaviour
{
	public UIPanel m_Panel;
	public UILabel m_Count;
	public UILabel m_MaxCount;
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		m_Panel.alpha = 0.0f;
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeInFinish, null);
		
		// The count and the limit go into two labels. For example, 12 members and a limit of 50
		// give "12/" and "50".
		m_Count.text = TPlayer.Instance.PlayerData.m_MemberList.Count.ToString() + "/";
		m_MaxCount.text = TPlayer.Instance.PlayerData.m_MonsterLimit.ToString();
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
		// The gacha button is unlocked only when a gacha screen exists and its input is still
		// locked.
		if(TGachaUI.Instance != null && !TGachaButton.s_IsCanInput)
		{
			TGachaButton.s_IsCanInput = true;
		}
		if(TMailRoot.Instance != null)
		{
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.MAIL_CHECK);
		}
		
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.BAGS_FULL);
		// Input comes back last, after the panel is hidden and its mask deleted.
		TMaskUI.s_IsCanInput = true;
	}
	
	public void OnCheck()
	{
		if(!TMaskUI.s_IsCanInput) return;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		
		// Too few gems closes this dialog and shows a warning in its place, with nothing spent.
		if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.ENERGY_GEM)
        {
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BAGS_FULL);
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("NEED_DIAMOND"), 
                TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG"), 
		          TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, 
				  TWarningUIButton.BUTTON_TYPE.CANCEL);
            return;
        }
		
		// The local player data changes before the server action is sent.
		TPlayer.Instance.PlayerData.m_Gems -= TFenvelinCloudData.BACKBAG_EXPAND_GEM;
		// The limit grows by the product of the two constants, not by either constant alone.
		TPlayer.Instance.PlayerData.m_MonsterLimit += TFenvelinCloudData.GEM_GET_BACKBACK_LIMIT*TFenvelinCloudData.BUY_BACKPACK_BASE;
		if(TGachaUI.Instance != null)
		{
			TGachaUI.Instance.ChangePageValue();
		}
		
		TConnectServer.Instance.SendAction(new TCSend_AddBags());
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BAGS_FULL);
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_SUCCESS_CHECK, 
			TStoreButton.STATUS_TYPE.BACKBAG_EXPAND);
	}
	
	public void OnCancel()
	{
		if(!TMaskUI.s_IsCanInput) return;
		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.BAGS_FULL);
	}
}
