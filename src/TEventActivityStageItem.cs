/*
 * Shows one stage of an activity and starts it on click. Initial fills the name, cost, waves, boss
 * and drop portraits and a NEW or CLEAR status from a stage definition and the player's record for
 * it. OnClick checks the activity's end time and the player's energy, then writes the stage into
 * TGlobal and moves to friend selection. It reads the activity and the stage buff that
 * TEventClassifyItem publishes in static fields, and it reuses one status-outline tween that Awake
 * builds paused and Initial restarts.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class TEventActivityStageItem : MonoBehaviour
{
    #region FIELD
    protected TSpecialStageDataCenter.TStageData m_StageData;
    protected TPlayerData.TStageData m_PlayerStageData;
    public UIWidget m_Root;
    public UISprite m_BossPic;
    public UISprite m_HeadFrame;
    public UILabel m_StageName;
    public UILabel m_Energy;
    public UISprite m_RewardPic;
    public UILabel m_StageStatus;
    public GameObject m_DontRoot;
    public UISprite m_DontSymbol;
    public UILabel m_Waves;
    public UISprite m_BGBoard;
    public UISprite m_DropRoleFrame;
    public UISprite m_DropRoleHead;
    public UISprite m_LevelType;
    public GameObject m_RewardRoot;

    /// <summary>
    /// Created once in Awake, reused by every Initial and killed in OnDestroy.
    /// </summary>
    protected Tweener m_OutlineTweener;

    protected static readonly Color NEW_BOTTOM_COLOR = new Color(255f / 255f, 200f / 255f, 0f / 255f);
    protected static readonly Color NEW_EFFECT_COLOR = new Color(255f / 255f, 128f / 255f, 0f / 255f);
    protected static readonly Color CLEAR_BOTTOM_COLOR = new Color(0f / 255f, 200f / 255f, 255f / 255f);

    protected DateTime m_DateTo;
    public GameObject m_EventRoot;
    public UILabel m_EventDesc;
    public UILabel m_EventTime;
    #endregion FIELD

    #region PROPERTY
    public TSpecialStageDataCenter.TStageData StageData { get { return m_StageData; } }
    #endregion PROPERTY

    #region MONO
    private void Awake()
    {
        // AutoKill(false) keeps the tween alive so Pause and Restart can reuse it; Loops(-1, Yoyo)
        // swings effectColor toward NEW_EFFECT_COLOR over 0.75 s and back again, without end.
        var TweenerOptions = new TweenParms();
        TweenerOptions.AutoKill(false);
        TweenerOptions.Prop("effectColor", NEW_EFFECT_COLOR);
        TweenerOptions.Ease(EaseType.EaseOutSine);
        TweenerOptions.Loops(-1, LoopType.Yoyo);

        m_OutlineTweener = HOTween.To(m_StageStatus, 0.75f, TweenerOptions);
        m_OutlineTweener.Pause();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        m_StageData = null;
        m_OutlineTweener.Kill();
        StopAllCoroutines();
    }

    private void OnClick()
    {
        // A nonzero to_date that the current tick has already passed shows a warning and steps the
        // event UI back, so no stage of an expired activity is started; a to_date of 0 never
        // expires.
        long _Now = TTools.GetNowTimeTick();
        DateTime _DateFrom = TCoreTools.PHPTimeToCSharpTime(TEventClassifyItem.s_SelectActivity.to_date, TSystem.Instance.m_TimeZone);
        if (TEventClassifyItem.s_SelectActivity.to_date != 0 && _Now > _DateFrom.Ticks)
        {
            TMaskUI.Instance.EnableWarningUI("活動期限已過", "該活動已經超過時間，下次請早喔", TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
            TEventUI.Instance.Back();
            return;
        }

        // Each buff slot of type 1 scales the cost by its effect in thousandths, truncating after
        // each step; for example, cost 10 with Effect1 500 and Effect2 800 gives (int)(10*0.5)=5,
        // then (int)(5*0.8)=4.
        int _Stamina = m_StageData.Stamina;

        if (TGlobal.s_SelectBuffStageData != null)
        {
            if (TGlobal.s_SelectBuffStageData.BuffType1 == 1)
            {
                float _Percentage = TGlobal.s_SelectBuffStageData.Effect1 / 1000.0f;
                _Stamina = (int)(_Stamina * _Percentage);                
            }
            if (TGlobal.s_SelectBuffStageData.BuffType2 == 1)
            {
                float _Percentage = TGlobal.s_SelectBuffStageData.Effect2 / 1000.0f;
                _Stamina = (int)(_Stamina * _Percentage);                
            }
        }

        // 當資源到達上限時，檢查扣除時間
        if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint)
        {
            // At or above the cap, a shortfall shows a localized system warning; below the cap, it
            // opens the energy-warning mask instead.
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < _Stamina)
            {
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"), TLocalizationSystem.Instance.GetText("STAMINA_LIMIT_NOT_ENOUGH"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
                return;    // 數值不足返回UI
            }
        }
        else if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < _Stamina)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ENERGY_WARNING);
            return;
        }
        
        

        // Only a click that passes both checks gets here, and it publishes the battle type, both
        // stage records and the monster group before the switch to friend selection.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString());
        TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.ACTIVITY;
        TGlobal.s_SelectSpecialStage = m_StageData;
        TGlobal.s_SelectPlayerStage = m_PlayerStageData;
        TGlobal.s_SelectMonsterGroupID = m_StageData.MonsterGroupID;
        TEventUI.Instance.ActivityStageToSelectFriend();
    }

    /// <summary>
    /// Both arguments are dereferenced, so neither may be null; the shown state is recomputed on
    /// each call, so the item can be bound to another stage.
    /// </summary>
    public void Initial(TPlayerData.TStageData iPlayerStageData, TSpecialStageDataCenter.TStageData iStageData)
    {
        m_StageData = iStageData;
        m_PlayerStageData = iPlayerStageData;

        m_StageName.text = TLocalizationSystem.Instance.GetText(m_StageData.StageStrID);
        // Shows the base cost as a negative number, for example stamina 8 gives "-8", without the
        // buff scaling that OnClick applies.
        m_Energy.text = "-" + m_StageData.Stamina.ToString();

        TRoleDataCenter.TRoleData _BossData = TRoleDataCenter.Instance.GetData(iStageData.BossId);
        if (_BossData != null)
        {
            m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(_BossData.Property1);
        }

        UIAtlas _HeadAtlas = null;
        // The boss's rarity picks the boss head atlas.
        var _RoleData = TRoleDataCenter.Instance.GetData(iStageData.BossId);
        if (_RoleData != null)
        {
            _HeadAtlas = TGameInitial.GetHeadAtlas(_RoleData.Rare);
            if (_HeadAtlas != null)
            {
                m_BossPic.atlas = _HeadAtlas;
            }
        }
        // The sprite name is the boss ID even when no role or atlas was found; in that case the
        // atlas already set on m_BossPic is used.
        m_BossPic.spriteName = iStageData.BossId;
        m_BossPic.width = TGlobal.s_HeadPicWidth;
        m_BossPic.height = TGlobal.s_HeadPicHeight;

        m_Waves.text = iStageData.Steps.ToString() + "WAVES";

        // The reward group stays visible only for a stage that is not cleared and has a diamond
        // drop or a found monster drop.
        m_RewardRoot.SetActive(true);
        if (iPlayerStageData.e_Status == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            m_RewardRoot.SetActive(false);
        }
        else
        {
            bool _IsNeedRoot = false;
            if (iStageData.DropDiamond == 0)
            {
                m_RewardPic.gameObject.SetActive(false);
            }
            else
            {
                m_RewardPic.gameObject.SetActive(true);
                _IsNeedRoot = true;
            }

            // A DropMonster of "0" means no monster drop; an ID missing from the role data also
            // hides the drop portrait and does not count toward showing the reward group.
            if (iStageData.DropMonster.Equals("0"))
            {
                m_DropRoleFrame.gameObject.SetActive(false);
                m_DropRoleHead.gameObject.SetActive(false);
            }
            else
            {
                TRoleDataCenter.TRoleData _RoleItem = TRoleDataCenter.Instance.GetData(iStageData.DropMonster);
                if (_RoleItem != null)
                {
                    m_DropRoleFrame.gameObject.SetActive(true);
                    m_DropRoleHead.gameObject.SetActive(true);

                    m_DropRoleFrame.spriteName = TTools.AttributeToFrameSpriteName(_RoleItem.Property1);
                    UIAtlas _DropAtlas = TGameInitial.GetHeadAtlas(_RoleItem.Rare);
                    if (_DropAtlas != null)
                    {
                        // The drop head uses the dropped role's rarity atlas.
                        m_DropRoleHead.atlas = _DropAtlas;
                    }
                    m_DropRoleHead.spriteName = _RoleItem.DataID;

                    _IsNeedRoot = true;
                }
                else
                {
                    m_DropRoleFrame.gameObject.SetActive(false);
                    m_DropRoleHead.gameObject.SetActive(false);
                }
            }

            if (!_IsNeedRoot)
            {
                m_RewardRoot.SetActive(false);
            }
        }

        // Pausing and clearing first keeps a rebound item from carrying over the NEW pulse; only
        // NEW restarts it, and PLAY or any other status leaves the label empty.
        m_OutlineTweener.Pause();
        m_StageStatus.text = string.Empty;
        if (iPlayerStageData.e_Status == TGlobalEnum.STAGE_STATUS.NEW)
        {
            m_StageStatus.text = "NEW";
            m_StageStatus.gradientBottom = NEW_BOTTOM_COLOR;
            m_StageStatus.gradientTop = Color.white;
            m_StageStatus.effectColor = Color.black;
            m_OutlineTweener.Restart();
        }
        else if (iPlayerStageData.e_Status == TGlobalEnum.STAGE_STATUS.PLAY)
        {
            m_StageStatus.text = string.Empty;
        }
        else if (iPlayerStageData.e_Status == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            m_StageStatus.text = "CLEAR!";
            m_StageStatus.gradientBottom = CLEAR_BOTTOM_COLOR;
            m_StageStatus.gradientTop = Color.white;
            m_StageStatus.effectColor = Color.black;
        }

        // For example, StageLvID 2 gives the sprite "text_Level2".
        m_LevelType.spriteName = "text_Level" + m_StageData.StageLvID.ToString();

        m_DontRoot.SetActive(false);
        m_EventRoot.SetActive(false);
    }
    #endregion MONO
}
