/*
 * Singleton main-menu HUD. Awake claims the instance and prepares the screen for the current
 * tutorial stage. Update redraws the energy recovery timer every frame and copies player data into
 * the labels every 20th frame through Refresh. Loaded shows the input mask, refreshes the HUD,
 * starts music and requests achievements and mail. Initial runs the tutorial step and hides the
 * mask. The Direct methods fake a button press by sending OnClick; the store and event buttons
 * first fetch data in a coroutine while the synchronize screen is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TMainMenuUI : MonoBehaviour
{
    protected static TMainMenuUI s_Instance = null;

    //玩家資訊
    public UILabel m_PlayerName;
    public UILabel m_PlayerRank;
    public UILabel m_PlayerCoins;
    public UILabel m_PalyerGems;
    public UILabel m_PlayerEnergy;
    public UILabel m_RecoverTime;
    public UISlider m_EenrgySlider;
    public UISprite m_ExpBar;

    public GameObject m_TeamGroup;
    public GameObject m_Mask;
    public GameObject m_ButtonRoot;
    public GameObject m_Mail;
    public UISprite m_OfferRoleHead;
    public UISprite m_OfferRoleFrame;

    //按鈕
    public TMainMenuButton m_GachaButton;
    public TMainMenuButton m_AdvButton;
    public TMainMenuButton m_VillageButton;
    public TMainMenuButton m_OfferRoleButton;
    public TMainMenuButton m_StoreButton;
    public TMainMenuButton m_EventButton;
    public TMainMenuButton m_CompeteButton;

    //按鈕指示物
    public UISprite m_AdventureIcon;
    public UISprite m_TeamEditIcon;
    public UISprite m_BackbagIcon;
    public UISprite m_VillageIcon;
    public UISprite m_GachaIcon;

    public UILabel m_RoleLevel;

    /// <summary>
    /// Static and shared beyond this instance; Loaded refreshes it when it is set.
    /// </summary>
    public static TCardPanel s_CardPanel;

    /// <summary>
    /// Local positions for the team group: hidden below the screen and shown. HideTeadGroup and
    /// ShowTeadGroup tween between them.
    /// </summary>
    protected Vector3 m_TeamHidePos = new Vector3(0, -150, 0);
    protected Vector3 m_TeamShowPos = new Vector3(0, 18, 0);
    /// <summary>
    /// Multicast callback: EnableMask adds to it, MaskClick invokes it, and DisableMask and
    /// OnDestroy clear it.
    /// </summary>
    protected event System.Action m_MaskCallback;
    public TMainMenuButton m_BagsButton;


    public static int m_TeamIndex = 0;

    public THardMode m_HardMode;
    public GameObject m_HardModeRoot;
    public GameObject m_HardModeEffect;
    protected TPressHeadShowRole m_PressRole;
    public TAssistMsgBubbleUp m_AssistMsg;
    public GameObject m_AssistButton;

    public static TMainMenuUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            // Tutorial finished: disable the tutorial collider, treat a resumed battle as a plain
            // main-menu start, and initialise the bulletin and mail. The two tutorial stages open
            // their own masks instead.
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            {
                if (TPlayer.s_SuperColliderCollider != null)
                {
                    TPlayer.s_SuperColliderCollider.enabled = false;
                }

                if (TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.RESUME_BATTLE)
                {
                    TGameManager.Instance.InitialType = TGlobalEnum.GAME_INITIAL_TYPE.MAIN_MENU;
                }

                TGameManager.Instance.BulledAndMailInitial();
            }
            else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
            {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_2);
            }
            else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
            {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_4);
            }

            // The hard-mode button and effect start hidden; ShowHardModeButton and ToHardMode turn
            // them on.
            m_HardModeEffect.gameObject.SetActive(false);
            m_HardModeRoot.SetActive(false);

            if (m_OfferRoleFrame != null)
            {
                // Cached here; ResetOfferRole tries again if this lookup finds nothing.
                m_PressRole = m_OfferRoleFrame.GetComponent<TPressHeadShowRole>();
            }
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // Only the live singleton tears down the TMainMenuButton subsystem and clears the
        // reference. A duplicate removed in Awake leaves both alone.
        if (s_Instance == this)
        {
            TMainMenuButton.DestroySubSystem();
            s_Instance = null;
        }
        m_MaskCallback = null;
    }

    private void Update()
    {
        // A nonzero use tick shows the timer. For example, 125 seconds gives minutes 2 and seconds
        // 5, shown as "2:05", and 600 gives "10:00". Minutes are never zero-padded.
        if (TPlayer.Instance.PlayerData.m_EnergyUseTimeTick != 0)
        {
            m_RecoverTime.gameObject.SetActive(true);

            if (TPlayer.s_RecoverSecond <= 0)
            {
                m_RecoverTime.text = "00:00";
            }
            else
            {
                int _Min = TPlayer.s_RecoverSecond / 60;
                int _Sec = TPlayer.s_RecoverSecond % 60;
                if (_Sec < 10)
                {
                    m_RecoverTime.text = _Min.ToString() + ":0" + _Sec.ToString();
                }
                else
                {
                    m_RecoverTime.text = _Min.ToString() + ":" + _Sec.ToString();
                }
            }
        }
        else
        {
            m_RecoverTime.gameObject.SetActive(false);
        }

        // Full refresh on every 20th frame, about three times a second at 60 fps.
        if (Time.frameCount % 20 == 0)
        {
            Refresh();
        }
    }

    private void Loaded()
    {
        // Input is masked while loading; Initial removes the mask.
        EnableMask();

        Refresh();

        TAudioManager.Instance.PlayBGM(TGlobalEnum.BGM_TYPE.BGM01002.ToString());
        TConnectServer.Instance.SendAction(new TCSend_RequestAchievement());
        TConnectServer.Instance.SendAction(new TCSend_RequestMail());

        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_2);
        }
        else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_4);
        }

        if (s_CardPanel != null)
        {
            s_CardPanel.Refresh();
        }

        TAudioManager.Instance.PrepareSESetting(TGlobalEnum.SOUND_TYPE.COMMON.ToString());
    }

    private void Initial()
    {
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
        {
            if (TTutorial2.Instance != null)
                TTutorial2.Instance.DoIt();
        }
        else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
        {
            if (TTutorial4.Instance != null)
                TTutorial4.Instance.DoIt();
        }

        DisableMask();
    }

    public void Refresh()
    {
        m_PlayerName.text = TPlayer.Instance.PlayerData.m_PlayerName;
        m_PlayerRank.text = TPlayer.Instance.PlayerData.m_Rank.ToString();
        m_PalyerGems.text = TPlayer.Instance.PlayerData.m_Gems.ToString();
        m_PlayerCoins.text = TPlayer.Instance.PlayerData.m_Coins.ToString();
        if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint > TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
        {
            // Energy above the maximum shows the current value in yellow, using NGUI colour tags.
            m_PlayerEnergy.text = "[FFFF00]" +
                TPlayer.Instance.PlayerData.m_CurrentEnergyPoint.ToString() + "[-]" + "/" +
                TPlayer.Instance.PlayerData.m_MaxEnergyPoint.ToString();
        }
        else
        {
            m_PlayerEnergy.text = TPlayer.Instance.PlayerData.m_CurrentEnergyPoint.ToString() + "/" +
                TPlayer.Instance.PlayerData.m_MaxEnergyPoint.ToString();
        }
        if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint == TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
        {
            m_RecoverTime.text = string.Empty;
        }
        // Fill ratio of current to maximum energy: 30 of 60 gives 0.5. Overflowing energy gives a
        // value above 1.
        m_EenrgySlider.value = (float)TPlayer.Instance.PlayerData.m_CurrentEnergyPoint / (float)TPlayer.Instance.PlayerData.m_MaxEnergyPoint;

        m_ExpBar.fillAmount = TPlayerUpgradeDataCenter.Instance.ExpToPercent(TPlayer.Instance.PlayerData.m_Rank, TPlayer.Instance.PlayerData.EXP);

        //助戰角色圖像
        ResetOfferRole();
    }

    public void HideTeadGroup()
    {
        if (m_TeamGroup == null)
        {
            return;
        }

        TCoreTools.LocalPositionTo(m_TeamGroup.transform, m_TeamHidePos, 0.75f, EaseType.EaseOutSine);
        // The mail icon moves right by the larger of the target resolution width and the screen
        // width.
        TCoreTools.LocalPositionTo(m_Mail.transform, new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0), 0.75f, EaseType.EaseOutSine);

        // Hiding the team group also reports the selected team index to the server.
        TConnectServer.Instance.SendAction(new TCSend_TeamSelect(TPlayer.Instance.PlayerData.SelectTeamIndex));
    }

    public void ShowTeadGroup()
    {
        if (m_TeamGroup == null)
        {
            return;
        }

        // Without a TTeamHead component nothing moves.
        TTeamHead _TeamHead = m_TeamGroup.GetComponent<TTeamHead>();
        if (_TeamHead == null)
        {
            return;
        }

        // The heads are initialised before the group slides into view.
        _TeamHead.Initial();

        TCoreTools.LocalPositionTo(m_TeamGroup.transform, m_TeamShowPos, 0.75f, EaseType.EaseOutSine);
        TCoreTools.LocalPositionTo(m_Mail.transform, new Vector3(250, 100, 0), 0.75f, EaseType.EaseOutSine);
    }

    public void EnableMask(System.Action iCallback = null)
    {
        if (m_Mask == null)
        {
            return;
        }
        m_Mask.SetActive(true);
        // A null callback still shows the mask. Each non-null callback is added to the others and
        // they all fire on MaskClick until DisableMask clears them.
        if (iCallback != null)
        {
            m_MaskCallback += iCallback;
        }
    }

    public void DisableMask()
    {
        if (m_Mask == null)
        {
            return;
        }
        m_Mask.SetActive(false);
        m_MaskCallback = null;
    }

    public bool IsMaskEnable()
    {
        if (m_Mask == null)
        {
            return false;
        }
        return m_Mask.activeSelf;
    }

    public void DirectToGacha()
    {
        if (m_GachaButton == null)
        {
            return;
        }
        // DontRequireReceiver keeps the call from raising an error when nothing handles OnClick.
        m_GachaButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public void DirectToAdvOrVillage()
    {
        // The ADVENTURE type presses the adventure button; any other type presses the village
        // button.
        if (TMainMenuButton.se_UIType == TMainMenuButton.BUTTON_TYPE.ADVENTURE)
        {
            if (m_AdvButton == null)
            {
                return;
            }
            m_AdvButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            if (m_VillageButton == null)
            {
                return;
            }
            m_VillageButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnOfferRole()
    {
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString());

        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE);
    }

    public void DirectToOfferRoleSelect()
    {
        if (m_OfferRoleButton == null)
        {
            return;
        }
        m_OfferRoleButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public void DirectToStore()
    {
        if (m_StoreButton == null)
        {
            return;
        }

        // When the store data needs refreshing, the button is pressed only after
        // GetGiftWithPurchaseData succeeds.
        if (TBOManager.Instance.IsStoreFeedbackRefresh())
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            StartCoroutine(GetGiftWithPurchaseData());
        }
        else
        {
            m_StoreButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DirectToEvent()
    {
        if (m_EventButton == null)
        {
            return;
        }

        if (TBOManager.Instance.IsActivityTimeRefresh())
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            StartCoroutine(GetActivityData());
        }
        else
        {
            m_EventButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void DirectToCompete()
    {
        m_CompeteButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    //更新助戰角色
    public void ResetOfferRole()
    {
        // Without offer-role data, the head, frame and level shown before stay unchanged.
        if (TPlayer.Instance.PlayerData.m_OfferRoleData != null)
        {
            TPlayer.Instance.SetOfferRole(TPlayer.Instance.PlayerData.m_OfferRoleSN);

            if (m_PressRole == null)
            {
                if (m_OfferRoleFrame != null)
                {
                    m_PressRole = m_OfferRoleFrame.GetComponent<TPressHeadShowRole>();
                }
            }

            if (m_PressRole != null)
            {
                m_PressRole.PlayerMemberInitial(TPlayer.Instance.PlayerData.m_OfferRoleMember, TPressHeadShowRole.STATUS_TYPE.LEADER);
            }

            // The atlas is chosen by rarity. If none is found, the current atlas is kept but the
            // sprite name is still replaced.
            UIAtlas _OfferAtlas = TGameInitial.GetHeadAtlas(TPlayer.Instance.PlayerData.m_OfferRoleData.Rare);
            if (_OfferAtlas != null)
            {
                m_OfferRoleHead.atlas = _OfferAtlas;
            }
            m_OfferRoleHead.spriteName = TPlayer.Instance.PlayerData.m_OfferRoleData.DataID;
            m_OfferRoleHead.width = TGlobal.s_HeadPicWidth;
            m_OfferRoleHead.height = TGlobal.s_HeadPicHeight;

            m_OfferRoleFrame.spriteName = TTools.AttributeToFrameSpriteName(TPlayer.Instance.PlayerData.m_OfferRoleData.Property1);

            m_RoleLevel.text = TTools.LevelLabel(TPlayer.Instance.PlayerData.m_OfferRoleMember.m_Level, TPlayer.Instance.PlayerData.m_OfferRoleData);
        }
    }

    public void MaskClick()
    {
        if (m_MaskCallback != null)
        {
            m_MaskCallback();
        }
    }

    public void SwitchMode(TMainMenuButton.BUTTON_TYPE ieType)
    {
        // All five icons are reset to their normal sprite first, then the selected one gets its 02
        // variant. A type with no branch leaves all of them normal. MakePixelPerfect resizes each
        // one to its sprite.
        m_AdventureIcon.spriteName = "MainMenu_Adventure";
        m_AdventureIcon.MakePixelPerfect();
        m_TeamEditIcon.spriteName = "MainMenu_TeamEdit";
        m_TeamEditIcon.MakePixelPerfect();
        m_BackbagIcon.spriteName = "MainMenu_Backpack";
        m_BackbagIcon.MakePixelPerfect();
        m_VillageIcon.spriteName = "MainMenu_Village";
        m_VillageIcon.MakePixelPerfect();
        m_GachaIcon.spriteName = "MainMenu_Store";
        m_GachaIcon.MakePixelPerfect();

        if (ieType == TMainMenuButton.BUTTON_TYPE.ADVENTURE)
        {
            m_AdventureIcon.spriteName = "MainMenu_Adventure02";
            m_AdventureIcon.MakePixelPerfect();
        }
        else if (ieType == TMainMenuButton.BUTTON_TYPE.TEAM)
        {
            m_TeamEditIcon.spriteName = "MainMenu_TeamEdit02";
            m_TeamEditIcon.MakePixelPerfect();
        }
        else if (ieType == TMainMenuButton.BUTTON_TYPE.BACKBAG)
        {
            m_BackbagIcon.spriteName = "MainMenu_Backpack02";
            m_BackbagIcon.MakePixelPerfect();
        }
        else if (ieType == TMainMenuButton.BUTTON_TYPE.VILLAGE)
        {
            m_VillageIcon.spriteName = "MainMenu_Village02";
            m_VillageIcon.MakePixelPerfect();
        }
        else if (ieType == TMainMenuButton.BUTTON_TYPE.GACHA)
        {
            m_GachaIcon.spriteName = "MainMenu_Store02";
            m_GachaIcon.MakePixelPerfect();
        }
    }

    public void ChangeMailPic(bool iIsHaveMail)
    {
        UISprite _Sprite = m_Mail.GetComponent<UISprite>();

        if (iIsHaveMail == true)
        {
            _Sprite.spriteName = "MainMenu_MSGOn";
        }
        else
        {
            _Sprite.spriteName = "MainMenu_MSGOff";
        }
    }

    protected IEnumerator GetActivityData()
    {
        // Waits for the fetch and then checks BO_Return. On failure the button is not pressed, but
        // the synchronize screen is removed in both cases.
        yield return StartCoroutine(TBOManager.Instance.GetActivityE());
        if (TBOManager.Instance.BO_Return == BO_RETURN.SUCCESS)
        {
            TPlayer.Instance.PrepareActivity();
            m_EventButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
    }

    protected IEnumerator GetGiftWithPurchaseData()
    {
        yield return StartCoroutine(TBOManager.Instance.GetStoreFeedback());
        if (TBOManager.Instance.BO_Return == BO_RETURN.SUCCESS)
        {
            // After success, also requests feedback data from the game server before the store
            // opens.
            TConnectServer.Instance.SendAction(new TCSend_RequestStoreFeedbackData());
            m_StoreButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
    }

    public void ToHardMode(bool iIsHard)
    {
        // The effect follows the flag here, and the flag is also passed on to the adventure screen
        // when one exists.
        m_HardModeEffect.SetActive(iIsHard);

        if (TAdventureUI.Instance != null)
        {
            TAdventureUI.Instance.ToHardMode(iIsHard);
        }
    }

    public void ShowHardModeButton()
    {
        m_HardModeRoot.SetActive(true);

        m_HardMode.Show();
    }

    public void HideHardModeButton(bool iIsEffect)
    {
        m_HardModeRoot.SetActive(false);

        // The effect stays on only in a HARD battle and when iIsEffect is true; otherwise it is
        // turned off.
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            m_HardModeEffect.SetActive(iIsEffect);
        }
        else
        {
            m_HardModeEffect.SetActive(false);
        }
    }

    public void ChangeTeamName()
    {
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.CHANGE_TEAMNAME_UI);
    }

    public void AssistRequest(string iPlayerName)
    {
        // Without a message bubble, the request is ignored.
        if (m_AssistMsg == null)
        {
            return;
        }
        m_AssistMsg.Play(iPlayerName);
    }
}
