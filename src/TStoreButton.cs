/*
 * Handles one store button whose behaviour depends on e_Type. Start shows the gem cost for the
 * expansion and stamina types, and makes the feedback button either active or grey. OnClick sends
 * BACK and STORE_FEEDBACK straight to their screens. The other types first check eligibility and
 * gem balance, show a warning mask and stop if a check fails, and otherwise open the confirmation
 * mask with e_Type as its argument.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TStoreButton : MonoBehaviour
{
    public enum STATUS_TYPE
    {
        STAMINA_RECOVER, BACKBAG_EXPAND, FRIEND_LIMIT, BUY_GEM, BACK, STORE_FEEDBACK, MAX
    }

    public STATUS_TYPE e_Type = STATUS_TYPE.STAMINA_RECOVER;

    public UILabel   m_GemCount;

    // Use this for initialization
    void Start()
    {
        // The label reads x followed by the configured gem cost, e.g. "x5" for a cost of 5; other
        // types leave the label untouched.
        if (e_Type == STATUS_TYPE.BACKBAG_EXPAND)
        {
            m_GemCount.text = "x" + TFenvelinCloudData.BACKBAG_EXPAND_GEM.ToString();
        }
        else if (e_Type == STATUS_TYPE.FRIEND_LIMIT)
        {
            m_GemCount.text = "x" + TFenvelinCloudData.FRIEND_EXPAND_GEM.ToString();
        }
        else if (e_Type == STATUS_TYPE.STAMINA_RECOVER)
        {
            m_GemCount.text = "x" + TFenvelinCloudData.ENERGY_GEM.ToString();
        }
        else if (e_Type == STATUS_TYPE.STORE_FEEDBACK)
        {
            if (TBOManager.Instance.IsHaveStoreFeedbackData())
            {
                gameObject.GetComponent<UISprite>().spriteName = "Common_Button_Orange";
                // The collider is disabled in the grey branch, so that button cannot be clicked to
                // open the feedback screen.
                gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                gameObject.GetComponent<UISprite>().spriteName = "Common_Button_Gray";
                gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    void OnClick()
    {
        if (e_Type == STATUS_TYPE.BACK)
        {
           TMainMenuUI.Instance.DirectToAdvOrVillage();
           TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString());
        }
        else if (e_Type == STATUS_TYPE.STORE_FEEDBACK)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_FEEDBACK, null);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString());
        }
        else 
        {
            //檢查
            if (e_Type == STATUS_TYPE.BACKBAG_EXPAND)
            {
                // The reward check runs before the gem check, so an unusable extension returns
                // without any warning.
                if (TPlayer.Instance.IsRewardCanUse(TGlobalEnum.SYSMAIL_TYPE.EXTEND_BACKBAG_LIMIT) == false)
                {
                    return;
                }

                if (TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.BACKBAG_EXPAND_GEM)
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
                    return;
                }
            }
            else if (e_Type == STATUS_TYPE.FRIEND_LIMIT)
            {
                if (TPlayer.Instance.IsRewardCanUse(TGlobalEnum.SYSMAIL_TYPE.EXTEND_FRIEND_LIMIT) == false)
                {
                    return;
                }

                if (TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.FRIEND_EXPAND_GEM)
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
                    return;
                }
            }
            else if (e_Type == STATUS_TYPE.STAMINA_RECOVER)
            {
                // Full energy shows the stamina warning before the gem balance is checked.
                if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.STAMINA);
                    return;
                }
                if (TPlayer.Instance.PlayerData.m_Gems < TFenvelinCloudData.ENERGY_GEM)
                {
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
                    return;
                }
            }

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString());
            // BUY_GEM, and any other type without a branch above, reaches this point with no
            // checks.
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_CHECK, e_Type);
        }
    }   

}
