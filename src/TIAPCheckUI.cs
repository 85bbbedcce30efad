/*
 * Confirmation pop-up for an in-app gem purchase, showing the product text and the gem count
 * before and after. A single instance is kept in s_Instance, and a second copy destroys its own
 * component in Awake. FadeIn reads the selected product, purchase type and extra gems from
 * TStoreAppleGoogle statics, so these must be set before it is called. OnCheck shows a sync mask
 * and starts the store purchase. Both buttons set TStoreItem.s_IsCanBuy back to true.
 */
using UnityEngine;

public class TIAPCheckUI : MonoBehaviour {

    protected static TIAPCheckUI s_Instance;
	
	public UILabel m_Title;
	public UILabel m_Content;
    public UIPanel m_Panel;

    public UILabel m_GemCount;
    public UILabel m_ToGemCount;
    public Transform m_GemIcon;
    protected float m_GemIconX;

	public static TIAPCheckUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
            Destroy(this);
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
	
	public void FadeIn()
	{
        TMaskUI.s_IsCanInput = false;

        m_Content.text = TStoreAppleGoogle.s_SelectProduct.m_ProductDesc;
        if (TStoreAppleGoogle.s_PlusValue > 0)
        {
            m_Content.text += "，" + TLocalizationSystem.Instance.GetText("PLUS_GET") + "[FF0000]" + TStoreAppleGoogle.s_PlusValue.ToString() + "[-]" + TLocalizationSystem.Instance.GetText("GRAIN_GEM");
        }
        // The icon's gap from the label's left edge (x minus width) is measured before the text
        // changes. The icon is then placed that same gap to the left of the new edge. For example,
        // with the label at x 100 and width 40 and the icon at 50, the gap is 10. If the new text
        // widens the label to 60, the icon moves to 100 - 60 - 10 = 30.
        m_GemIconX = m_GemIcon.localPosition.x - ( m_GemCount.transform.localPosition.x - m_GemCount.width);
        m_GemCount.text = "x " + TPlayer.Instance.PlayerData.m_Gems.ToString();
        // The icon's y is set to 0 and its z is taken from the label; only x follows the label
        // width.
        m_GemIcon.localPosition = new Vector3(m_GemCount.transform.localPosition.x - m_GemCount.width - m_GemIconX, 0, m_GemCount.transform.localPosition.z);

        int aValue = 0;
        // Each purchase type adds its base amount plus its bonus. A type not listed here adds
        // nothing, which leaves only s_PlusValue.
        if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_1)          aValue = TFenvelinCloudData.STORE_ITEM_1 + TFenvelinCloudData.STORE_ITEM_BONUS1;
        else if(TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_2)      aValue = TFenvelinCloudData.STORE_ITEM_2 + TFenvelinCloudData.STORE_ITEM_BONUS2;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_3)     aValue = TFenvelinCloudData.STORE_ITEM_3 + TFenvelinCloudData.STORE_ITEM_BONUS3;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_4)     aValue = TFenvelinCloudData.STORE_ITEM_4 + TFenvelinCloudData.STORE_ITEM_BONUS4;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_5)     aValue = TFenvelinCloudData.STORE_ITEM_5 + TFenvelinCloudData.STORE_ITEM_BONUS5;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_6)     aValue = TFenvelinCloudData.STORE_ITEM_6 + TFenvelinCloudData.STORE_ITEM_BONUS6;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_7)     aValue = TFenvelinCloudData.STORE_ITEM_7 + TFenvelinCloudData.STORE_ITEM_BONUS7;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_8)     aValue = TFenvelinCloudData.STORE_ITEM_8 + TFenvelinCloudData.STORE_ITEM_BONUS8;
        else if (TStoreAppleGoogle.s_IAPType == TGlobalEnum.IAP_TYPE.IAP_9)     aValue = TFenvelinCloudData.STORE_ITEM_9 + TFenvelinCloudData.STORE_ITEM_BONUS9;
        // s_PlusValue is added for every type, matching the extra amount shown in the content text
        // when it is above zero.
        aValue += TStoreAppleGoogle.s_PlusValue;


        // The preview is only the current gems plus the expected amount; player data is not
        // changed here.
        m_ToGemCount.text = "x " + (TPlayer.Instance.PlayerData.m_Gems + aValue).ToString();

        this.gameObject.SetActive(true);
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
	}
	
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        Holoville.HOTween.HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.IAP_CHECK);
    }

    public void OnCheck()
    {
        if (TMaskUI.s_IsCanInput == false)          return;


		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        // The sync mask is opened before Purchase is called, so it covers the screen while the
        // store handles the request.
        TSynchronizeUI.s_IsLoop = true;
        TStoreItem.s_IsCanBuy = true;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
        TGoogleAppleStore.Instance.Purchase(TStoreAppleGoogle.s_ProductID, TStoreAppleGoogle.s_BuyCount);
    }

    public void OnCancel()
    {
        if (TMaskUI.s_IsCanInput == false)          return;

		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.IAP_CHECK);
        TStoreItem.s_IsCanBuy = true;
    }
}
