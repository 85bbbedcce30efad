/*
 * Shows the confirmation dialog for a store purchase. Everything it shows comes from the static
 * selection in TStoreAppleGoogle: the product, IAP type, extra gems, product ID and count. FadeIn
 * fills the description and the gem counts before and after the purchase, then fades the panel in.
 * FadeOut fades it away, and FadeOutFinish then removes the IAP_CHECK mask and sets
 * TFavorableStoreItem.s_IsCanBuy back to true, so store items accept clicks again.
 * TMaskUI.s_IsCanInput is false for the length of each fade, and OnCheck and OnCancel ignore
 * clicks until it is true again.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class TFavorableIAPCheck : MonoBehaviour {

	//================================================================================
	//    Variable
	//================================================================================	
	public UILabel			m_Title;
	public UILabel			m_Content;
	public UIPanel			m_Panel;
	
	public UILabel			m_GemCount;
	public UILabel			m_ToGemCount;
	public Transform		m_GemIcon;
	
	//================================================================================
	//    Property
	//================================================================================	
	protected float						m_GemIconX;
	
	//================================================================================
	//    Unity Interface
	//================================================================================	
	
	void Awake() {
	}
	
	void OnDestroy() {
	}
	
	//================================================================================
	//    Interface
	//================================================================================	

	public void FadeIn () {
		TMaskUI.s_IsCanInput		= false;

		m_Content.text				= TStoreAppleGoogle.s_SelectProduct.m_ProductDesc;
		if (TStoreAppleGoogle.s_PlusValue > 0) {
			// The extra-gem note is added only when the selection carries a positive bonus. The
			// [FF0000]...[-] pair is an NGUI color tag that shows the number in red.
			m_Content.text				+= "，" + TLocalizationSystem.Instance.GetText("PLUS_GET") + "[FF0000]" + TStoreAppleGoogle.s_PlusValue.ToString() + "[-]" + TLocalizationSystem.Instance.GetText("GRAIN_GEM");
		}
		
		// Records the icon's offset from the label's x minus its width before the text changes, so
		// the icon can be put back at the same offset after the new count is set.
		m_GemIconX					= m_GemIcon.localPosition.x - (m_GemCount.transform.localPosition.x - m_GemCount.width);
		m_GemCount.text				= "x " + TPlayer.Instance.PlayerData.m_Gems.ToString();
		m_GemIcon.localPosition		= new Vector3(m_GemCount.transform.localPosition.x - m_GemCount.width - m_GemIconX, 0, m_GemCount.transform.localPosition.z);
		
		// Stays 0 when the IAP type is none of IAP_1 to IAP_9. Example: with 100 gems owned, a
		// base plus bonus of 60 and a selection bonus of 5, the target label reads x 165.
		Int32 _Value				= 0;
		if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_1) {
			_Value	= TFenvelinCloudData.STORE_ITEM_1 + TFenvelinCloudData.STORE_ITEM_BONUS1;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_2) {
			_Value	= TFenvelinCloudData.STORE_ITEM_2 + TFenvelinCloudData.STORE_ITEM_BONUS2;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_3) {
			_Value	= TFenvelinCloudData.STORE_ITEM_3 + TFenvelinCloudData.STORE_ITEM_BONUS3;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_4) {
			_Value	= TFenvelinCloudData.STORE_ITEM_4 + TFenvelinCloudData.STORE_ITEM_BONUS4;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_5) {
			_Value	= TFenvelinCloudData.STORE_ITEM_5 + TFenvelinCloudData.STORE_ITEM_BONUS5;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_6) {
			_Value	= TFenvelinCloudData.STORE_ITEM_6 + TFenvelinCloudData.STORE_ITEM_BONUS6;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_7) {
			_Value	= TFenvelinCloudData.STORE_ITEM_7 + TFenvelinCloudData.STORE_ITEM_BONUS7;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_8) {
			_Value	= TFenvelinCloudData.STORE_ITEM_8 + TFenvelinCloudData.STORE_ITEM_BONUS8;
		}
		else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_9) {
			_Value	= TFenvelinCloudData.STORE_ITEM_9 + TFenvelinCloudData.STORE_ITEM_BONUS9;
		}
		_Value	+= TStoreAppleGoogle.s_PlusValue;
		m_ToGemCount.text			= "x " + (TPlayer.Instance.PlayerData.m_Gems + _Value).ToString();
		
		// The object is activated before the tween starts, so the panel is live while its alpha
		// climbs from 0 to 1 over 0.5 seconds.
		gameObject.SetActive(true);
		
		m_Panel.alpha				= 0.0f;
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null, false, false);
	}
	
	protected void FadeInFinish () {
		TMaskUI.s_IsCanInput		= true;
	}
	
	public void FadeOut () {
		TMaskUI.s_IsCanInput		= false;
		
		// Stops a fade-in still running on the panel, so its finish callback cannot turn input
		// back on in the middle of the fade-out.
		Holoville.HOTween.HOTween.Kill(m_Panel);
		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null, false, false);
	}
	
	protected void FadeOutFinish () {
		TMaskUI.s_IsCanInput		= true;
		
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.IAP_CHECK);

		TFavorableStoreItem.s_IsCanBuy	= true;
	}

	public void OnCheck () {
		if (TMaskUI.s_IsCanInput == false) {
			return;
		}
		TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE01002.ToString(), 1 );
		
		// The synchronize mask covers the screen while the store purchase runs. This dialog is not
		// faded out here.
		TSynchronizeUI.s_IsLoop		= true;
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);
		
		TGoogleAppleStore.Instance.Purchase( TStoreAppleGoogle.s_ProductID, TStoreAppleGoogle.s_BuyCount );
	}
	
	public void OnCancel () {
		if (TMaskUI.s_IsCanInput == false) {
			return;
		}
		TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE01002.ToString(), 1 );

		FadeOut();
	}
}
