/*
 * Shows one stage entry in the story-mode event list and launches that stage when it is tapped.
 * Initial fills the labels, the boss and drop-monster heads, the reward visibility and the status
 * badge. It then runs CheckBuff, which looks for an active buff aimed at the stage's island and,
 * through EnableBuff, shows the event banner and starts a once-per-second countdown coroutine.
 * OnClick reads the stored buff to work out the energy cost and checks the player's energy. It
 * then writes the stage, the player record, the stage type and the buff into TGlobal before
 * handing over to the friend selection screen. The status outline tween is built once in Awake and
 * reused by every Initial call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 故事模式的活動關卡。
/// </summary>
public class TEventStoryStageItem : MonoBehaviour
{
    /// <summary>
    /// Gradient and outline colours for the NEW and CLEAR badges, written as 0–255 values over 255
    /// so each channel lands in Unity's 0–1 range; 200/255 is about 0.78.
    /// </summary>
    protected static Color NEW_BOTTOM_COLOR = new Color(255.0f / 255.0f, 200.0f / 255.0f, 0.0f);
    protected static Color NEW_EFFECT_COLOR = new Color(255.0f / 255.0f, 128.0f / 255.0f, 0.0f);
    protected static Color CLEAR_BOTTOM_COLOR = new Color(0.0f, 200.0f / 255.0f, 255.0f / 255.0f);

    public TStageDataCenter.TStageData StageData { get { return m_StageData; } }

    protected TStageDataCenter.TStageData m_StageData;				// 關卡資料。
    protected TPlayerData.TStageData m_PlayerStageData;
    protected TPlayerData.TStoryStageData m_PlayerStoryStageData;	// Player 關卡資料。

    public UIWidget m_Root;
    public UISprite m_BossPic;
    public UISprite m_HeadFrame;
    public UILabel m_StageName;				// 關卡名稱。
    public UILabel m_Energy;				// 能量。
    public UISprite m_RewardPic;			// 獎勵商品圖片。
    public UILabel m_StageStatus;			// 關卡狀態。
    public GameObject m_DontRoot;
    public UISprite m_DontSymbol;			// 不球符號。
	public UILabel m_Waves;					// 關卡數。
	public UISprite m_BGBoard;				// 背景板。
	public UISprite m_DropRoleFrame;	// 掉落怪外框。
	public UISprite m_DropRoleHead;		// 掉落怪頭像。
	public UISprite m_LevelType;			// 關卡類別標示。
	public GameObject m_RewardRoot;			// 獎勵根節點。

    /// <summary>
    /// Looping outline pulse on the status label, created once in Awake with AutoKill off so it
    /// survives pausing and restarting; that is also why OnDestroy kills it by hand.
    /// </summary>
    protected Tweener m_OutlineTweener;

    /// <summary>
    /// Selection values kept so OnClick can copy them into TGlobal; the buff pair stays null unless
    /// CheckBuff found a matching buff, and m_DateTo holds that buff's end time converted for the
    /// countdown.
    /// </summary>
    protected TGlobalEnum.STORY_STAGE_TYPE e_StoryStageType;
    protected TBuffStageDataCenter.TBuffStageData m_BuffStageData;
    protected TBuffInfo m_BuffInfo;
    protected DateTime m_DateTo;

    public GameObject m_EventRoot;
    public UILabel m_EventDesc;
    public UILabel m_EventTime;

    private void Awake()
	{
        // Tweens the label's effectColor toward orange over 0.75 s and ping-pongs forever (-1
        // loops with Yoyo); it is paused at once and only restarted for NEW stages.
        TweenParms _Parms = new TweenParms();
        _Parms.AutoKill(false);
        _Parms.Prop("effectColor", NEW_EFFECT_COLOR);
        _Parms.Ease(EaseType.EaseOutSine);
        _Parms.Loops(-1, LoopType.Yoyo);
        m_OutlineTweener = HOTween.To(m_StageStatus, 0.75f, _Parms);
        m_OutlineTweener.Pause();
	}

    private void OnDisable()
    {
        // The countdown coroutine stops here and does not resume when the object is enabled again;
        // only a fresh Initial that finds a buff starts it anew.
        StopAllCoroutines();
    }

	private void OnDestroy()
	{
        m_StageData = null;
		m_OutlineTweener.Kill();
        StopAllCoroutines();
	}

    /// <summary>
    /// Must run after Awake, since it pauses and restarts m_OutlineTweener. It can be called again
    /// on the same item; the buff fields and the event banner are cleared before CheckBuff so a
    /// reused item shows no leftover buff.
    /// </summary>
    public void Initial(TPlayerData.TStoryStageData iPlayerStoryStageData, TStageDataCenter.TStageData iStageData, TGlobalEnum.STAGE_STATUS iStatus, TGlobalEnum.STORY_STAGE_TYPE iStageType)
    {
        m_StageData = iStageData;
        m_PlayerStoryStageData = iPlayerStoryStageData;
        e_StoryStageType = iStageType;
        m_StageName.text = TLocalizationSystem.Instance.GetText(m_StageData.StageStrID);
        // Shows the base stamina cost, e.g. Stamina 8 gives "-8"; a buff that scales the cost is
        // applied only in OnClick, not in this label.
        m_Energy.text = "-" + m_StageData.Stamina.ToString();
        TRoleDataCenter.TRoleData _BossData = TRoleDataCenter.Instance.GetData(iStageData.BossId);
        UIAtlas _Atlas = null;
		if (_BossData != null)
		{
			m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(_BossData.Property1);
			// The head atlas is chosen from the boss's rarity.
			_Atlas = TGameInitial.GetHeadAtlas(_BossData.Rare);
			if (_Atlas != null)
			{
				m_BossPic.atlas = _Atlas;
			}
		}
		// The sprite is named by the boss ID even when no role data is found, in which case the
		// atlas already on the sprite is used.
		m_BossPic.spriteName = iStageData.BossId;
        m_BossPic.width = TGlobal.s_HeadPicWidth;
        m_BossPic.height = TGlobal.s_HeadPicHeight;
        // Steps 5 gives "5WAVES".
        m_Waves.text = iStageData.Steps.ToString() + "WAVES";
        // The reward row stays visible only if the stage drops diamonds or names a drop monster
        // that resolves to role data; otherwise it is hidden after both checks.
        bool _IsShowReward = false;
        m_RewardRoot.SetActive(true);
        if (iStageData.DropDiamond == 0)
        {
            m_RewardPic.gameObject.SetActive(false);
        }
        else
        {
            m_RewardPic.gameObject.SetActive(true);
            _IsShowReward = true;
        }
        // A DropMonster of "0" hides the drop head, as does an ID with no role data.
        if (iStageData.DropMonster.Equals("0"))
        {
            m_DropRoleFrame.gameObject.SetActive(false);
            m_DropRoleHead.gameObject.SetActive(false);
        }
        else
        {
			TRoleDataCenter.TRoleData _RoleData = TRoleDataCenter.Instance.GetData(iStageData.DropMonster);
			if (_RoleData != null)
			{
				m_DropRoleFrame.gameObject.SetActive(true);
				m_DropRoleHead.gameObject.SetActive(true);
				m_DropRoleFrame.spriteName = TTools.AttributeToFrameSpriteName(_RoleData.Property1);
				UIAtlas _DropAtlas = TGameInitial.GetHeadAtlas(_RoleData.Rare);
				if (_DropAtlas != null)
				{
					m_DropRoleHead.atlas = _DropAtlas;
				}
				m_DropRoleHead.spriteName = _RoleData.DataID;
				_IsShowReward = true;
			}
			else
			{
				m_DropRoleFrame.gameObject.SetActive(false);
				m_DropRoleHead.gameObject.SetActive(false);
			}
        }
        if (!_IsShowReward)
        {
            m_RewardRoot.SetActive(false);
        }
		// Pausing first stops a badge reused from a NEW stage from pulsing; only the NEW branch
		// restarts the tween from its first frame. PLAY and any other status leave the label
		// empty.
		m_OutlineTweener.Pause();
		m_StageStatus.text = string.Empty;
		if (iStatus == TGlobalEnum.STAGE_STATUS.NEW)
        {
            m_StageStatus.text = "NEW";
            m_StageStatus.gradientBottom = NEW_BOTTOM_COLOR;
            m_StageStatus.gradientTop = Color.white;
            m_StageStatus.effectColor = Color.black;
            m_OutlineTweener.Restart();
        }
        else if (iStatus == TGlobalEnum.STAGE_STATUS.PLAY)
        {
            m_StageStatus.text = string.Empty;
        }
        else if (iStatus == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            m_StageStatus.text = "CLEAR!";
            m_StageStatus.gradientBottom = CLEAR_BOTTOM_COLOR;
            m_StageStatus.gradientTop = Color.white;
            m_StageStatus.effectColor = Color.black;
            // A cleared stage hides the reward row even when it has drops.
            m_RewardRoot.gameObject.SetActive(false);
        }
		// StageLvID 2 selects the sprite "text_Level2".
		m_LevelType.spriteName = "text_Level" + m_StageData.StageLvID;
        m_DontRoot.SetActive(false);
        m_EventRoot.SetActive(false);
        m_BuffStageData = null;
        m_BuffInfo = null;
        CheckBuff();
    }

    private void OnClick()
    {
        // The cost is the base stamina scaled by each buff slot whose type is 1, with Effect read
        // in thousandths and the result truncated. For example, Stamina 15 with Effect1 500 gives
        // 15 × 0.5 = 7.5, cast to 7; if both slots apply, the second scales the already truncated
        // value.
        int _Energy = m_StageData.Stamina;
        if (m_BuffStageData != null)
        {
            if (m_BuffStageData.BuffType1 == 1)
            {
                float _Effect = m_BuffStageData.Effect1 / 1000.0f;
                _Energy = (int)(_Energy * _Effect);
            }
            if (m_BuffStageData.BuffType2 == 1)
            {
                float _Effect = m_BuffStageData.Effect2 / 1000.0f;
                _Energy = (int)(_Energy * _Effect);
            }
        }
        // At or above the energy cap, a shortfall means the cost exceeds the cap, so a dialog with
        // a single cancel-type button is shown. Below the cap the energy-warning mask is shown
        // instead. In either case the stage is not entered.
        if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
        {
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < _Energy)
            {
				TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"), TLocalizationSystem.Instance.GetText("STAMINA_LIMIT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
                return;
            }
        }
        else
        {
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < _Energy)
            {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING, null);
                return;
            }
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);

        // These globals carry the selection to the next screens; the two buff values are null when
        // no buff matched.
        TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.ROLE;
        TGlobal.s_SelectStage = m_StageData;
        TGlobal.s_SelectPlayerStoryStage = m_PlayerStoryStageData;
        TGlobal.s_SelectStoryStageType = e_StoryStageType;
        TGlobal.s_SelectMonsterGroupID = m_StageData.MonsterGroupID;
        TGlobal.s_SelectBuffStageData = m_BuffStageData;
        TGlobal.s_SelectBuffStageInfo = m_BuffInfo;
		TEventUI.Instance.StoryStageToSelectFriend();
    }

    protected void CheckBuff()
    {
        if (m_StageData == null)
        {
            return;
        }

        // A buff with m_To_date 0 has no end and skips the time check; any other buff is skipped
        // outside its window. Only stage buffs with Target 3 whose TargetParameter equals this
        // stage's IslandID are applied. If several match, each EnableBuff call overwrites the
        // previous one, so the last match is kept.
        List<TBuffInfo> _Buff = TBOManager.Instance.GetBuff();
        if (_Buff == null) return;
        foreach (TBuffInfo _Info in _Buff)
        {
            if (_Info.m_To_date != 0)
            {
                if (!TTools.IsTimeOK(_Info.m_From_date, _Info.m_To_date, TSystem.Instance.m_TimeZone))
                {
                    continue;
                }
            }
            foreach (TBuffID _BuffID in _Info.m_Buff_id)
            {
                TBuffStageDataCenter.TBuffStageData _BuffStageData = TBuffStageDataCenter.Instance.GetData(_BuffID.m_ID);
                if (_BuffStageData == null) continue;
                if (_BuffStageData.Target == 3)
                {
                    if (m_StageData.IslandID.Equals(_BuffStageData.TargetParameter))
                    {
                        EnableBuff(_Info, _BuffStageData);
                    }
                }
            }
        }
    }

    protected void EnableBuff(TBuffInfo iBuffInfo, TBuffStageDataCenter.TBuffStageData iBuffData)
    {
        m_EventRoot.SetActive(true);
        m_EventDesc.text = TLocalizationSystem.Instance.GetText(iBuffData.BuffID);
        m_BuffInfo = iBuffInfo;
        m_BuffStageData = iBuffData;
        // With no end date the label shows "-" and no countdown runs. Otherwise the PHP timestamp
        // is converted with the system time zone and the coroutine keeps the label current.
        if (m_BuffInfo.m_To_date == 0)
        {
            m_EventTime.text = "-";
        }
        else
        {
            m_DateTo = TCoreTools.PHPTimeToCSharpTime(m_BuffInfo.m_To_date, TSystem.Instance.m_TimeZone);
            StartCoroutine(RefreshTimeLabel());
        }
    }

    private IEnumerator RefreshTimeLabel()
    {
        if (m_BuffInfo == null) yield break;

        long _Now = TTools.GetNowTimeTick();
        // A buff already over when the countdown starts hides the whole event banner once; expiry
        // while the loop runs only switches the label to "-" and leaves the banner up.
        if (_Now > m_DateTo.Ticks)
        {
            m_EventTime.text = "-";
            m_EventRoot.SetActive(false);
            yield break;
        }

        while (true)
        {
            _Now = TTools.GetNowTimeTick();
            if (m_BuffInfo.m_To_date == 0)
            {
                m_EventTime.text = "-";
            }
            else
            {
                if (_Now > m_DateTo.Ticks)
                {
                    m_EventTime.text = "-";
                }
                else
                {
                    // Only the largest non-zero unit is shown, without rounding: 1 day 5 hours
                    // left gives "1D", 3 h 20 m gives "3H", and 45 s gives "45S".
                    TimeSpan _TimeSpan = new TimeSpan(m_DateTo.Ticks - _Now);
                    if (_TimeSpan.Days > 0)
                    {
                        m_EventTime.text = _TimeSpan.Days.ToString() + "D";
                    }
                    else if (_TimeSpan.Hours > 0)
                    {
                        m_EventTime.text = _TimeSpan.Hours.ToString() + "H";
                    }
                    else if (_TimeSpan.Minutes > 0)
                    {
                        m_EventTime.text = _TimeSpan.Minutes.ToString() + "M";
                    }
                    else
                    {
                        m_EventTime.text = _TimeSpan.Seconds.ToString() + "S";
                    }
                }
            }
            // Refreshes once a second until OnDisable or OnDestroy stops the coroutine.
            yield return new WaitForSeconds(1.0f);
        }
    }
}
