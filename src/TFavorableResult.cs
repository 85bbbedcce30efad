/*
 * Shows the result after a favorable purchase. The text gives the gem count reported in
 * TSSend_BuyGemFeedback.s_GemCount, and the reward labels depend on
 * TStoreAppleGoogle.s_PurchaseType. Input is blocked while the 0.5 second fade-in runs. Once input
 * is back, OnCheck hides the FAVORABLE_STORE mask and, if a new reward is flagged, clears the flag
 * and shows a warning dialog.
 */
using UnityEngine;
using Fenvelin.Network.T2048;
using ICSharpCode.SharpZipLib.Zip;

public class TFavorableResult : MonoBehaviour {

	//================================================================================
	//    Variable
	//================================================================================	
	public UILabel			m_Content;
	
	public UILabel			m_KingCount;
	public UILabel			m_GemCount;

	public GameObject		m_King;
	public GameObject		m_Gem;

	public UIPanel			m_Root;
	
	//================================================================================
	//    Interface
	//================================================================================	
	
	public void FadeIn () {
		TMaskUI.s_IsCanInput		= false;
		m_Content.text				= TLocalizationSystem.Instance.GetText("BUY_GEM_RESULT") + TSSend_BuyGemFeedback.s_GemCount.ToString()
									+ TLocalizationSystem.Instance.GetText("GRAIN_GEM");
		
		// FAVORABLE_1 has only the king reward, so the gem object is hidden and the king is moved
		// to x 0 at its current height. Any other purchase type leaves the labels as they are.
		if (TStoreAppleGoogle.s_PurchaseType == TGlobalEnum.PURCHASE_TYPE.FAVORABLE_1) {
			m_KingCount.text			= "x1";
			m_King.transform.localPosition	= new Vector3(0, m_King.transform.localPosition.y, 0);
			m_Gem.SetActive(false);
		}
		else if (TStoreAppleGoogle.s_PurchaseType == TGlobalEnum.PURCHASE_TYPE.FAVORABLE_2) {
			m_KingCount.text			= "x1";
			m_GemCount.text				= "x3";
		}
		else if (TStoreAppleGoogle.s_PurchaseType == TGlobalEnum.PURCHASE_TYPE.FAVORABLE_3) {
			m_KingCount.text			= "x3";
			m_GemCount.text				= "x10";
		}

		gameObject.SetActive(true);
		
		m_Root.alpha				= 0.0f;
		TCoreTools.BlendingToOne(m_Root, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null, false, false);
	}
	
	protected void FadeInFinish () {
		TMaskUI.s_IsCanInput		= true;
	}

	public void OnCheck () {
		if (TMaskUI.s_IsCanInput == false) {
			return;
		}
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FAVORABLE_STORE);
		
		// The flag is cleared before the warning opens, so the notice is shown once per new
		// reward.
		if (TSSend_SynchronizeStoreFeedbackData.s_IsHaveNewReward) {
			TSSend_SynchronizeStoreFeedbackData.s_IsHaveNewReward	= false;
			TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"), TLocalizationSystem.Instance.GetText("MAIL_GETGIFT"),
			                                 TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
			                                 TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
		}
	}
}
