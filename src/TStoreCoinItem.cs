/*
 * Handles one coin purchase item that is paid for with gems. Start scans the cash buffs for the
 * first buff item of type 2 and keeps its bonus for this item's type in m_Plus. OnClick checks the
 * gem balance against this type's cost. When there are enough gems, it passes m_Plus to
 * TStoreBuyCoinCheckUI and opens the coin purchase mask; otherwise CheckGem shows a warning.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenvelin.Network.T2048;

public class TStoreCoinItem : MonoBehaviour
{
	public TGlobalEnum.STORE_COIN_TYPE e_Type;

	/// <summary>
	/// Set while a click is being handled; both the success path and CheckGem's failure path clear
	/// it again.
	/// </summary>
	protected bool m_IsLock = false;

	public UILabel m_PlusValue;
	public UISprite m_SaleSprite;
    /// <summary>
    /// Bonus coins from the first matching buff item, zero when none applies; OnClick reads it.
    /// </summary>
    protected int m_Plus;

	// Use this for initialization
	void Start ()
    {
        // Both bonus widgets start hidden and appear only when a nonzero bonus is found.
        m_PlusValue.gameObject.SetActive(false);
        m_SaleSprite.gameObject.SetActive(false);

        //一階Buff檢查
        //讀取Buff
        List<TBuffInfo> tCashBuffs = TBOManager.Instance.GetCashBuff();

        //若Buff存在
        if (tCashBuffs != null && tCashBuffs.Count > 0)
        {
            //對於每一個Buff做下列事條
            foreach (TBuffInfo it in tCashBuffs)
            {
                //若此Buff的列表無資料，略過這個buff
                if (it.m_Buff_id == null)
                {
                    continue;
                }
                else
                {
                    //若此Buff期限為0，則跳過時間判定
                    if (it.m_To_date != 0)
                    {
                        //若此Buff沒有符合時間，略過這個Buff
                        if (!TTools.IsTimeOK(it.m_From_date, it.m_To_date, TSystem.Instance.m_TimeZone))
                        {
                            // Reached only for buffs with a nonzero end date; a zero end date
                            // means no time limit, so the window check is skipped.
                            continue;
                        }
                    }

                    //對於所有的Buff個別判定
                    foreach (TBuffID tbid in it.m_Buff_id)
                    {
                        TBuffItemDataCenter.TBuffItemData iImportData = TBuffItemDataCenter.Instance.GetData(tbid.m_ID);

                        if (iImportData == null)
                        {
                            continue;
                        }

                        //限定購買
                        if (iImportData.ItemType != 2)
                        {
                            // Only buff data with ItemType 2 supply a coin bonus here; all other
                            // types are skipped.
                            continue;
                        }

                        // Each type reads its own TargetNEffect field; an unmatched type leaves
                        // m_Plus at zero.
                        m_Plus = 0;

                        if (e_Type == TGlobalEnum.STORE_COIN_TYPE.ONE)
                        {
                            m_Plus = iImportData.Target1Effect;
                        }
                        else if (e_Type == TGlobalEnum.STORE_COIN_TYPE.TWO)
                        {
                            m_Plus = iImportData.Target2Effect;
                        }
                        else if (e_Type == TGlobalEnum.STORE_COIN_TYPE.THREE)
                        {
                            m_Plus = iImportData.Target3Effect;
                        }
                        else if (e_Type == TGlobalEnum.STORE_COIN_TYPE.FOUR)
                        {
                            m_Plus = iImportData.Target4Effect;
                        }
                        else if (e_Type == TGlobalEnum.STORE_COIN_TYPE.FIVE)
                        {
                            m_Plus = iImportData.Target5Effect;
                        }

                        if (m_Plus != 0)
                        {
                            m_SaleSprite.gameObject.SetActive(true);
                            m_PlusValue.gameObject.SetActive(true);
                            m_PlusValue.text = "+" + m_Plus.ToString();
                        }
                            
                        // The scan stops at the first type-2 buff item it finds, even when its
                        // bonus for this item is zero, so later buffs are never checked.
                        return;

                    }//foreach all buff id
                }//if Buff id is exist
            }//foreach all cash buff
        }//if buff is not null
	}

	void OnClick()
	{
        // The enum's zero value is treated as no item, and the click is ignored.
        if (e_Type == default(TGlobalEnum.STORE_COIN_TYPE))
        {
            return;
        }

		if(m_IsLock == false)
		{
			m_IsLock = true;

			if(CheckGem() == true)
			{
                        TStoreBuyCoinCheckUI.s_BuyCoinPlus = m_Plus;
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.BUY_COIN, e_Type);
				m_IsLock = false;
			}
		}
	}

	protected bool CheckGem()
	{
		// Each type is compared with its own configured gem cost, and a type outside ONE to FIVE
		// passes. For example, with 3 gems and a cost of 5, IsGemOK becomes false.
		bool IsGemOK = true;
		
		if(e_Type == TGlobalEnum.STORE_COIN_TYPE.ONE)
		{
			if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.USE_GEM_ITEM_1)
			{
				IsGemOK = false;
			}
		}
		else if(e_Type == TGlobalEnum.STORE_COIN_TYPE.TWO)
		{
			if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.USE_GEM_ITEM_2)
			{
				IsGemOK = false;
			}
		}
		else if(e_Type == TGlobalEnum.STORE_COIN_TYPE.THREE)
		{
			if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.USE_GEM_ITEM_3)
			{
				IsGemOK = false;
			}
		}
		else if(e_Type == TGlobalEnum.STORE_COIN_TYPE.FOUR)
		{
			if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.USE_GEM_ITEM_4)
			{
				IsGemOK = false;
			}
		}
		else if(e_Type == TGlobalEnum.STORE_COIN_TYPE.FIVE)
		{
			if(TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.USE_GEM_ITEM_5)
			{
				IsGemOK = false;
			}
		}

		if(IsGemOK == false)
		{
			TMaskUI.Instance.EnableWarningUI(
				TLocalizationSystem.Instance.GetText("NEED_DIAMOND"),
				TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG"),
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
				TWarningUIButton.BUTTON_TYPE.NONE, string.Empty,
				TWarningUIButton.BUTTON_TYPE.CANCEL);

			m_IsLock = false;
		}

		return IsGemOK;
	}

}
