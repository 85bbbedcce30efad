/*
 * Drives one stage card in the stage list. Initial fills the card from a stage definition and the
 * player's record for it. CheckBuff then looks for an active event buff that matches the stage
 * and, if one is found, shows it with a countdown coroutine that updates once a second. Clicking
 * the card scales the stamina cost by the buff, checks the player's energy, copies the selection
 * into TGlobal statics and moves the adventure UI to the friend step. One looping outline tween,
 * built paused in Awake, pulses the status label while the stage is NEW, and OnDestroy kills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class TStage : MonoBehaviour
{
    /// <summary>
    /// Set by Initial and read by OnClick, so Initial must run before the card can be clicked.
    /// </summary>
    protected TStageDataCenter.TStageData m_StageData = null;
    /// <summary>
    /// Null when the player has no record for this stage; in that case the status text and the
    /// reward area are hidden.
    /// </summary>
    protected TPlayerData.TStageData m_PlayerStageData = null;
    public UIWidget m_Root = null;
    public UISprite m_BossPic = null;
    public UISprite m_HeadFrame = null;
    public UILabel m_StageNumber = null;
    public UILabel m_StageName = null;
    public UILabel m_Energy = null;
    public UISprite m_RewardPic = null;
    public UILabel m_StageStatus = null;
    public GameObject m_DontRoot = null;
    public UISprite m_DontSymbol = null;
    public GameObject m_EventRoot = null;
    public UILabel m_EventDesc = null;
    public UILabel m_EventTime = null;
    public UILabel m_Waves = null;
    public UISprite m_BGBoard = null;
    public UISprite m_DropRoleFrame = null;
    public UISprite m_DropRoleHead = null;
    public GameObject m_RewardRoot = null;

    /// <summary>
    /// Built once in Awake and reused by every Initial, so it is paused and restarted rather than
    /// recreated.
    /// </summary>
    protected Tweener m_OutlineTweener = null;
    /// <summary>
    /// The buff that CheckBuff matched to this stage, or null. OnClick uses it to scale the stamina
    /// cost and passes it to TGlobal together with m_BuffInfo.
    /// </summary>
    protected TBuffStageDataCenter.TBuffStageData m_BuffStageData = null;
    protected TBuffInfo m_BuffInfo = null;
    /// <summary>
    /// End time of the active buff, set by EnableBuff; RefreshTimeLabel compares the current tick
    /// count against its Ticks.
    /// </summary>
    protected System.DateTime m_DateTo = default(System.DateTime);

    /// <summary>
    /// Gradient bottom colour for the NEW label, whose outline pulses between black and
    /// NEW_EFFECT_COLOR.
    /// </summary>
    protected static Color NEW_BOTTOM_COLOR = new Color(1.0f, 0.78431374f, 0.0f);
    protected static Color NEW_EFFECT_COLOR = new Color(1.0f, 0.5019608f, 0.0f);
    protected static Color CLEAR_BOTTOM_COLOR = new Color(0.0f, 0.78431374f, 1.0f);

    public TStageDataCenter.TStageData StageData { get { return m_StageData; } }

    private void Awake()
    {
        // HOTween arguments
        TweenParms _TweenParms = new TweenParms();
        // AutoKill(false) keeps the tweener alive after it completes, so each Initial can pause
        // and restart it; this is also why OnDestroy has to kill it.
        _TweenParms.AutoKill(false);
        _TweenParms.Prop("effectColor", NEW_EFFECT_COLOR);
        _TweenParms.Ease(EaseType.EaseOutSine);
        // With -1 loops and Yoyo, the outline colour fades to orange and back without end, 0.75
        // seconds each way.
        _TweenParms.Loops(-1, LoopType.Yoyo);
        // Packaging HOTween.
        m_OutlineTweener = HOTween.To(m_StageStatus, 0.75f, _TweenParms);
        // Stays paused until Initial finds a NEW stage.
        m_OutlineTweener.Pause();
    }

    private void OnDisable()
    {
        // Stops the buff countdown while the card is hidden; only a later Initial, through
        // CheckBuff, starts it again.
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        m_StageData = null;
        // Clear HOTween component.
        m_OutlineTweener.Kill();
        StopAllCoroutines();
    }

    public void Initial(TStageDataCenter.TStageData iStageData, TPlayerData.TStageData iPlayerStage)
    {
        m_StageData = iStageData;
        // Parses the island id string into the enum; its integer value later forms the first part
        // of the stage number.
        TGlobalEnum.ISLAND_TYPE _iType = TCoreTools.StringToEnum<TGlobalEnum.ISLAND_TYPE>(iStageData.IslandID);
        m_StageName.text = TLocalizationSystem.Instance.GetText(m_StageData.StageStrID);
        // Shows the base cost, so Stamina 8 gives "-8"; any buff scaling is applied only in
        // OnClick.
        m_Energy.text = "-" + m_StageData.Stamina;
        {
            // The frame sprite comes from the boss role's Property1; if the role is unknown, the
            // frame keeps its previous sprite.
            TRoleDataCenter.TRoleData _RoleData = TRoleDataCenter.Instance.GetData(iStageData.BossId);
            if (_RoleData != null)
            {
                m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(_RoleData.Property1);
            }
        }
        UIAtlas _Altas = null;
        // Check the Alats
        {
            TRoleDataCenter.TRoleData _RoleData = TRoleDataCenter.Instance.GetData(iStageData.BossId);
            if (_RoleData != null)
            {
                // The head atlas is chosen by the boss's rarity.
                _Altas = TGameInitial.GetHeadAtlas(_RoleData.Rare);
                if (_Altas != null)
                {
                    m_BossPic.atlas = _Altas;
                }
            }
        }
        // The boss sprite is looked up by boss id in whichever atlas is set; if the role or atlas
        // was not found, the previous atlas stays.
        m_BossPic.spriteName = iStageData.BossId;
        m_BossPic.width = TGlobal.s_HeadPicWidth;
        m_BossPic.height = TGlobal.s_HeadPicHeight;

        if (iPlayerStage != null)
        {
            m_PlayerStageData = iPlayerStage;

            // Paused first so that a reused card that showed NEW stops pulsing; only the NEW
            // branch restarts the tween.
            m_OutlineTweener.Pause();
            if (iPlayerStage.e_Status == TGlobalEnum.STAGE_STATUS.NEW)
            {
                m_StageStatus.text = "NEW";
                m_StageStatus.gradientBottom = NEW_BOTTOM_COLOR;
                m_StageStatus.gradientTop = Color.white;
                m_StageStatus.effectColor = Color.black;
                m_OutlineTweener.Restart();
            }
            else if (iPlayerStage.e_Status == TGlobalEnum.STAGE_STATUS.PLAY)
            {
                // PLAY shows no label; the colours from earlier use are left as they were.
                m_StageStatus.text = string.Empty;
            }
            else if (iPlayerStage.e_Status == TGlobalEnum.STAGE_STATUS.CLEAR)
            {
                m_StageStatus.text = "CLEAR!";
                m_StageStatus.gradientBottom = CLEAR_BOTTOM_COLOR;
                m_StageStatus.gradientTop = Color.white;
                m_StageStatus.effectColor = Color.black;
            }
        }
        else
        {
            m_PlayerStageData = null;
            m_OutlineTweener.Pause();
            m_StageStatus.text = string.Empty;
        }

        m_Waves.text = iStageData.Steps + "WAVES";
        // StageType 1 shows an "island-level" number on the standard board. Types 2 and 3 hide the
        // number and use the second board sprite. Any other type leaves both unchanged.
        if (m_StageData.StageType == 1)
        {
            m_StageNumber.gameObject.SetActive(true);
            if (_iType == TGlobalEnum.ISLAND_TYPE.I001)
            {
                // For the first island.
                if (m_StageData.StageNumber == 1 || m_StageData.StageNumber == 2)
                {
                    // On the first island, stage numbers 1 and 2 get no number label.
                    m_StageNumber.gameObject.SetActive(false);
                }
                else
                {
                    // The island enum value plus one, then the level id: island value 2 with
                    // StageLvID 5 gives "3-5".
                    m_StageNumber.text = ((int)(_iType + 1)) + "-" + m_StageData.StageLvID;
                }
            }
            else
            {
                m_StageNumber.text = ((int)(_iType + 1)) + "-" + m_StageData.StageLvID;
            }
            m_BGBoard.spriteName = "Adventure_StageList";
        }
        else
        if (m_StageData.StageType == 2)
        {
            // Hide the Number.
            m_StageNumber.gameObject.SetActive(false);
            m_BGBoard.spriteName = "Adventure_StageList2";
        }
        else
        if (m_StageData.StageType == 3)
        {
            m_StageNumber.gameObject.SetActive(false);
            m_BGBoard.spriteName = "Adventure_StageList2";
        }

        // Handling the reward.
        if (iPlayerStage == null || iPlayerStage.e_Status == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            // A stage with no player record, or one already cleared, shows no reward.
            m_RewardRoot.SetActive(false);
        }
        else
        {
            m_RewardRoot.SetActive(true);
            // Set when at least one reward is shown, either diamonds or a monster that was found;
            // if neither is shown, the whole reward area is hidden again below.
            bool _Show = false;
            if (iStageData.DropDiamond == 0)
            {
                m_RewardPic.gameObject.SetActive(false);
            }
            else
            {
                m_RewardPic.gameObject.SetActive(true);
                _Show = true;
            }

            // DropMonster holds the string "0" when the stage drops no monster.
            if (iStageData.DropMonster.Equals("0"))
            {
                m_DropRoleFrame.gameObject.SetActive(false);
                m_DropRoleHead.gameObject.SetActive(false);
            }
            else
            {
                // Check Monster role.
                TRoleDataCenter.TRoleData _iRoleData = TRoleDataCenter.Instance.GetData(iStageData.DropMonster);
                if (_iRoleData != null)
                {
                    m_DropRoleFrame.gameObject.SetActive(true);
                    m_DropRoleHead.gameObject.SetActive(true);
                    m_DropRoleFrame.spriteName = TTools.AttributeToFrameSpriteName(_iRoleData.Property1);
                    UIAtlas _DropAltas = TGameInitial.GetHeadAtlas(_iRoleData.Rare);
                    if (_DropAltas != null)
                    {
                        m_DropRoleHead.atlas = _DropAltas;
                    }
                    // The drop head uses the role's DataID as its sprite name, in the atlas for
                    // the role's rarity.
                    m_DropRoleHead.spriteName = _iRoleData.DataID;
                    _Show = true;
                }
                else
                {
                    m_DropRoleFrame.gameObject.SetActive(false);
                    m_DropRoleHead.gameObject.SetActive(false);
                }
            }

            if (_Show == false)
            {
                m_RewardRoot.gameObject.SetActive(false);
            } 
        }

        // Both roots are reset here; CheckBuff below may show the event root again, so this must
        // come first.
        m_DontRoot.SetActive(false);
        m_EventRoot.SetActive(false);

        // Stops a countdown left from the card's previous stage and clears the old buff before
        // CheckBuff picks a new one; otherwise a reused card could pass a stale buff to OnClick.
        StopAllCoroutines();
        m_BuffInfo = null;
        m_BuffStageData = null;

        // Check the Buff.
        CheckBuff();
    }

    //==============================================
    // Function button.
    //==============================================

    private void OnClick()
    {
        // Base cost, scaled below by each buff slot whose type is 1.
        int _Stamina = m_StageData.Stamina;
        // Deal with the buff energy.
        if (m_BuffStageData != null)
        {
           if (m_BuffStageData.BuffType1 == 1)
           {
               // Effect is in thousandths: Effect1 500 gives 0.5, so a cost of 9 becomes (int)4.5
               // = 4. When both slots apply, they multiply, and each cast truncates.
               float _Percent = (float)m_BuffStageData.Effect1 / 1000.0f;
               _Stamina = (int)(_Stamina * _Percent);
           }
           if (m_BuffStageData.BuffType2 == 1)
           {
               float _Percent = (float)m_BuffStageData.Effect2 / 1000.0f;
               _Stamina = (int)(_Stamina * _Percent);
           }
        }
        // Stamina check.
        if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
        {
            // When energy is at or above the maximum, a shortfall opens a warning dialog with only
            // a cancel button; below the maximum, a shortfall opens the energy warning mask
            // instead.
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < _Stamina)
            {
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"),
                                                   TLocalizationSystem.Instance.GetText("STAMINA_LIMIT_NOT_ENOUGH"),
                                                   TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
                                                   TWarningUIButton.BUTTON_TYPE.NONE,
                                                   string.Empty,
                                                   TWarningUIButton.BUTTON_TYPE.CANCEL);
                return;
            }
        }
        else
        {
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < _Stamina)
            {
                // Stamina insufficient.
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING, null);
                return;
            }
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
        // The selected stage, player record, monster group and buff are stored in TGlobal statics
        // for the following screens; the buff pair may be null.
        TGlobal.s_SelectStage = m_StageData;
        TGlobal.s_SelectPlayerStage = m_PlayerStageData;
        TGlobal.s_SelectMonsterGroupID = m_StageData.MonsterGroupID;
        TGlobal.s_SelectBuffStageData = m_BuffStageData;
        TGlobal.s_SelectBuffStageInfo = m_BuffInfo;

        // During tutorial 2, the tutorial advances first and calls ToFriend itself; otherwise the
        // friend step opens at once.
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
        {
            TTutorial2.Instance.Next(ToFriend);
        }
        else
        {
            ToFriend();
        }
    }

    protected void ToFriend()
    {
        // Change status.
        TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.FRIEND); 
    }

    //==============================================
    // Buff handler.
    //==============================================

    protected void CheckBuff()
    {
        // Goes through every buff in the list with no early exit, so EnableBuff may run more than
        // once for the same card.
        List<TBuffInfo> _BuffInfoList = TBOManager.Instance.GetBuff();
        if (_BuffInfoList != null)
        {
            foreach (TBuffInfo _iBuffInfo in _BuffInfoList)
            {
                // An end date of 0 means the buff never ends; otherwise the buff counts only
                // inside its from/to window in the system time zone.
                if (_iBuffInfo.m_To_date == 0 ||
                    TTools.IsTimeOK(_iBuffInfo.m_From_date, _iBuffInfo.m_To_date, TSystem.Instance.m_TimeZone))
                {
                    foreach (TBuffID _iBuffID in _iBuffInfo.m_Buff_id)
                    {
                        // Buff ids that have no stage buff data are skipped.
                        TBuffStageDataCenter.TBuffStageData _iBuffData = TBuffStageDataCenter.Instance.GetData(_iBuffID.m_ID);
                        if (_iBuffData == null)
                        {
                            continue;
                        }
                        // Target 1 matches by element. TargetParameter is an integer of
                        // BUFFSTAGE_PARAMETER flags, and the stage's Property (1 to 5) must have
                        // the matching flag: FIRE, WATER, WOOD, LIGHT or DARK in that order.
                        if (_iBuffData.Target == 1)
                        {
                            int _iNum = 0;
                            // A parameter that is not an integer skips this buff.
                            if (int.TryParse(_iBuffData.TargetParameter, out _iNum) == false)
                            {
                                continue;
                            }
                            TGlobalEnum.BUFFSTAGE_PARAMETER _iBuffAttr = (TGlobalEnum.BUFFSTAGE_PARAMETER)_iNum;

                            if (m_StageData.Property == 1 && _iBuffAttr.Has(TGlobalEnum.BUFFSTAGE_PARAMETER.FIRE))
                            {
                                EnableBuff(_iBuffInfo, _iBuffData);
                            }
                            else if (m_StageData.Property == 2 && _iBuffAttr.Has(TGlobalEnum.BUFFSTAGE_PARAMETER.WATER))
                            {
                                EnableBuff(_iBuffInfo, _iBuffData);
                            }
                            else if (m_StageData.Property == 3 && _iBuffAttr.Has(TGlobalEnum.BUFFSTAGE_PARAMETER.WOOD))
                            {
                                EnableBuff(_iBuffInfo, _iBuffData);
                            }
                            else if (m_StageData.Property == 4 && _iBuffAttr.Has(TGlobalEnum.BUFFSTAGE_PARAMETER.LIGHT))
                            {
                                EnableBuff(_iBuffInfo, _iBuffData);
                            }
                            else if (m_StageData.Property == 5 && _iBuffAttr.Has(TGlobalEnum.BUFFSTAGE_PARAMETER.DARK))
                            {
                                EnableBuff(_iBuffInfo, _iBuffData);
                            }
                        }
                        else if (_iBuffData.Target == 2)
                        {
                            // Target 2 matches by island: the parameter must equal the currently
                            // selected island id.
                            if (TGlobal.s_SelectIslandID.Equals(_iBuffData.TargetParameter))
                            {
                                EnableBuff(_iBuffInfo, _iBuffData);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each match overwrites m_BuffInfo and m_BuffStageData, so when several buffs match, the last
    /// one in list order is kept and its description is shown.
    /// </summary>
    protected void EnableBuff(TBuffInfo iBuffInfo, TBuffStageDataCenter.TBuffStageData iBuffData)
    {
        m_EventRoot.SetActive(true);
        m_EventDesc.text = TLocalizationSystem.Instance.GetText(iBuffData.BuffID);

        m_BuffInfo = iBuffInfo;
        m_BuffStageData = iBuffData;

        // An end date of 0 shows "-" and starts no countdown.
        if (m_BuffInfo.m_To_date == 0)
        {
            m_EventTime.text = "-";
        }
        else
        {
            // The end timestamp is converted, using the system time zone, into m_DateTo before the
            // countdown starts.
            m_DateTo = TCoreTools.PHPTimeToCSharpTime(m_BuffInfo.m_To_date, TSystem.Instance.m_TimeZone);
            StartCoroutine(RefreshTimeLabel());
        }
    }

    private IEnumerator RefreshTimeLabel()
    {
        if (m_BuffInfo == null)
        {
            yield break;
        }

        // If the buff has already expired at start, the event panel is hidden and no loop runs.
        long _Now = TTools.GetNowTimeTick();
        if (_Now > m_DateTo.Ticks)
        {
            m_EventTime.text = "-";
            m_EventRoot.SetActive(false);
            yield break;
        }

        // Refreshes once a second until OnDisable, OnDestroy or the next Initial stops it. If the
        // buff expires during the loop, the label shows "-" but the event panel stays visible.
        while (true)
        {
            _Now = TTools.GetNowTimeTick();
            if (m_BuffInfo.m_To_date == 0)
            {
                m_EventTime.text = "-";
            }
            else if (_Now > m_DateTo.Ticks)
            {
                m_EventTime.text = "-";
            }
            else
            {
                // Only the largest non-zero unit is shown: 1 day 5 hours gives "1D", 3 hours 20
                // minutes gives "3H", and 40 seconds gives "40S".
                System.TimeSpan _TimeSpan = new System.TimeSpan(m_DateTo.Ticks - _Now);
                if (_TimeSpan.Days > 0)
                {
                    m_EventTime.text = _TimeSpan.Days + "D";
                }
                else if(_TimeSpan.Hours > 0)
                {
                    m_EventTime.text = _TimeSpan.Hours + "H";
                }
                else if (_TimeSpan.Minutes > 0)
                {
                    m_EventTime.text = _TimeSpan.Minutes + "M";
                }
                else
                {
                    m_EventTime.text = _TimeSpan.Seconds + "S";
                }
            }
            
            yield return new WaitForSeconds(1);
        }
    }
}
