using UnityEngine;
/// <summary>
/// Gacha UI
/// </summary>
public class TGachaUI : TSubMenu
{
    protected static TGachaUI s_Instance;
    /// <summary>
    /// Sub menu panel
    /// </summary>
    public UIPanel m_Panel;
    /// <summary>
    /// Gacha page of high rare
    /// </summary>
    public UIWidget m_HighRareGacha;
    /// <summary>
    /// Gacha page of friend
    /// </summary>
    public UIWidget m_FriendGacha;
    /// <summary>
    /// Gacha title
    /// </summary>
    public UILabel m_Label;
    /// <summary>
    /// Gacha page1
    /// </summary>
    protected TGachaPage m_HightRareGachaPage;
    /// <summary>
    /// Gacha page2
    /// </summary>
    protected TGachaPage m_FriendGachaPage;

    /// <summary>
    /// Gacha type
    /// </summary>
    [HideInInspector]
    public TGlobalEnum.GACHA_TYPE e_CurrentGachaType;
    /// <summary>
    /// Gacha count
    /// </summary>
    [HideInInspector]
    public int m_GachaCount;

    /// <summary>
    /// Click event on fade out finish
    /// </summary>
    protected event System.Action m_FadeOutCallBack;
    /// <summary>
    /// Click event on fade in finish
    /// </summary>
    protected event System.Action m_FadeInCallBack;
    /// <summary>
    /// Current gacha page
    /// </summary>
    protected UIWidget m_CurrentGacha;

    /// <summary>
    /// Instance of TGachaUI
    /// </summary>
    public static TGachaUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    // Singleton
    private void Awake()
    {
        // Only the first instance registers itself and caches the two page components; both pages
        // start hidden so the first EnableHighRareCacha call animates one in from nothing.
        if (s_Instance == null)
        {
            s_Instance = this;
            m_HightRareGachaPage = m_HighRareGacha.GetComponent<TGachaPage>();
            m_FriendGachaPage = m_FriendGacha.GetComponent<TGachaPage>();
            m_HighRareGacha.gameObject.SetActive(false);
            m_FriendGacha.gameObject.SetActive(false);
        }
        else
        {
            // Destroys only this component, not its GameObject, so a second copy leaves its
            // objects in the scene but never touches s_Instance.
            Destroy(this);
        }
    }

    /// <summary>
    /// Disable instance
    /// </summary>
    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// Screen fade function
    /// </summary>
    private void Update()
    {
        // Screen fade in/out logic
        if (TSynchronizeUI.s_IsCanFadeOut == true)
        {
            // For tutorial 4 first gacha
            if (Fenvelin.Network.T2048.TSSend_FirstGacha.s_IsRecevieData == true)
            {
                // The flag is cleared before acting so each server reply starts the reveal only
                // once, not again on every frame.
                Fenvelin.Network.T2048.TSSend_FirstGacha.s_IsRecevieData = false;
                if (Fenvelin.Network.T2048.TSSend_FirstGacha.s_IsFinish == false)
                {
                    // While the first gacha is not finished the screen fades out and the reveal
                    // effect loads; otherwise the synchronize mask is removed and tutorial 4 ends.
                    TFadeSystem.Instance.FadeOut(1.0f, ScreenFadeInFinish);
                }
                else
                {
                    TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                    // The kept role ends tutorial 4: its last step moves the player's progress on.
                    if (TTutorial4.Instance != null && TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_14)
                    {
                        TMaskUI.s_IsCanInput = true;
                        TTutorial4.Instance.Next();
                    }
                }
            }
    
            // For normal gacha
            if (Fenvelin.Network.T2048.TSSend_Gacha.s_IsRecevieData == true)
            {
                Fenvelin.Network.T2048.TSSend_Gacha.s_IsRecevieData = false;
                TFadeSystem.Instance.FadeOut(1.0f, ScreenFadeInFinish);
            }
        }
    }

    /// <summary>
    /// Fade in
    /// </summary>
    public override void FadeIn(System.Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask();
        TMainMenuUI.Instance.HideTeadGroup();
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f);
        if (iCallback != null)
        {
            // Callbacks pile up with +=, so each FadeIn adds another; EnableFinish invokes them
            // all once and then clears the list.
            m_FadeInCallBack += iCallback;
        }
        m_FriendGacha.gameObject.SetActive(false);
        m_HighRareGacha.gameObject.SetActive(false);
        // Both pages were just hidden, but the high rare page only animates in if m_CurrentGacha
        // is not already that page.
        EnableHighRareCacha();
        TAudioManager.Instance.PlayBGM(TGlobalEnum.BGM_TYPE.BGM01003.ToString());
    }

    /// <summary>
    /// Fade out
    /// </summary>
    public override void FadeOut(System.Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask();
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish);
        if (iCallback != null)
        {
            m_FadeOutCallBack += iCallback;
        }
        TAudioManager.Instance.PlayBGM(TGlobalEnum.BGM_TYPE.BGM01002.ToString());
    }
    
    protected void FadeOutFinish()
    {
        // The fade-out callbacks run after the object is inactive and before it is destroyed, so
        // they must not rely on this menu staying active.
        this.gameObject.SetActive(false);
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
        m_CurrentGacha = null;
        Destroy(this.gameObject);
        TMainMenuUI.Instance.DisableMask();
    }

    /// <summary>
    /// Enable high rare gacha page
    /// </summary>
    public void EnableHighRareCacha()
    {
        // Selecting the page already shown does nothing, which also leaves input as it was.
        if (m_CurrentGacha == m_HighRareGacha)
        {
            return;
        }

        // Input stays blocked until EnableFinish runs at the end of the 0.5 second blend.
        TGachaButton.s_IsCanInput = false;
        m_HighRareGacha.gameObject.SetActive(true);
        m_HighRareGacha.alpha = 0.0f;
        Transform t = m_HighRareGacha.transform;
        // The page starts 1.2 times larger and 300 units low, then moves to the origin and shrinks
        // to normal scale over 0.5 seconds.
        t.localScale = Vector3.one * 1.2f;
        t.localPosition = new Vector3(0.0f, -300.0f, 0.0f);
        TCoreTools.LocalPositionTo(t, Vector3.zero, 0.5f);
        TCoreTools.LocalScaleTo(t, Vector3.one, 0.5f);
        TCoreTools.BlendingToOne(m_HighRareGacha, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true, EnableFinish);
        m_Label.text = TLocalizationSystem.Instance.GetText("HIGHRARE_GACHA");
        e_CurrentGachaType = TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA;
        // This must be set before EnableFinish runs, since that method uses it to decide which
        // page to hide.
        m_CurrentGacha = m_HighRareGacha;
        GetPic();
    }

    /// <summary>
    /// Enable gacha page finish
    /// </summary>
    public void EnableFinish()
    {
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }

        TMainMenuUI.Instance.DisableMask();
        // The page that was shown before is hidden only now, once the new one is fully visible, so
        // the two pages cross-fade.
        if (m_CurrentGacha == m_FriendGacha)
        {
            m_HighRareGacha.gameObject.SetActive(false);
        }
        else if (m_CurrentGacha == m_HighRareGacha)
        {
            m_FriendGacha.gameObject.SetActive(false);
        }
        // Input comes back only after the blend finishes, which stops a second switch from
        // starting in the middle of the animation.
        TGachaButton.s_IsCanInput = true;
    }

    /// <summary>
    /// Disable high rare gacha page
    /// </summary>
    public void DisableHighRareCacha()
    {
        // If no need disable
        if (m_HighRareGacha.gameObject.activeSelf == false)
            return;
        // Only the alpha fades here; EnableFinish later sets the object inactive.
        TCoreTools.BlendingToZero(m_HighRareGacha, "alpha", 0.3f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true);
        m_HightRareGachaPage.StopShowPic();
    }

    /// <summary>
    /// Enable friend gacha page
    /// </summary>
    public void EnableFriendCacha()
    {
        if (m_CurrentGacha == m_FriendGacha)
        {
            return;
        }
        TGachaButton.s_IsCanInput = false;
        // The friend page is marked current before it is activated, which is the opposite order to
        // the high rare page.
        m_CurrentGacha = m_FriendGacha;
        
        // Animation
        m_FriendGacha.alpha = 0.0f;
        Transform t = m_FriendGacha.transform;
        t.localScale = Vector3.one * 1.2f;
        t.localPosition = new Vector3(0.0f, -300.0f, 0.0f);
        TCoreTools.LocalPositionTo(t, Vector3.zero, 0.5f);
        TCoreTools.LocalScaleTo(t, Vector3.one, 0.5f);
        TCoreTools.BlendingToOne(m_FriendGacha, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true, EnableFinish);

        // Set title
        m_Label.text = TLocalizationSystem.Instance.GetText("FRIEND_GACHA");
        e_CurrentGachaType = TGlobalEnum.GACHA_TYPE.FRIEND_GACHA;
        m_FriendGacha.gameObject.SetActive(true);
        GetPic();
    }

    /// <summary>
    /// Disable friend gacha page
    /// </summary>
    public void DisableFriendCacha()
    {
        // If no need disable
        if (m_FriendGacha.gameObject.activeSelf == false)
            return;
        TCoreTools.BlendingToZero(m_FriendGacha, "alpha", 0.3f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true);
        m_FriendGachaPage.StopShowPic();
    }

    /// <summary>
    /// Call back function of load gacha effect finish
    /// </summary>
    protected void LoadGachaEffectFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            // If the effect prefab fails to load, the screen stays faded out and the main menu
            // mask remains on.
            return;
        }

        TGachaEffect2.Instance.FadeIn();
        TFadeSystem.Instance.FadeIn(1.0f, ScreenFadeOutFinish);
    }

    /// <summary>
    /// Screen fade in finish
    /// </summary>
    protected void ScreenFadeInFinish()
    {
        // Input is blocked while the reveal effect loads and plays.
        TGachaButton.s_IsCanInput = false;
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
        TPrefabLoader.LoadPrefabWithInstance("GachaEffect2", "UI", LoadGachaEffectFinish);
    }

    /// <summary>
    /// Screen fade out finish
    /// </summary>
    protected void ScreenFadeOutFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    public void GetPic()
    {
        // Both info pictures are reset and stopped so only the selected type's page shows one.
        m_FriendGachaPage.m_InfoPic.alpha = 0;
        m_HightRareGachaPage.m_InfoPic.alpha = 0;
        m_FriendGachaPage.StopShowPic();
        m_HightRareGachaPage.StopShowPic();
        if (e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
        {
            m_HightRareGachaPage.ShowPic();
        }
        else if (e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
        {
            m_FriendGachaPage.ShowPic();
        }
    }

    /// <summary>
    /// Change page value
    /// </summary>
    public void ChangePageValue()
    {
        if (m_HightRareGachaPage.gameObject.activeSelf)
        {
            m_HightRareGachaPage.ChangePageValue();
        }
        if (m_FriendGachaPage.gameObject.activeSelf)
        {
            m_FriendGachaPage.ChangePageValue();
        }
    }

    /// <summary>
    /// Start gacha
    /// </summary>
    public void Gacha()
    {
        TMainMenuUI.Instance.EnableMask();

        // Collider is enabled whenever a draw starts, whether tutorial or normal.
        if ( TPlayer.s_SuperColliderCollider != null )
            TPlayer.s_SuperColliderCollider.enabled = true;

        // Tutorial 4 : gacha event
        if (TTutorial4.Instance != null && TTutorial4.Instance.e_Step == TTutorial4.STEP_TYPE.TUTORIAL_14)
        {
            // Minus gem
            TPlayer.Instance.PlayerData.m_Gems -= 10;
            // Previous results are cleared before the request so the reveal shows only this draw's
            // results.
            TPlayer.Instance.PlayerData.m_GachaList.Clear();

            // Enable synchronize UI
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            // The flag is reset before sending so Update reacts only to this request's reply.
            Fenvelin.Network.T2048.TSSend_FirstGacha.s_IsRecevieData = false;
            TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_FirstGacha(true));
        }
        // Normal gacha event
        else
        {
            if (e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
            {
                // The cost is deducted on the client before the server replies, so the total is
                // the unit price times m_GachaCount, e.g. 5 times 10 deducts 50.
                TPlayer.Instance.PlayerData.m_FriendPoint -= TFormula.FriendGachaPoint() * m_GachaCount;
            }
            else if (e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
            {
                TPlayer.Instance.PlayerData.m_Gems -= TFormula.GemGachaPoint() * m_GachaCount;
            }
            TPlayer.Instance.PlayerData.m_GachaList.Clear();

            // Enable synchronize UI
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            // Update waits for this flag and then starts the fade and reveal sequence.
            Fenvelin.Network.T2048.TSSend_Gacha.s_IsRecevieData = false;
            TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_Gacha(e_CurrentGachaType, m_GachaCount));
            m_HightRareGachaPage.DoChange();
            m_FriendGachaPage.DoChange();
            ChangePageValue();
        }
    }
}
