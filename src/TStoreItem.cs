/*
 * Shows one in-app purchase product in the store and starts its purchase on click. Initial copies
 * the product's price and ID into the item. It then scans the player's active cash buffs for a
 * bonus tied to this item's e_IAPType, and shows the sale and bonus sprites when that bonus is
 * non-zero. OnClick hands the stored product, ID and bonus to static fields on TStoreAppleGoogle
 * and opens the purchase-check mask. The static s_IsCanBuy flag is shared by every store item, so
 * one click blocks all items until something sets it back to true.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class TStoreItem : MonoBehaviour
{
    /// <summary>
    /// Slot of an item in a pop-up store's item array.
    /// </summary>
    public enum POP_TYPE
    {
        ONE = 0,
        TWO,
        THREE,
    }

    public UILabel m_Price;

    public UISprite m_SaleSprite;

    public GameObject m_PlusRoot = null;
    public UISprite m_TenValue;
    public UISprite m_SingleValue;

    /// <summary>
    /// Shared purchase gate for all items: OnClick clears it, and TStoreUI.FadeIn sets it back to
    /// true.
    /// </summary>
    public static bool s_IsCanBuy = true;

    public TGlobalEnum.IAP_TYPE e_IAPType;

    protected string m_Key;

    protected TGoogleAppleStore.TProductData m_Product;

    /// <summary>
    /// Bonus taken from the first matching buff. It is only assigned inside a match, so with no
    /// match it keeps its previous value, which is 0 on a fresh component.
    /// </summary>
    protected int m_PlusValue;

    public void Initial(TGoogleAppleStore.TProductData iProduct)
    {
        TDebug.Warning(iProduct.m_ProductPrice + " | " + iProduct.m_ProductID + " | " + iProduct);
        m_Price.text = iProduct.m_ProductPrice;
        m_Key = iProduct.m_ProductID;
        m_Product = iProduct;
        
        // Both bonus displays start hidden and are shown only when a buff yields a non-zero bonus
        // for this item.
        m_SaleSprite.gameObject.SetActive(false);
        m_PlusRoot.SetActive(false);
        List<TBuffInfo> list = TBOManager.Instance.GetCashBuff();
        if (list != null && list.Count > 0)
        {
            foreach (TBuffInfo bufInfo in list)
            {
                if (bufInfo.m_Buff_id == null)
                {
                    continue;
                }
                // A zero end date skips the time check. Any other buff is skipped outside its
                // From/To range, judged in the system time zone.
                if (bufInfo.m_To_date != 0L && !TTools.IsTimeOK(bufInfo.m_From_date, bufInfo.m_To_date, TSystem.Instance.m_TimeZone))
                {
                    continue;
                }
                bool flag = false;
                foreach (TBuffID id in bufInfo.m_Buff_id)
                {
                    TBuffItemDataCenter.TBuffItemData data = TBuffItemDataCenter.Instance.GetData(id.m_ID);
                    if (data == null)
                    {
                        continue;
                    }
                    // Only buff data with ItemType 1 is read for a bonus; every other type is
                    // passed over.
                    if (data.ItemType != 1)
                    {
                        continue;
                    }

                    // Each TargetNEffect maps to IAP_N. An item whose e_IAPType is outside IAP_1
                    // to IAP_9 gets 0 and shows no bonus.
                    m_PlusValue = 0;

                    if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_1)
                    {
                        m_PlusValue = data.Target1Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_2)
                    {
                        m_PlusValue = data.Target2Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_3)
                    {
                        m_PlusValue = data.Target3Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_4)
                    {
                        m_PlusValue = data.Target4Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_5)
                    {
                        m_PlusValue = data.Target5Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_6)
                    {
                        m_PlusValue = data.Target6Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_7)
                    {
                        m_PlusValue = data.Target7Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_8)
                    {
                        m_PlusValue = data.Target8Effect;
                    }
                    else if (this.e_IAPType == TGlobalEnum.IAP_TYPE.IAP_9)
                    {
                        m_PlusValue = data.Target9Effect;
                    }

                    if (m_PlusValue != 0)
                    {
                        m_SaleSprite.gameObject.SetActive(true);
                        m_PlusRoot.SetActive(true);

                        string spriteName = string.Empty;
                        string spriteName2 = string.Empty;
                        // The helper fills two sprite names that go to m_TenValue and
                        // m_SingleValue; MakePixelPerfect then sizes each sprite to its new image.
                        TTools.ValueToStorePlusValue(m_PlusValue, ref spriteName, ref spriteName2);
                        
                        m_TenValue.spriteName = spriteName;
                        m_SingleValue.spriteName = spriteName2;
                        m_TenValue.MakePixelPerfect();
                        m_SingleValue.MakePixelPerfect();
                    }
                    // The first ItemType 1 entry ends both loops even when its bonus is 0, so
                    // later buffs never override it.
                    flag = true;
                    break;
                }
                if (flag)
                {
                    break;
                }
            }
        }
    }

    private void OnClick()
    {
        // Clicks are ignored while the shared gate is closed.
        if (!s_IsCanBuy)
        {
            return;
        }

        s_IsCanBuy = false;
       
        // The selection is handed over through static fields on TStoreAppleGoogle, with a fixed
        // buy count of 1.
        TStoreAppleGoogle.s_ProductID = m_Key;
        TStoreAppleGoogle.s_IAPType = e_IAPType;
        TStoreAppleGoogle.s_BuyCount = 1;
        TStoreAppleGoogle.s_SelectProduct = m_Product;
        TStoreAppleGoogle.s_PlusValue = m_PlusValue;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.IAP_CHECK, null);
        TStoreAppleGoogle.s_PurchaseType = TGlobalEnum.PURCHASE_TYPE.NORMAL;
            
        return;
    }

}
