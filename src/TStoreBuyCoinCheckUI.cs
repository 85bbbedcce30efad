// Confirmation dialog for exchanging gems for coins: shows the tier's price and coins plus the buff bonus; confirming spends the gems locally, adds the coins and sends the request.
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

/// <summary>
/// Opens for a coin tier and fills the label with that tier's gem price and its coins plus
/// s_BuyCoinPlus, then fades in with input blocked. On confirm, if the player has enough gems, it
/// deducts them and adds the coins and bonus to PlayerData locally. It then sends TCSend_BuyCoin
/// with the tier; otherwise it opens the gem warning. Either button fades the dialog out, and
/// FadeOutFinish deletes the BUY_COIN mask. GetGem and GetCoin map the five tiers to
/// TFenvelinCloudData values.
/// </summary>
public class TStoreBuyCoinCheckUI : MonoBehaviour
{
    /// <summary>
    /// Bonus coins of the chosen tier, set by TStoreCoinItem before the dialog opens and sent with
    /// the request.
    /// </summary>
    public static int s_BuyCoinPlus = 0;

    public UIPanel m_Panel;
    public UILabel m_Content;
    public GameObject m_ConfirmButton;
    public GameObject m_BackButton;

    /// <summary>
    /// Stays NONE until FadeIn; GetGem and GetCoin give 0 for it.
    /// </summary>
    protected TGlobalEnum.STORE_COIN_TYPE e_Type = TGlobalEnum.STORE_COIN_TYPE.NONE;

    private void Awake()
    {
        UIEventListener.Get(m_ConfirmButton).onClick = OnConfirmClick;
        UIEventListener.Get(m_BackButton).onClick = OnBackClick;
    }

    public void FadeIn(TGlobalEnum.STORE_COIN_TYPE iType)
    {
        TMaskUI.s_IsCanInput = false;
        e_Type = iType;

        // Example: with a price of 10, 1000 coins and s_BuyCoinPlus 100, the label reads "10 GEM →
        // 1100 COIN", with both words localized.
        m_Content.text = GetGem(e_Type).ToString() + " " + TLocalizationSystem.Instance.GetText("GEM") + " → "
            + (GetCoin(e_Type) + s_BuyCoinPlus).ToString() + " " + TLocalizationSystem.Instance.GetText("COIN");

        gameObject.SetActive(true);
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null, false, false);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }

    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        // Killing the tweens keeps an unfinished fade-in from running FadeInFinish and re-enabling
        // input in the middle of this fade-out.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null, false, false);
    }

    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        gameObject.SetActive(false);
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.BUY_COIN);
    }

    protected void OnConfirmClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);

        int _Gem = GetGem(e_Type);
        // An equal balance is enough: 10 gems buy a 10-gem tier and leave 0.
        if (TPlayer.Instance.PlayerData.m_Gems >= _Gem)
        {
            // Balances change at once on the client, before any server reply; the bonus added here
            // is the same one shown in the label.
            TPlayer.Instance.PlayerData.m_Gems -= _Gem;
            TPlayer.Instance.PlayerData.m_Coins += GetCoin(e_Type) + s_BuyCoinPlus;
            TConnectServer.Instance.SendAction(new TCSend_BuyCoin(e_Type));
        }
        else
        {
            // The warning opens while this dialog goes on to fade out.
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK, TStoreWarningCheckUI.WARNING_TYPE.GEM);
        }
        // Both outcomes close the dialog, so each confirm makes at most one purchase per opening.
        FadeOut();
    }

    protected void OnBackClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
        FadeOut();
    }

    protected static int GetGem(TGlobalEnum.STORE_COIN_TYPE iType)
    {
        switch (iType)
        {
            case TGlobalEnum.STORE_COIN_TYPE.ONE: return TFenvelinCloudData.USE_GEM_ITEM_1;
            case TGlobalEnum.STORE_COIN_TYPE.TWO: return TFenvelinCloudData.USE_GEM_ITEM_2;
            case TGlobalEnum.STORE_COIN_TYPE.THREE: return TFenvelinCloudData.USE_GEM_ITEM_3;
            case TGlobalEnum.STORE_COIN_TYPE.FOUR: return TFenvelinCloudData.USE_GEM_ITEM_4;
            case TGlobalEnum.STORE_COIN_TYPE.FIVE: return TFenvelinCloudData.USE_GEM_ITEM_5;
        }
        // Any tier outside ONE to FIVE, NONE included, costs 0 gems.
        return 0;
    }

    protected static int GetCoin(TGlobalEnum.STORE_COIN_TYPE iType)
    {
        switch (iType)
        {
            case TGlobalEnum.STORE_COIN_TYPE.ONE: return TFenvelinCloudData.COIN_ITEM_1;
            case TGlobalEnum.STORE_COIN_TYPE.TWO: return TFenvelinCloudData.COIN_ITEM_2;
            case TGlobalEnum.STORE_COIN_TYPE.THREE: return TFenvelinCloudData.COIN_ITEM_3;
            case TGlobalEnum.STORE_COIN_TYPE.FOUR: return TFenvelinCloudData.COIN_ITEM_4;
            case TGlobalEnum.STORE_COIN_TYPE.FIVE: return TFenvelinCloudData.COIN_ITEM_5;
        }
        // Any tier outside ONE to FIVE gives 0 coins, so the label shows only the bonus.
        return 0;
    }
}
