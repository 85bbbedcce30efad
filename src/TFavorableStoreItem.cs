/*
 * Represents one product button in the favorable store. Initial shows the product's price and
 * looks through the active cash buffs for the first item data of type 1. From it, Initial takes
 * the extra gems for this button's IAP type and shows a sale badge when that value is not zero.
 * OnClick copies the product and the extra gems into the static fields of TStoreAppleGoogle,
 * overriding them for IAP_4, IAP_7 and IAP_9. It then blocks further clicks through s_IsCanBuy and
 * asks TFavorableStoreUI to open the purchase check.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using System;

public class TFavorableStoreItem : MonoBehaviour 
{
	//================================================================================
	//    Variable
	//================================================================================	
	public UILabel	            m_Price;
	public UISprite	            m_SaleSprite;
    public GameObject           m_PlusRoot;
    public UISprite             m_TenValue;
    public UISprite             m_SingleValue;
	
	//================================================================================
	//    Property
	//================================================================================	
	public static Boolean       s_IsCanBuy              = true;
    public TGlobalEnum.IAP_TYPE e_IAPType;
	
	//================================================================================
	//    Variable
	//================================================================================
	protected string				m_Key;
	protected TGoogleAppleStore.TProductData		m_Product;
    /// <summary>
    /// Starts at 0 and is set only when Initial finds type-1 buff data.
    /// </summary>
    protected Int32                                 m_PlusValue;
	
	//================================================================================
	//    Interface
	//================================================================================
	public void Initial (TGoogleAppleStore.TProductData iProduct) {
		if (iProduct == null) {
			return;
		}
		
		m_Price.text	= iProduct.m_ProductPrice;
		m_Key			= iProduct.m_ProductID;
		m_Product		= iProduct;
		
		// Both badges start hidden and are shown only when the search below finds a non-zero
		// bonus.
		m_SaleSprite.gameObject.SetActive(false);
        m_PlusRoot.SetActive(false);

        {
            List<TBuffInfo> _BuffList = TBOManager.Instance.GetCashBuff();

            if (_BuffList != null && _BuffList.Count > 0) {
                foreach (TBuffInfo _Buff in _BuffList) {
                    if (_Buff.m_Buff_id == null) {
                        continue;
                    }
                    // A buff with m_To_date of 0 is not checked for time. Otherwise the buff is
                    // skipped when TTools.IsTimeOK, using the system time zone, reports it outside
                    // its from/to window.
                    if (_Buff.m_To_date != 0 && TTools.IsTimeOK(_Buff.m_From_date, _Buff.m_To_date, TSystem.Instance.m_TimeZone) == false) {
                        continue;
                    }

                    foreach (TBuffID _ID in _Buff.m_Buff_id) {
                        TBuffItemDataCenter.TBuffItemData _Data = TBuffItemDataCenter.Instance.GetData(_ID.m_ID);
                        if (_Data == null) {
                            continue;
                        }
                        // Only item data of type 1 is used for the bonus.
                        if (_Data.ItemType != 1) {
                            continue;
                        }

                        // An IAP type outside IAP_1 to IAP_9 leaves the bonus at 0.
                        m_PlusValue = 0;
                        if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_1) {
                            m_PlusValue = _Data.Target1Effect;
                        }
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_2) {
                            m_PlusValue = _Data.Target2Effect;
                        }
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_3) {
                            m_PlusValue = _Data.Target3Effect;
                        }
                        
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_4) {
                            m_PlusValue = _Data.Target4Effect;
                        }
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_5) {
                            m_PlusValue = _Data.Target5Effect;
                        }
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_6) {
                            m_PlusValue = _Data.Target6Effect;
                        }
                        
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_7) {
                            m_PlusValue = _Data.Target7Effect;
                        }
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_8) {
                            m_PlusValue = _Data.Target8Effect;
                        }
                        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_9) {
                            m_PlusValue = _Data.Target9Effect;
                        }

                        if (m_PlusValue != 0) {
                            m_SaleSprite.gameObject.SetActive(true);
                            m_PlusRoot.SetActive(true);

                            String _TenValueName    = String.Empty; 
                            String _SingleValueName = String.Empty;
                            // Turns the bonus into two sprite names for the ten and single value
                            // images, which are then resized to their sprites' native size.
                            TTools.ValueToStorePlusValue(m_PlusValue, ref _TenValueName, ref _SingleValueName);

                            m_TenValue.spriteName       = _TenValueName;
                            m_SingleValue.spriteName    = _SingleValueName;

                            m_TenValue.MakePixelPerfect();
                            m_SingleValue.MakePixelPerfect();
                        }

                        // The search ends at the first type-1 item data, even when its effect for
                        // this IAP type is 0 and no badge is shown.
                        return;
                    }
                }
            }
        }
	}

	//================================================================================
	//    Event
	//================================================================================
	void OnClick () {
		if (s_IsCanBuy == false) {
			return;
		}
		
        // Every click starts as FAVORABLE_1 with the item's own bonus. The three cases below
        // replace both with fixed favorable values.
        TStoreAppleGoogle.s_PurchaseType    = TGlobalEnum.PURCHASE_TYPE.FAVORABLE_1;
        TFavorableStoreItem.s_IsCanBuy		= false;
		TStoreAppleGoogle.s_ProductID		= m_Key;
		TStoreAppleGoogle.s_IAPType			= e_IAPType;
		TStoreAppleGoogle.s_BuyCount		= 1;
		TStoreAppleGoogle.s_SelectProduct	= m_Product;
        TStoreAppleGoogle.s_PlusValue       = m_PlusValue;

        if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_4) {
            TStoreAppleGoogle.s_PlusValue   = TFenvelinCloudData.FAVORABLE_GEM_BONUS_1;

            TStoreAppleGoogle.s_PurchaseType = TGlobalEnum.PURCHASE_TYPE.FAVORABLE_1;
        }
        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_7) {
            TStoreAppleGoogle.s_PlusValue   = TFenvelinCloudData.FAVORABLE_GEM_BONUS_2;

            TStoreAppleGoogle.s_PurchaseType = TGlobalEnum.PURCHASE_TYPE.FAVORABLE_2;
        }
        else if (e_IAPType == TGlobalEnum.IAP_TYPE.IAP_9) {
            TStoreAppleGoogle.s_PlusValue   = TFenvelinCloudData.FAVORABLE_GEM_BONUS_3;

            TStoreAppleGoogle.s_PurchaseType = TGlobalEnum.PURCHASE_TYPE.FAVORABLE_3;
        }
		
		// Called last, once every static field has been set, because TFavorableIAPCheck.FadeIn
		// reads these fields.
		TFavorableStoreUI.Instance.IAPCheck();
	}
}
