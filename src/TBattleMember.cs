/*
 * Drives one player-side battle member: it loads the member's role data, skills, runes and
 * cooldowns, runs the member's attack numbers, and plays the UI tweens that show them. Initial
 * must run before the combat methods, because they read m_BattleRoleData and m_RoleData, which
 * Clear leaves null when the team slot is empty. A round usually runs SymbolSublimate, then
 * PowerPlus and TotalComboPowerPlus, which raise the power and set IsAttackReady through a tween
 * callback. Attack or AttackEx then hit enemies, AttackFinish sets IsAttackFinish, and Restore
 * clears the per-round state. Cooldowns tick through ColdDown, and taps on the member open the
 * active-skill flow that ends in UseSkill and DoSkill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

#region 類別TBattleMember
/// <summary>
/// 戰鬥角色
/// </summary>
public class TBattleMember : TBattleRoleBase
{
    #region Fields
    /// <summary>
    /// Hidden by Clear when the slot is empty; Initial sets its sprite from Rune1.
    /// </summary>
    public UISprite m_AtkSymbol1;                                           //顯示這次過關消融的符文1
    /// <summary>
    /// Hidden by Initial when Rune2 is 0, because that member has no second rune.
    /// </summary>
    public UISprite m_AtkSymbol2;                                           //顯示這次過關消融的符文2
    /// <summary>
    /// Its text and scale are driven by ShowCDPerformance, RenewCD and Restore; m_CDResponseTween
    /// bounces its scale.
    /// </summary>
    public UILabel m_ColdDownLabel;                                         //CD是歸零後才施放的技能，歸零後需要再扣掉CD數值，這邊是指這個角色施放技能的剩餘回合數
    public UILabel m_PowerPlusLabel;                                        //攻擊力瞬間增加的效果
    public UILabel m_SkillStartLabel;                                       //技能出來時是白漸變的標題淡出效果，此為標題H文
    public UILabel m_SkillNameLabel;                                        //技能出來時是白漸變的標題淡出效果，此為標題技能名稱
    public UITexture m_RoleRenderTexture;                                   //Render貼圖
    public TGlobalEnum.MEMBER_TYPE e_Member;                                //這角色的角色類型
    /// <summary>
    /// Shows how many rounds remain before a round-limited auto-switch closes; it is hidden again
    /// when the count reaches 0.
    /// </summary>
    public UILabel m_SwitchRoundColdDownLabel;
    public TSkillSwitchEffect m_SkillSwitchEffect;

    public UISprite m_ReadyAtkEffect1;
    public UISprite m_ReadyAtkEffect2;
    public UISprite m_Attribute;
    /// <summary>
    /// Length of each half of the yoyo tweens built in Awake, and of the Power number tweens. With
    /// 2 yoyo loops, a full bounce takes 0.4 s.
    /// </summary>
    protected float m_TweenTime = 0.2f;                                     //傷害跳躍的時間
    /// <summary>
    /// Stays null when the role has no active skill; OnClick then ignores taps.
    /// </summary>
    protected TSkillDataCenter.TSkillData m_ActiveSkillData;                //技能1的xml資料
    /// <summary>
    /// Tweened through the Power property by name, and Update copies it into m_PowerPlusLabel each
    /// frame, so the label shows the value mid-tween.
    /// </summary>
    protected int m_Power;                                                  //角色的火力值
    protected bool m_IsPowerPlusPlay;                                       //火力值動畫是否播放
    protected Vector3 m_PowerPlusLabelPosition;                             //火力值動畫原本位置
    protected Vector3 m_SkillStartLabelPos;                                 //技能出來時是白漸變的，此為標題H文的原本位置
    protected Vector3 m_SkillNameLabelPos;                                  //技能出來時是白漸變的，此為標題技能名稱原本位置
    protected bool m_IsAttackReady;                                         //角色是否稜鏡判定結束
    protected bool m_IsAttackFinish;                                        //角色是否稜鏡和實際攻擊都結束
    protected bool m_IsSymbolSublimate1;                                    //這次過關的符文1消融有結算到
    protected bool m_IsSymbolSublimate2;                                    //這次過關的符文2消融有結算到
    /// <summary>
    /// Filled once in Awake by SpriteToList; Update tints every entry while the attack gray-out is
    /// on.
    /// </summary>
    protected List<UIWidget> m_SpriteList = new List<UIWidget>();           //讓主角色可以渲染變色而用來存SPRITE
    /// <summary>
    /// Used only when the member does not hit all enemies; Attack adds it as the single target.
    /// </summary>
    public TEnemyMonster m_SuggestedTarget;                                 //當攻擊玩家時記錄玩家身上的目標
    /// <summary>
    /// Makes sure CheckActiveSkill and ActiveSkillReady fire the skill-ready camera effect only
    /// once per cooldown. UseSkill clears it again.
    /// </summary>
    protected bool m_IsActiveSkillEffectActivated  = false;               //判斷發動技能動畫有無正確結束
    /// <summary>
    /// Built paused with AutoKill off in Awake, so Restart can replay it many times. OnDestroy
    /// kills it.
    /// </summary>
    protected Tweener m_PowerNumberJump;                                   //角色的火力值tweener 
    protected Tweener m_SymbolResponseTween1;                              //消融符文1數值時，符文要有反應的tweener 
    protected Tweener m_SymbolResponseTween2;                              //消融符文2數值時，符文要有反應的tweener 
    protected Tweener m_CDResponseTween;                                   //角色的CD行為CD數值改變時的反應

    protected bool m_IsDarkToShine = false;                               //是否是黑化顏色回復()
    protected Color m_DarkToShineColor = Color.white;                     //黑白顏色
    protected Tweener m_DarkToShineTweener;                                //攻擊結束後，黑化顏色回復() tweener
    /// <summary>
    /// Time.time when a press began; Update compares it with the current time to detect a 0.5 s
    /// long press.
    /// </summary>
    protected float m_Timer;
    protected bool m_IsPress;

    public TBattleSkillInfo m_BattleSkillInfo;
    public TBattleSkillAction m_BattleSkillAction;
    public TBattleSkillAction m_BattleSkillConditionIsNotConform;
    /// <summary>
    /// Scratch list reused by the attack methods. Each of them fills it, walks it, then clears it,
    /// so it never keeps targets between calls.
    /// </summary>
    protected List<TEnemyMonster> m_AttackTargets;
    /// <summary>
    /// Counts AttackFinish calls against the normal-attack hit count. It starts at 1 and is reset
    /// to 1 by both Restore methods.
    /// </summary>
    protected int m_NormalAttackCastTimes = 1;
    /// <summary>
    /// Set from outside through IsUseSkillkillEnemy; DoSkill reads it after the skill runs, then
    /// clears it.
    /// </summary>
    protected bool m_IsUseSkillkillEnemy = false; 
    #endregion

    #region Properties
    /// <summary>
    /// 角色火力值
    /// </summary>
    public int Power
    {
        get { return m_Power; }
        set { m_Power = value; }
    }
    /// <summary>
    /// 角色攻擊判定結束
    /// </summary>
    public bool IsAttackReady
    {
        get { return m_IsAttackReady; }
    }
    /// <summary>
    /// 角色攻擊和傷害結算結束
    /// </summary>
    public bool IsAttackFinish
    {
        get { return m_IsAttackFinish; }
    }
    /// <summary>
    /// 這次過關的符文1消融有判定到
    /// </summary>
    public bool IsSymbolSublimate1
    {
        get { return m_IsSymbolSublimate1; }
    }
    /// <summary>
    /// 這次過關的符文2消融有判定到
    /// </summary>
    public bool IsSymbolSublimate2
    {
        get { return m_IsSymbolSublimate2; }
    }
    /// <summary>
    /// 主要屬性
    /// </summary>
    public int MainAttribute
    {
        get { return m_RoleData.Property1; }
    }
    /// <summary>
    /// 副屬性
    /// </summary>
    public int SubAttribute
    {
        get { return m_RoleData.Property2; }
    }
    /// <summary>
    /// 角色攻擊力
    /// </summary>
    public int AttackPower
    {
        get { return m_BattleRoleData.m_TotalAtk; }
    }
    /// <summary>
    /// 用來供黑變白做顏色轉變的
    /// </summary>
    public Color DarkToShineColor
    {
        get { return m_DarkToShineColor; }
        set { m_DarkToShineColor = value; }
    }
    /// <summary>
    /// 是否攻擊全體敵人
    /// </summary>
    public bool IsAttackAll
    {
        get
        {
            // Any TARGET_NUMBER_TYPE value of 1 or more counts as hitting every enemy; 0 or less
            // means the single suggested target.
            if (m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.TARGET_NUMBER_TYPE) >= 1)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 角色出場技能的ID
    /// </summary>
    public string ActiveSkillID
    {
        get 
        {
            // An empty slot has no role data, so callers get an empty ID rather than an exception.
            if (m_RoleData == null)
            {
                return string.Empty;
            }
            return m_RoleData.ActiveSkillID; 
        }
    }

    /// <summary>
    /// 若被動技能為零就代表沒有被動技
    /// </summary>
    public bool IsPassiveSkillAvailable
    {
        get
        {
            // True as soon as CreatePassiveSkill has added at least one unlocked passive.
            return m_PassiveSkillList.Count > 0 ? true : false ;
        }

    }

    /// <summary>
    /// 當技能結束時判斷是否能夠有踢除條件
    /// </summary>
    public bool IsUseSkillkillEnemy
    {
        get
        {
            return m_IsUseSkillkillEnemy;
        }
        set
        {
            m_IsUseSkillkillEnemy = value;
        }
    }
    #endregion

    #region Mono
    /// <summary>
    /// Saves the starting positions of the labels so later tweens can put them back, then builds
    /// the reusable tweens paused and hides the effects. It also finds the UI camera by tag, which
    /// is needed by GetEffectVP and GetRecoverVP.
    /// </summary>
    void Awake()
    {
        m_PowerPlusLabel.gameObject.SetActive(false);
        m_PowerPlusLabelPosition = m_PowerPlusLabel.transform.localPosition;

        #region 特殊技表淡入淡出
        m_SkillStartLabel.gameObject.SetActive(false);
        m_SkillStartLabelPos = m_SkillStartLabel.transform.localPosition;
        m_SkillNameLabel.gameObject.SetActive(false);
        m_SkillNameLabelPos = m_SkillNameLabel.transform.localPosition;
        #endregion

        #region SymbolResponse
        //消融符文一的橡皮膠效果
        TweenParms _Parms1 = new TweenParms();
        // Keeping the tween alive lets SymbolResponse call Restart on it later; an auto-killed
        // tween could not be replayed.
        _Parms1.AutoKill(false);
        _Parms1.Prop("localScale", Vector3.one * 1.2f);
        _Parms1.Ease(EaseType.EaseOutSine);
        // Two yoyo loops grow the symbol to 1.2 and bring it back to its first scale, which makes
        // one bounce.
        _Parms1.Loops(2, LoopType.Yoyo);
        m_SymbolResponseTween1 = HOTween.To(m_AtkSymbol1.transform, m_TweenTime, _Parms1);
        m_SymbolResponseTween1.Pause();
        // The same parameters are reused, so both rune symbols bounce the same way.
        m_SymbolResponseTween2 = HOTween.To(m_AtkSymbol2.transform, m_TweenTime, _Parms1);
        m_SymbolResponseTween2.Pause();
        #endregion

        #region PowerNumberJump
        //破壞符文到1個後，有火力的牟麗效果
        TweenParms _Parms2 = new TweenParms();
        _Parms2.AutoKill(false);
        // The target is worked out from the label's position at Awake. The jump rises 30 units
        // above that resting spot and yoyos back.
        Vector3 _Pos1 = m_PowerPlusLabel.transform.localPosition + new Vector3(0, 30, 0);
        _Parms2.Prop("localPosition", _Pos1);
        _Parms2.Prop("localScale", Vector3.one * 1.2f);
        _Parms2.Ease(EaseType.EaseOutSine);
        _Parms2.Loops(2, LoopType.Yoyo);
        m_PowerNumberJump = HOTween.To(m_PowerPlusLabel.transform, m_TweenTime, _Parms2);
        m_PowerNumberJump.Pause();
        #endregion

        GameObject _UICamera = GameObject.FindGameObjectWithTag("GameUICamera");
        if (_UICamera != null)
        {
            m_Camera = _UICamera.GetComponent<Camera>();
        }

        #region Ready
        if (m_ReadyAtkEffect1 != null)
        {
            m_ReadyAtkEffect1.SetActive(false);
        }
        if (m_ReadyAtkEffect2 != null)
        {
            m_ReadyAtkEffect2.SetActive(false);
        }
        #endregion

        #region CD範圍
        // Doubles the cooldown label's scale and yoyos back over 0.15 s per half;
        // ShowCDPerformance restarts it on each countdown.
        m_CDResponseTween = TCoreTools.CircleBounce(m_ColdDownLabel.transform, Vector3.one * 2, 0.15f, EaseType.EaseOutSine, 0, 2, LoopType.Yoyo, false, null, null, false);
        m_CDResponseTween.Pause();
        #endregion

        #region WHAT IS THIS
        if (m_SwitchRoundColdDownLabel != null)
        {
            // Starts with the round-limited switch countdown hidden.
            SwitchRoundColdDownLabel(false, 0);
        }

        if (m_SkillSwitchEffect!=null)
        {
            m_SkillSwitchEffect.Stop();
        }
        #endregion

        // Walks the whole hierarchy under this member once, so Update does not have to search for
        // widgets every frame.
        SpriteToList(this.transform);

        // The returned tweener is kept only so OnDestroy can kill it. DarkenToShine starts its own
        // blend when the member lights up.
        m_DarkToShineTweener = TCoreTools.BlendingTo(this, "DarkToShineColor", Color.white, 0.5f, EaseType.EaseOutSine, 0f, 1, true, null, null, false);

        m_AttackTargets = new List<TEnemyMonster>();
    }

    /// <summary>
    /// Depth-first walk: children go in first, then the node itself. A node with both a UISprite
    /// and a UITexture is added once, as the sprite.
    /// </summary>
    void SpriteToList(Transform iObj)
    {
        if (iObj == null)
        {
            return;
        }

        foreach (Transform _Child in iObj)
        {
            SpriteToList(_Child);
        }

        UISprite _Sprite = iObj.GetComponent<UISprite>();
        if (_Sprite != null) 
        {
            m_SpriteList.Add(_Sprite);
            return;
        }

        UITexture _Texture = iObj.GetComponent<UITexture>();
        if (_Texture != null)
        {
            m_SpriteList.Add(_Texture);
            return;
        }
    }

    void OnDestroy()
    {
        // Every tween built in Awake is killed here so that none keeps pointing at destroyed
        // transforms.
        HOTween.Kill(m_PowerNumberJump);
        HOTween.Kill(m_SymbolResponseTween1);
        HOTween.Kill(m_SymbolResponseTween2);
        HOTween.Kill(m_CDResponseTween);
        HOTween.Kill(m_DarkToShineTweener);

        m_SpriteList.Clear();
        m_SpriteList = null;

        m_AttackTargets.Clear();

        m_SkillSwitchEffect.Destroy();
    }

    /// <summary>
    /// Runs every frame. It mirrors Power into the label, darkens all collected widgets while the
    /// global gray-out flag is set, and fades in the render texture during DarkToShine. It also
    /// turns a 0.5 s hold into the skill info popup.
    /// </summary>
    void Update()
    {
        if (m_PowerPlusLabel.gameObject.activeSelf)
        {
            m_PowerPlusLabel.text = m_Power.ToString();
        }

        if (TBattleParameter.s_IsAttackGrayChange)
        {
            // Reapplied every frame while the flag is on, so the dark tint holds even if other
            // code changes these colors.
            foreach (UIWidget _Sprite in m_SpriteList)
            {
                _Sprite.color = TBattle.Instance.DarkColor;
            }

            m_SkillSwitchEffect.AlphaToZero();
        }

        if (m_IsDarkToShine)
        {
            // m_DarkToShineColor is animated by the blend tween through the DarkToShineColor
            // property; this line is what puts it on screen.
            m_RoleRenderTexture.color = m_DarkToShineColor;
        }

        if (m_IsPress)
        {
            float _Second =  0.5f;

            // A press held for 0.5 s or more shows the info panel once. OnClick and OnDrag clear
            // m_IsPress first, so short taps and drags never get here.
            if (Time.time - m_Timer >= _Second)
            {
                m_BattleSkillInfo.Show(m_PlayerMember, this);        
                m_IsPress = false;
            }
        }

    }
    #endregion

    #region Initial
    /// <summary>
    /// 初始化
    /// 注意執行順序
    /// </summary>
    public void Initial()
    {
        if (TRoleDataCenter.Instance == null)
        {
            Clear();
            return;
        }

        #region snapshot
        // With a snapshot, the member for this slot comes from the saved snapshot array instead of
        // the current team.
        if (TGlobal.s_IsSnapshotExists)
        {
            if (TGlobal.s_SnapshotMember[(int)e_Member] == null)
            {
                Clear();
                return;
            }
            m_PlayerMember = TGlobal.s_SnapshotMember[(int)e_Member];
        } 
        else
        {
            if (TPlayer.Instance.SelectedTeam == null)
            {
                Clear();
                return;
            }
            if (TPlayer.Instance.SelectedTeam.m_TeamMember[(int)e_Member] == null)
            {
                Clear();
                return;
            }
            // The friend slot must still have a team entry to pass the check above, but the member
            // used comes from SelectFriend.
            if (e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
            {
                m_PlayerMember = TPlayer.Instance.SelectFriend;
            }
            else
            {
                m_PlayerMember = TPlayer.Instance.SelectedTeam.m_TeamMember[(int)e_Member];
            }
        }
        #endregion

        m_RoleData = TRoleDataCenter.Instance.GetData(m_PlayerMember.m_DataIndex);

        if (m_RoleData == null)
        {
            Clear();
            m_BattleRoleData = null;
            TDebug.Log(e_Member + " is null");
            return;
        }

        // Only reached when role data exists, so the battle log marks this slot as filled.
        TBattleLog.Instance.SetRoleFilled(e_Member, true);

        #region BattleRoleData
        //BattleRoleData
        m_BattleRoleData = TBattleRoleData.CreateByPlayer(this, m_PlayerMember, m_RoleData);
        #endregion

        #region 選出的符文
        //符文
        if(m_AtkSymbol1 != null)
        {
            m_AtkSymbol1.spriteName = TTools.NumberToSymbol(m_RoleData.Rune1);
            m_AtkSymbol1.MakePixelPerfect();
        }
        if (m_AtkSymbol2 != null)
        {
            // A Rune2 of 0 means no second rune. SymbolSublimate also skips the second check in
            // that case.
            if (m_RoleData.Rune2 == 0)
            {
                m_AtkSymbol2.SetActive(false);
            }
            else
            {
                m_AtkSymbol2.spriteName = TTools.NumberToSymbol(m_RoleData.Rune2);
                m_AtkSymbol2.MakePixelPerfect();
            }
        }
        #endregion

        #region CD數值
        //CD數值
        m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND);
        //CD變數
        if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.STORM)
        {
            m_ColdDownLabel.text = m_BattleRoleData.m_ColdDownValue.ToString();
            T2048.Instance.ReadyAttack();
        } else {
            m_ColdDownLabel.text = m_RoleData.ActionRound.ToString();
        }
        #endregion

        // This default is overwritten by CreateActiveSkill just below, so it only holds if that
        // method returns before setting a cooldown.
        m_BattleRoleData.m_SkillOneCDValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD);

        #region 角色屬性
        m_Attribute.spriteName = TTools.AttributeToSymbolFrameSpriteName(m_RoleData.Property1);
        #endregion
        #region 角色技能
        //出場技能
        m_ActiveSkillList.Clear();
        CreateActiveSkill();

        //被動技能
        CreatePassiveSkill();
        #endregion

        #region 主角真人顯示
        TBattleCamera.Instance.LoadMonster(e_Member, m_RoleData.DataID);
        #endregion

        #region 角色火力值漸層變色
        TGlobalEnum.ATTRIBUTE_TYPE _Attribute = (TGlobalEnum.ATTRIBUTE_TYPE)m_RoleData.Property1;
        // Attributes not listed keep the label's current gradient.
        switch (_Attribute)
        {
            case TGlobalEnum.ATTRIBUTE_TYPE.FIRE:
                m_PowerPlusLabel.gradientTop = TBattle.Instance.m_FireTop;
                m_PowerPlusLabel.gradientBottom = TBattle.Instance.m_FireBottom;
                break;
            case TGlobalEnum.ATTRIBUTE_TYPE.WATER:
                m_PowerPlusLabel.gradientTop = TBattle.Instance.m_WaterTop;
                m_PowerPlusLabel.gradientBottom = TBattle.Instance.m_WaterBottom;
                break;
            case TGlobalEnum.ATTRIBUTE_TYPE.WOOD:
                m_PowerPlusLabel.gradientTop = TBattle.Instance.m_WoodTop;
                m_PowerPlusLabel.gradientBottom = TBattle.Instance.m_WoodBottom;
                break;
            case TGlobalEnum.ATTRIBUTE_TYPE.LIGHT:
                m_PowerPlusLabel.gradientTop = TBattle.Instance.m_LightTop;
                m_PowerPlusLabel.gradientBottom = TBattle.Instance.m_LightBottom;
                break;
            case TGlobalEnum.ATTRIBUTE_TYPE.DARK:
                m_PowerPlusLabel.gradientTop = TBattle.Instance.m_DarkTop;
                m_PowerPlusLabel.gradientBottom = TBattle.Instance.m_DarkBottom;
                break;
        }
        #endregion
    }

    /// <summary>
    /// 當無角色時
    /// </summary>
    protected void Clear()
    {
        m_BattleRoleData = null;
        m_AtkSymbol1.gameObject.SetActive(false);
        m_AtkSymbol2.gameObject.SetActive(false);
        m_ColdDownLabel.gameObject.SetActive(false);
        m_Attribute.gameObject.SetActive(false);
    }

    /// <summary>
    /// 建立出場技能
    /// </summary>
    protected void CreateActiveSkill()
    {
        if (m_RoleData == null)
        {
            return;
        }

        m_ActiveSkillData = TSkillDataCenter.Instance.GetData(m_RoleData.ActiveSkillID);

        if (m_ActiveSkillData == null)
        {
            // -1 means there is no active skill. ColdDown only counts down values of 0 or more, so
            // it skips this value.
            m_BattleRoleData.m_SkillOneCDValue = -1;
        }
        else
        {
            if (e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
            {
                // Cooldown is InitialCD reduced by LVMode for each skill level above 1. For
                // example, InitialCD 10, level 3 and LVMode 2 give 10 - 2*2 = 6. The friend slot
                // uses the skill level of the selected battle friend.
                m_BattleRoleData.m_SkillOneCDValue = m_ActiveSkillData.InitialCD - (TGlobal.s_SelectBattleFriend.m_SkillLevel - 1) * m_ActiveSkillData.LVMode;
            }
            else
            {
                m_BattleRoleData.m_SkillOneCDValue = m_ActiveSkillData.InitialCD - (m_PlayerMember.m_SkillLevel - 1) * m_ActiveSkillData.LVMode;
            }
        }


        #region 出場技能
        // The factory is called even when the skill data is null, and only a non-null result goes
        // into the list. OnClick and UseSkill check the list count.
        TSkillActive _ActiveSkill = TFactory.CreateActiveSkill(m_ActiveSkillData, this);
        if (_ActiveSkill != null)
        {
            m_ActiveSkillList.Add(_ActiveSkill);
        }
        #endregion
    }

    /// <summary>
    /// 提前預演出場技能
    /// </summary>
    public void PlayActiveSkill(TSkillDataCenter.TSkillData iSkillData)
    {
        m_ActiveSkillList.Clear();

        #region 執行出場技能
        TSkillActive _ActiveSkill = TFactory.CreateActiveSkill(iSkillData, this);
        if (_ActiveSkill != null)
        {
            m_ActiveSkillList.Add(_ActiveSkill);
        }
        if (m_BattleSkillAction != null)
        {
            m_BattleSkillAction.ActiveAutoPlay(this);
        }
        TBattle.Instance.IsSkillLeave = true;
        #endregion
    }

    /// <summary>
    /// 建立被動技能
    /// </summary>
    protected void CreatePassiveSkill()
    {
        // Only the first member and the friend add a leader skill, and they add it to the battle
        // rather than to this member.
        if (e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_ONE || e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
        {
            TPassiveBase _LeaderSkill = TFactory.CreatePassiveSkill(m_RoleData.LeaderSkillID, TBattle.Instance);
            if (_LeaderSkill != null)
            {
                TBattle.Instance.AddPassive(_LeaderSkill);
            }
        }
        
        TPlayerData.TStoryStageData _StoryStageData = null;
        TGlobalEnum.STAGE_STATUS _Stage1Status = TGlobalEnum.STAGE_STATUS.NONE;
        TGlobalEnum.STAGE_STATUS _Stage2Status = TGlobalEnum.STAGE_STATUS.NONE;

        // A friend's passives unlock from flags on the selected battle friend, where 1 means
        // cleared and 0 means not. Any other value leaves the status NONE. Other members look up
        // story-stage progress by role DataID, and with no entry both passives stay locked.
        if (e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
        {
            if (TGlobal.s_SelectBattleFriend.m_Passive1Get == 1)
            {
                TDebug.Log("Passive One Get");
                _Stage1Status = TGlobalEnum.STAGE_STATUS.CLEAR;
            }
            else if (TGlobal.s_SelectBattleFriend.m_Passive1Get == 0)
            {
                TDebug.Log("Passive One No Get");
                _Stage1Status = TGlobalEnum.STAGE_STATUS.NONE;
            }

            if (TGlobal.s_SelectBattleFriend.m_Passive2Get == 1)
            {
                TDebug.Log("Passive Two Get");
                _Stage2Status = TGlobalEnum.STAGE_STATUS.CLEAR;
            }
            else if (TGlobal.s_SelectBattleFriend.m_Passive2Get == 0)
            {
                TDebug.Log("Passive Two No Get");
                _Stage2Status = TGlobalEnum.STAGE_STATUS.NONE;
            }
        }
        else if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.TryGetValue(m_RoleData.DataID, out _StoryStageData))
        {
            _Stage1Status = _StoryStageData.m_Stage1Status;
            _Stage2Status = _StoryStageData.m_Stage2Status;
        }
        else
        {
            Debug.Log("no story stage for " + m_RoleData.DataID);
        }

        // A passive ID of "0" means no such passive. A passive is created only when its stage is
        // CLEAR.
        if (!m_RoleData.PassiveSkillID1.Equals("0") && _Stage1Status == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            Debug.Log("unlock passive skill 1 of " + m_RoleData.DataID);
            TPassiveBase _Passive1 = TFactory.CreatePassiveSkill(m_RoleData.PassiveSkillID1, this);
            if (_Passive1 != null)
            {
                m_PassiveSkillList.Add(_Passive1);

            }
        }


        if (!m_RoleData.PassiveSkillID2.Equals("0") && _Stage2Status == TGlobalEnum.STAGE_STATUS.CLEAR)
        {
            Debug.Log("unlock passive skill 2 of " + m_RoleData.DataID);
            TPassiveBase _Passive2 = TFactory.CreatePassiveSkill(m_RoleData.PassiveSkillID2, this);
            if (_Passive2 != null)
            {
                m_PassiveSkillList.Add(_Passive2);
            }
        }
    }

    /// <summary>
    /// 當角色Model讀檔讀完後，才能拿到動畫Frame的話才做的初始化
    /// </summary>
    public void InitialWhenLoaded()
    {

    }

    /// <summary>
    /// Returns 0 for an empty or cleared slot instead of reading missing battle data.
    /// </summary>
    public int GetHP()
    {
        if (m_PlayerMember == null) 
        { 
            return 0; 
        }

        if (m_BattleRoleData == null) 
        { 
            return 0; 
        }

        return m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP);
    }
    #endregion

    /// <summary>
    /// 角色CD倒數
    /// </summary>
    public void ColdDown()
    {
        if (m_BattleRoleData == null)
        {
            return;
        }

        m_BattleRoleData.m_ColdDownValue--;
        m_BattleRoleData.m_ColdDownValue = Mathf.Max(m_BattleRoleData.m_ColdDownValue, 0);

        // While auto-switch is on, the skill cooldown stays where it is; only the action countdown
        // keeps going down. Both values are clamped so they never fall below 0; a skill cooldown
        // of -1, meaning no active skill, is left as it is.
        if (m_BattleRoleData.SkillSwitch == false && m_BattleRoleData.m_SkillOneCDValue >= 0)
        {
            m_BattleRoleData.m_SkillOneCDValue--;
            m_BattleRoleData.m_SkillOneCDValue = Mathf.Max(m_BattleRoleData.m_SkillOneCDValue, 0);
        }

        // Updates the label, bounces it and checks whether the skill just reached 0.
        ShowCDPerformance();

    }
    /// <summary>
    /// 顯示Reset之後的回合數
    /// </summary>
    public void RenewCD()
    {
        m_ColdDownLabel.text = m_BattleRoleData.m_ColdDownValue.ToString();
    }

    /// <summary>
    /// 是否開關技能
    /// </summary>
    public void RenewSkillSwitch()
    {
        // Starts the auto-switch effect. When the switch is round-limited and rounds remain, it
        // also shows the round countdown.
        if (m_BattleRoleData.SkillSwitch == true)
        {
            m_SkillSwitchEffect.Play();
            if (m_BattleRoleData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND && m_BattleRoleData.CloseSwitchRound > 0)
            {
                SwitchRoundColdDownLabel(true, m_BattleRoleData.CloseSwitchRound);
            }
        }
        else
        {
            m_SkillSwitchEffect.Stop();
        }
    }

    /// <summary>
    /// Same as the end of ColdDown, but nothing is decremented.
    /// </summary>
    public override void RefreshCD()
    {
        if (m_BattleRoleData == null)
        {
            return;
        }
        ShowCDPerformance();
    }

    /// <summary>
    /// CD表現效果
    /// </summary>
    protected void ShowCDPerformance()
    {
        m_ColdDownLabel.text = m_BattleRoleData.m_ColdDownValue.ToString();

        if (m_CDResponseTween != null)
        {
            m_CDResponseTween.Restart();
        }

        T2048.Instance.ReadyAttack();

        CheckActiveSkill();
    }

    /// <summary>
    /// 主動技能
    /// </summary>
    public void CheckActiveSkill(bool iIsPlaySound = true)
    {
        if (m_BattleRoleData == null)
        {
            return;
        }

        if (m_IsActiveSkillEffectActivated == false && m_BattleRoleData.m_SkillOneCDValue == 0)
        {
            m_IsActiveSkillEffectActivated = true;
            TBattleCamera.Instance.ActivelySkillTrigger( e_Member );

            if( iIsPlaySound )
            {
              TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE02017.ToString() );
            }
        }
    }

    #region Public Method

    /// <summary>
    /// TRoleTeam會檢查是否消融有判定到
    /// </summary>
    public void SymbolSublimate()
    {
        m_IsSymbolSublimate1 = T2048.Instance.SymbolSublimate(m_RoleData.Rune1, e_Member);
        if (m_RoleData.Rune2 > 0)
        {
            m_IsSymbolSublimate2 = T2048.Instance.SymbolSublimate(m_RoleData.Rune2, e_Member);
        }
        //當沒有任何消融判定
        if (m_IsSymbolSublimate1 == false && m_IsSymbolSublimate2 == false)
        {
            // A member with no dissolved rune does not attack this round, so it is marked ready
            // and finished at once and the team does not wait for it.
            m_IsAttackReady = true;
            m_IsAttackFinish = true;
        }
    }

    /// <summary>
    /// Runs once per round. The render texture jumps to the global dark color and blends to white
    /// over 0.5 s, and Update applies the color. Restore clears the flag.
    /// </summary>
    public void DarkenToShine()
    {
        if (m_IsDarkToShine == true)
        {
            return;
        }

        m_IsDarkToShine = true;
        m_DarkToShineColor = TGlobal.s_DarkColor;

        TCoreTools.BlendingTo(this, "DarkToShineColor", Color.white, 0.5f, EaseType.EaseOutSine, 0f, 1, true, null, null, false);
    }
    #endregion
    #region Attack
    /// <summary>
    /// 攻擊結束，做還原
    /// </summary>
    public void ResetAttckStatus()
    {
        m_IsAttackReady = false;
        m_IsAttackFinish = false;
        m_IsSymbolSublimate1 = true;
    }

    /// <summary>
    /// Combo連炸計算
    /// </summary>
    public void ComboCalculate()
    {
        m_BattleRoleData.m_Combo++;
    }

    /// <summary>
    /// 火力值處理1
    /// </summary>
    public void PowerPlus(int iNumber)
    {
        m_PowerPlusLabel.gameObject.SetActive(true);
        
        m_BattleRoleData.m_Combo++;

        /// <summary>
        /// 取出原始資料
        /// </summary>
        int _Atk = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK);
        
        /// <summary>
        /// 設定ATK
        /// </summary>
        m_BattleRoleData.AtkTransferProperty.SetValue(_Atk);
        /// <summary>
        /// 取出最後運算後的數值 
        /// </summary>
        _Atk = m_BattleRoleData.AtkTransferProperty.GetValue();

        m_BattleRoleData.m_TotalAtk = TFormula.Combo(_Atk, m_BattleRoleData.m_Combo);

        if (m_BattleRoleData.m_TotalAtk > 0)
        {
            m_PowerPlusLabel.gameObject.SetActive(true);
            PowerNumberJump();
        }
        else
        {
            Power = 0;
            TCoreTools.BlendingToIntValue(this, "Power", 0, 0.5f, EaseType.Linear, 0, 1, true, new TweenDelegate.TweenCallback(TotalAtkToZero), null, false);
        }

        DarkenToShine();
    }

    /// <summary>
    /// 當傷害是歸零時
    /// </summary>
    protected void TotalAtkToZero()
    {
        m_IsAttackFinish = true;
    }

    /// <summary>
    /// 火力值處理2
    /// </summary>
    public void TotalComboPowerPlus()
    {
        m_BattleRoleData.m_TotalAtk = TFormula.TotalCombo(m_BattleRoleData.m_TotalAtk, TBattleParameter.s_ComboCount);
        if (m_BattleRoleData.m_TotalAtk > 0)
        {
            //dynamic attack
            int _DynamicAtkPercentage = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DYNAMIC_ATK_AMP);
            m_BattleRoleData.m_TotalAtk = (m_BattleRoleData.m_TotalAtk * _DynamicAtkPercentage) / TGlobal.s_ThousandBase;

            //Critical Rate
            int _CriticalRate = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.CRITICAL);
            // Random.Range with ints excludes its upper bound, so the +1 makes the roll run from 1
            // to s_ThousandBase inclusive. A rate of 0 never crits, and a rate of s_ThousandBase
            // or more always does.
            int _CriticalRandom = UnityEngine.Random.Range(1, TGlobal.s_ThousandBase + 1);
            if (_CriticalRandom <= _CriticalRate)
            {
                //印出發動爆擊
                m_BattleRoleData.m_TotalAtk = TFormula.CriticalAttackPower(m_BattleRoleData.m_TotalAtk);

                // The crit value goes through CriticalDamageProperty and is read back as
                // CRITICAL_DAMAGE, so passives that change crit damage apply before the result is
                // clamped to at least 1.
                m_BattleRoleData.CriticalDamageProperty.SetValue(m_BattleRoleData.m_TotalAtk);
                m_BattleRoleData.m_TotalAtk = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE);

                if (m_BattleRoleData.m_TotalAtk <= 0)
                {
                    m_BattleRoleData.m_TotalAtk = Mathf.Max(m_BattleRoleData.m_TotalAtk, 1);
                }

                e_AtkkMode = TGlobalEnum.ATK_MODE.CRITICAL.Add(e_AtkkMode);
            }

        }

        // Power counts up to the final attack over m_TweenTime. When it lands, the completion
        // callback runs the supreme-symbol step.
        TCoreTools.BlendingToIntValue(this, "Power", m_BattleRoleData.m_TotalAtk, m_TweenTime, EaseType.Linear, 0, 1, true, new TweenDelegate.TweenCallback(SupremeSymbolPowerPlus), null, false);
        m_PowerNumberJump.Restart();
    }

    /// <summary>
    /// 最後消融加成火力值
    /// </summary>
    public void SupremeSymbolPowerPlus()
    {
        // The multiplier is applied only when SupremeSymbolPlus is above 1. In every case the
        // attack is then marked ready, and this is where the normal path sets the flag.
        if (TBattleParameter.SupremeSymbolPlus > 1)
        {
            m_BattleRoleData.m_TotalAtk = TFormula.SupremeSymbolMultiple(m_BattleRoleData.m_TotalAtk);
            PowerNumberJump();
        }

        m_IsAttackReady = true;
    }

    /// <summary>
    /// 角色火力值表演
    /// </summary>
    public void PowerNumberJump()
    {
        TCoreTools.BlendingToIntValue(this, "Power", m_BattleRoleData.m_TotalAtk, m_TweenTime, EaseType.Linear, 0, 1, true, null, null, false);
        m_PowerNumberJump.Restart();
    }

    /// <summary>
    /// Shows an extra recovery hit on the power label, counting up from 0 to the given damage.
    /// </summary>
    public void ExtraRecoverAttack(int iExtraRecoverDamage)
    {
        m_PowerPlusLabel.gameObject.SetActive(true);

        m_Power = 0;

        TCoreTools.BlendingToIntValue(this, "Power", iExtraRecoverDamage, m_TweenTime, EaseType.Linear, 0, 1, true, null, null, false);
        m_PowerNumberJump.Restart();
    }

    /// <summary>
    /// 顯示稜鏡的符文
    /// </summary>
    protected void SymbolResponse(UISprite iSymbol, int iNumber, int iCheckNumber, Tweener iTweener)
    {
        if (iSymbol.gameObject.activeSelf)
        {
            if (iCheckNumber == iNumber)
            {
                iTweener.Restart();
            }
        }
    }

    /// <summary>
    /// 角色攻擊信號等待MsgCenter的重置信號
    /// </summary>
    public void Restore(bool iIsCDReset)
    {
        //攻擊結束後還原設定
        m_Power = 0;
        m_NormalAttackCastTimes = 1;
        m_BattleRoleData.m_TotalAtk = 0;
        m_BattleRoleData.m_Combo = 0;
        m_IsSymbolSublimate1 = false;
        m_IsSymbolSublimate2 = false;
        m_IsAttackReady = false;
        m_IsPowerPlusPlay = false;
        m_IsAttackFinish = false;
        m_IsDarkToShine = false;
        if (iIsCDReset)
        {
            m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND);
            m_ColdDownLabel.text = m_BattleRoleData.m_ColdDownValue.ToString();
            m_ColdDownLabel.transform.localScale = Vector3.one;
        }

        e_AtkkMode = TGlobalEnum.ATK_MODE.NONE;

        m_AtkTarget = null;

        m_WhoAttacker = null;
    
        m_PowerPlusLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same reset as Restore, except that the action countdown and its label are left as they are.
    /// </summary>
    public void RestoreforExtraRecover()
    {
        m_Power = 0;
        m_NormalAttackCastTimes = 1;
        m_BattleRoleData.m_TotalAtk = 0;
        m_BattleRoleData.m_Combo = 0;
        m_IsSymbolSublimate1 = false;
        m_IsSymbolSublimate2 = false;
        m_IsAttackReady = false;
        m_IsPowerPlusPlay = false;
        m_IsAttackFinish = false;
        m_IsDarkToShine = false;

        e_AtkkMode = TGlobalEnum.ATK_MODE.NONE;

        m_AtkTarget = null;

        m_WhoAttacker = null;

        m_PowerPlusLabel.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 作弊攻擊
    /// </summary>
    public void CheatAttack(int iIndex)
    {
        // Hits every enemy the manager returns, using the same passive and damage steps as Attack,
        // with the effect delayed 0.2 s per index.
        TEnemyManager.Instance.GetAllEnemies(m_AttackTargets);
        for (int i = 0; i < m_AttackTargets.Count; i++)
        {
            TEnemyMonster _Target = m_AttackTargets[i];
            e_AtkkMode = e_AtkkMode.Add(TGlobalEnum.ATK_MODE.NORMAL);
            m_AtkTarget = _Target;
            _Target.WhoAttacker = this;

            RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_ROLE_ATK);
            _Target.RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_DAMAGE);

            m_BattleRoleData.DamageProperty.SetValue(m_BattleRoleData.m_TotalAtk);
            m_BattleRoleData.m_TotalAtk = m_BattleRoleData.DamageProperty.GetValue();
            m_BattleRoleData.m_TargetDamage = TFormula.AttackPower((TGlobalEnum.ATTRIBUTE_TYPE)m_RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)_Target.EnemyData.Property, m_BattleRoleData.m_TotalAtk);

            m_BattleRoleData.m_TargetDamage = _Target.BattleRoleData.m_HP + 10000;
            m_BattleRoleData.m_TargetDamage = _Target.PreDamage(this, false);

            Vector3 _ViewPort = Vector3.zero;
            float _Scale = 0.0f;

            _Target.GetVPInfo(out _ViewPort, out _Scale);//拿到攻擊目標的ViewPort
            _ViewPort.z = 5;//Z位置要大於所有攻擊目標的z位置

            TBattleEffectManager.Instance.PlayAttackEffect2(_ViewPort, _Scale, this, _Target, (float)iIndex * 0.2f);
        }
        m_AttackTargets.Clear();
    }

    /// <summary>
    /// 角色攻擊
    /// </summary>
    public void Attack(int iIndex)
    {
        // Picks the targets: all enemies when IsAttackAll, otherwise only the suggested target.
        if (IsAttackAll)
        {
            TEnemyManager.Instance.GetAllEnemies(m_AttackTargets);
        }
        else
        {
            m_AttackTargets.Add(m_SuggestedTarget);
        }

        // Each hit goes over every target, so 2 hits on 3 enemies play 6 attack effects.
        int _Times = m_BattleRoleData.NormalAttackTimesProperty.GetValue();

        for (int _Hits = 0; _Hits < _Times; _Hits++)
        {
            for (int i = 0; i < m_AttackTargets.Count; i++)
            {
                TEnemyMonster _Target = m_AttackTargets[i];
                e_AtkkMode = e_AtkkMode.Add(TGlobalEnum.ATK_MODE.NORMAL);
                m_AtkTarget = _Target;
                _Target.WhoAttacker = this;

                // Attacker and target passives run before the damage is worked out, so they can
                // change the values read next.
                RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_ROLE_ATK);
                _Target.RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_DAMAGE);

                m_BattleRoleData.DamageProperty.SetValue(m_BattleRoleData.m_TotalAtk);
                // The DamageProperty result is written back into m_TotalAtk, so the next target or
                // hit starts from the changed value, not the original.
                m_BattleRoleData.m_TotalAtk = m_BattleRoleData.DamageProperty.GetValue();
                m_BattleRoleData.m_TargetDamage = TFormula.AttackPower((TGlobalEnum.ATTRIBUTE_TYPE)m_RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)_Target.EnemyData.Property, m_BattleRoleData.m_TotalAtk);
                // The attribute-matchup damage is replaced by what the target's PreDamage returns,
                // and that is the value AttackFinish later uses.
                m_BattleRoleData.m_TargetDamage = _Target.PreDamage(this, false);

                Vector3 _ViewPort = Vector3.zero;
                float _Scale = 0.0f;

                _Target.GetVPInfo(out _ViewPort, out _Scale);//拿到攻擊目標的ViewPort
                _ViewPort.z = 5;//Z位置要大於所有攻擊目標的z位置
                // Effects are staggered 0.2 s for each index plus hit. Index 1, hit 2 starts at
                // (1+2)*0.2 = 0.6 s, and all targets in one hit share a delay.
                TBattleEffectManager.Instance.PlayAttackEffect2(_ViewPort, _Scale, this, _Target, ((float)iIndex + _Hits) * 0.2f);
            }
        }

        m_AttackTargets.Clear();
    }

    /// <summary>
    /// Counts calls until it reaches the normal-attack hit count, and the finishing steps run only
    /// on the last one. With 3 hits, the calls raise the counter from 1 to 2 and from 2 to 3, and
    /// the third call finishes.
    /// </summary>
    public void AttackFinish()
    {
        int _Times = m_BattleRoleData.NormalAttackTimesProperty.GetValue();
        if (m_NormalAttackCastTimes != _Times)
        {
            m_NormalAttackCastTimes++;
            return;
        }

        m_IsAttackFinish = true;

        // After-attack passives run only once, after the last hit.
        RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_ROLE_ATK);
        if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.HOLD
            || TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.WISDOM
            )
        {
            int _HPChange = 0;
            // In HOLD and WISDOM modes, the battle HP drops by 1% of the last target damage,
            // truncated. 2550 damage gives 25.
            _HPChange = (int)(m_BattleRoleData.m_TargetDamage * 0.01f);

            TBattle.Instance.NewUpdateHP(-_HPChange);
            TBattle.Instance.SetUseSkillDeltaHP(_HPChange);
        }

        TBattleParameter.s_IsRoleExtraRecoverPerformFinished = true;

        // With no drain queued, the passive stage is marked done at once. Otherwise the drain
        // heals through RecoverByActiveSkill and is reset to 0, which leaves that flag to other
        // code.
        if (TBattleParameter.s_AttackDrain <= 0)
        {
            TBattleParameter.s_IsRolePassivePerformFinished = true;
        }
        else
        {
            TBattle.Instance.RecoverByActiveSkill(TBattleParameter.s_AttackDrain);
            TBattleParameter.s_AttackDrain = 0;
        }

    }

    #region GUI
    /// <summary>
    /// Only records when a press starts. A long press is handled by Update, and the release is
    /// handled by OnClick or OnDrag.
    /// </summary>
    void OnPress(bool iIsPress)
    {
        if (iIsPress == true)
        {
            m_IsPress = iIsPress;
            m_Timer = Time.time;
        }
    }

    /// <summary>
    /// 當滑鼠點下去時的觸發
    /// </summary>
    void OnClick()
    {
        if (m_BattleSkillInfo.gameObject.activeSelf == true)
        {
            return;
        }


        // Clearing the press here stops a quick tap from later turning into a long press in
        // Update.
        m_IsPress = false;

        //假如沒有出場技能就返回
        if (m_ActiveSkillData == null)
        {
            return;
        }

        //假如沒有的話就返回
        if (m_ActiveSkillList.Count == 0)
        {
            return;
        }

        //如果魂還沒有結束的話，就不予提示
        if (TBattleParameter.s_IsFullClear == false)
        {
            return;
        }

        //非輸入狀態不予提示
        if (!TBattle.Instance.BattleController.GetCurrentState().StateID.Equals(TBattle.BATTLE_STATE.INPUT.ToString()))
        {
            return;
        }

        #region 判斷是否可以施展技能

        // With auto-switch on, the cooldown check is skipped. The action is shown only when no
        // round-limited close is still counting.
        if (m_BattleRoleData.SkillSwitch == true)
        {
            if (m_BattleSkillAction != null && m_BattleRoleData.CloseSwitchRound == 0)
            {
                m_BattleSkillAction.Show(this);
            }
        }
        else
        {
            #region CD還沒導完表示不能用技能
            if (m_BattleRoleData.m_SkillOneCDValue > 0)
            {
                return;
            }
            #endregion

            if (m_ActiveSkillList[0].IsCanUse())
            {
                if (m_BattleSkillAction != null)
                {
                    // In the first tutorial the action gets ToNext as its callback and returns
                    // before IsSkillLeave is set; ToNext sets it itself.
                    if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
                    {
                        m_BattleSkillAction.Show(this, ToNext);
                        return;
                    }
                    m_BattleSkillAction.Show(this);
                }
                TBattle.Instance.IsSkillLeave = true;
            }
            else
            {
                // The skill is off cooldown but its use condition fails, so the not-met panel and
                // an error sound play instead.
                m_BattleSkillConditionIsNotConform.ConditionIsNotConform(this);
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString());
            }
        }
        #endregion
    }

    /// <summary>
    /// A drag cancels a pending long press.
    /// </summary>
    void OnDrag()
    {
        m_IsPress = false;
    }

    /// <summary>
    /// Unlocks input and moves the first tutorial on after the skill action.
    /// </summary>
    protected void ToNext()
    {
        TMaskUI.s_IsCanInput = true;
        TTutorial1.Instance.m_IsLock = false;
        TTutorial1.Instance.Next(null);
        TBattle.Instance.IsSkillLeave = true;
    }

    /// <summary>
    /// 主動技能
    /// </summary>  
    public void SkillAction()
    {
        // The static member is set before the state change, so the SPECIAL_SKILL state can read
        // which member started it.
        TStateSkill.se_Member = e_Member;
        TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.SPECIAL_SKILL.ToString());
    }
    #endregion

    /// <summary>
    /// 確認選擇無效
    /// </summary>
    public void DetermineSwitchClose()
    {
        // Turns the switch off while keeping its stored time mode and parameter, then sends the
        // battle back to INPUT.
        SkillSwitchControl(false, TGlobalEnum.TIME_MODE.MAX, -1);
        TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.INPUT.ToString());
    }
    #region 回合SWITCH判定
    /// <summary>
    /// Runs once per round. It counts down the rounds before a round-limited switch can be used,
    /// never below 0, and shows the count. SwitchRoundColdDownLabel hides it when it reaches 0.
    /// </summary>
    public void CheckRoundSwitchColse()
    {
        if (m_BattleRoleData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND && m_BattleRoleData.CloseSwitchRound > 0)
        {
            m_BattleRoleData.CloseSwitchRound--;
            m_BattleRoleData.CloseSwitchRound = Mathf.Max(m_BattleRoleData.CloseSwitchRound, 0);

            SwitchRoundColdDownLabel(true, m_BattleRoleData.CloseSwitchRound);
        }
    }

    public void SwitchRoundColdDownLabel(bool iIsOpen, int iRound)
    {
        if (iIsOpen == true)
        {
            m_SwitchRoundColdDownLabel.SetActive(iIsOpen);
            m_SwitchRoundColdDownLabel.text = iRound.ToString();

            TCoreTools.LocalScaleTo(m_SwitchRoundColdDownLabel.transform, Vector3.one * 1.5f, 0.2f, EaseType.Linear, 0, 2, true, null, null, false);
            // At 0 the scale tween starts, but the label is hidden right away.
            if (iRound == 0)
            {
                m_SwitchRoundColdDownLabel.SetActive(false);
            }
        }
        else
        {
            m_SwitchRoundColdDownLabel.SetActive(iIsOpen);
        }
    }

    /// <summary>
    /// 自動發動狀態設定
    /// </summary>
    public void SkillSwitchControl(bool iIsOpen, TGlobalEnum.TIME_MODE iTimeMode = TGlobalEnum.TIME_MODE.MAX, int iTimeParameter = -1)
    {
        m_BattleRoleData.SkillSwitch = iIsOpen;

        if (iIsOpen == true)
        {
            m_BattleRoleData.CloseSwitchRound = 0;
            m_SkillSwitchEffect.Play();

            if (iTimeMode != TGlobalEnum.TIME_MODE.MAX)
            {
                m_BattleRoleData.PassiveSwitchTimeMode = iTimeMode;
            }

            if (iTimeParameter != -1)
            {
                m_BattleRoleData.PassiveSwitchTimeParameter = iTimeParameter;
            }
        }
        else
        {
            m_SkillSwitchEffect.Stop();
            SwitchClose(e_Member, m_BattleRoleData.PassiveSwitchTimeMode, m_BattleRoleData.PassiveSwitchTimeParameter);
            TBattle.Instance.SwitchClose(e_Member, m_BattleRoleData.PassiveSwitchTimeMode, m_BattleRoleData.PassiveSwitchTimeParameter);
            TBattle.Instance.RecalculatedSupremeSymbol();
            SwitchRoundColdDownLabel(false, 0);
            m_BattleRoleData.m_SkillOneCDValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD);
        }
    }
    #endregion
    /// <summary>
    /// 使用出場技能
    /// </summary>
    public void UseSkill()
    {
        if (m_ActiveSkillList == null)
        {
            return;
        }

        if (m_ActiveSkillList.Count == 0)
        {
            return;
        }

        TSkillTriggerController.Instance.Initial();
        TSkillTriggerController.Instance.Play(DoSkill);

        TBattleCamera.Instance.ActivelySkillUse(e_Member);

        //是否開啟自動發動技能
        m_IsActiveSkillEffectActivated = false;

        //重設CD數
        m_BattleRoleData.m_SkillOneCDValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD); ;

        TTacticsConsultant.Instance.m_MemberUsingSkill = this;

        #region 主技能發動時的音樂
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02018.ToString());
        #endregion
    }

    /// <summary>
    /// Runs the first active skill inside StartSkill and EndSkill. The SKILL flag is on during the
    /// run and PRE_SKILL passives run after it. If something set IsUseSkillkillEnemy during the
    /// run, SKILL_KILL passives run with KILL_TARGET set. Both flags are removed at the end.
    /// </summary>
    public void DoSkill()
    {
        if (m_ActiveSkillList == null)
        {
            return;
        }

        if (m_ActiveSkillList.Count == 0)
        {
            return;
        }

        /// <summary>
        /// 判斷現在狀態是否在SKILL狀態
        /// </summary>
        TStateSkill.s_IsDoSkill = true;
        e_AtkkMode = e_AtkkMode.Add(TGlobalEnum.ATK_MODE.SKILL);

        /// <summary>
        /// 出場技能不影響屈服的回復量
        /// </summary>
        TBattle.Instance.ResetUseSkillDeltaHP();

        // Skill use starts after the HP-change counter is reset, so the skill's effect is not
        // counted in it.
        TBattle.Instance.StartSkill();

        m_ActiveSkillList[0].Run();

        /// <summary>
        /// 出場技能的例外處理
        /// </summary>
        RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_SKILL);

        ShowHintIcon();

        TBattle.Instance.EndSkill();

        if (m_IsUseSkillkillEnemy)
        {
            TBattle.Instance.WhoAttacker = this;
            m_IsUseSkillkillEnemy = false;
            e_AtkkMode = e_AtkkMode.Add(TGlobalEnum.ATK_MODE.KILL_TARGET);
            RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.SKILL_KILL);
        }

        e_AtkkMode = e_AtkkMode.Remove(TGlobalEnum.ATK_MODE.KILL_TARGET);
        e_AtkkMode = e_AtkkMode.Remove(TGlobalEnum.ATK_MODE.SKILL);
    }

    /// <summary>
    /// Shows a passive's name. Both labels start invisible, and the name label begins at (0,-50,0).
    /// They fade in over 0.2 s while the name slides to its saved spot, and the slide's callback
    /// starts SkillNameFadeOut.
    /// </summary>
    public void SkillNameFadeIn(TPassiveBase iPassiveBase)
    {

#region HTween設定技能名稱的淡出
        m_SkillStartLabel.gameObject.SetActive(true);
        m_SkillNameLabel.gameObject.SetActive(true);

        m_SkillStartLabel.alpha = 0;
        m_SkillStartLabel.transform.localPosition = m_SkillStartLabelPos;
        m_SkillNameLabel.alpha = 0;
        m_SkillNameLabel.transform.localPosition = new Vector3(0, -50, 0);
        // The name is looked up as a PASSIVE_1 type using the passive's state ID.
        m_SkillNameLabel.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.PASSIVE_1, iPassiveBase.StateID());

        TCoreTools.BlendingToOne(m_SkillStartLabel, "alpha", 0.2f, EaseType.EaseOutSine, 0, 1, true, null, null, false);
        TCoreTools.BlendingToOne(m_SkillNameLabel, "alpha", 0.2f, EaseType.EaseOutSine, 0, 1, true, null, null, false);

        TCoreTools.LocalPositionTo(m_SkillNameLabel.transform, m_SkillNameLabelPos, 0.2f, EaseType.EaseOutSine, 0, 1, true, new TweenDelegate.TweenCallback(SkillNameFadeOut), null, false);
#endregion

        #region 技能出來時的音樂
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02053.ToString());
        #endregion 
    }

    /// <summary>
    /// Fades both labels out and slides them apart, the title toward x=100 and the name toward
    /// x=-100, each keeping its saved y. The name's slide callback deactivates both labels.
    /// </summary>
    public void SkillNameFadeOut()
    {
        TCoreTools.BlendingToZero(m_SkillStartLabel, "alpha", 0.2f, EaseType.EaseOutSine, 3, 1, true, null, null, false);
        TCoreTools.BlendingToZero(m_SkillNameLabel, "alpha", 0.2f, EaseType.EaseOutSine, 3, 1, true, null, null, false);

        TCoreTools.LocalPositionTo(m_SkillStartLabel.transform, new Vector3(100, m_SkillStartLabelPos.y, 0), 0.2f, EaseType.EaseOutSine, 3, 1, true, null, null, false);
        TCoreTools.LocalPositionTo(m_SkillNameLabel.transform, new Vector3(-100, m_SkillNameLabelPos.y, 0), 0.2f, EaseType.EaseOutSine, 3, 1, true, new TweenDelegate.TweenCallback(SkillNameFadeOutFinish), null, false);
    }

    public void SkillNameFadeOutFinish()
    {
        m_SkillStartLabel.gameObject.SetActive(false);
        m_SkillNameLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 設定顯示角色主圖
    /// </summary>
    public void SetRoleSize(int iWidth, int iHeight)
    {
        if (m_RoleRenderTexture == null)
        {
            return;
        }

        m_RoleRenderTexture.width = iWidth;
        m_RoleRenderTexture.height = iHeight;

        /// <summary>
        /// 為了讓主角站在舞台的中間
        /// </summary>
        if (m_PlayerMember.m_RoleID.Equals("M02050279"))
        {
            m_RoleRenderTexture.transform.localPosition += new Vector3(30, 0, 0);
        }
        else if (m_PlayerMember.m_RoleID.Equals("M01050190"))
        {
            m_RoleRenderTexture.transform.localPosition += new Vector3(-30, 0, 0);
        }
    }

    /// <summary>
    /// 在符文閃動時，提醒玩家等下會發動攻擊
    /// </summary>
    public void ReadyAttack(bool iIsOne, bool iIsReady)
    {
        if (iIsOne)
        {
            if (m_ReadyAtkEffect1 != null)
            {
                m_ReadyAtkEffect1.SetActive(iIsReady);
            }
        }
        else
        {
            if (m_ReadyAtkEffect2 != null)
            {
                m_ReadyAtkEffect2.SetActive(iIsReady);
            }
        }
    }

    /// <summary>
    /// Viewport position of this member through the UI camera found in Awake, or zero when no
    /// camera was found.
    /// </summary>
    public override Vector3 GetEffectVP()
    {
        if(m_Camera==null)
            return Vector3.zero;
        return m_Camera.WorldToViewportPoint(this.transform.position);
    }

    public override Vector3 GetRecoverVP()
    {
        if (m_Camera == null)
            return Vector3.zero;
        return m_Camera.WorldToViewportPoint(this.transform.position);
    }

    /// <summary>
    /// 主動技能準備
    /// </summary>
    public void ActiveSkillReady()
    {
        if (m_BattleRoleData == null)
        {
            return;
        }

        //倒數不等於0
        m_BattleRoleData.m_SkillOneCDValue = 0;

        if (m_IsActiveSkillEffectActivated == false)
        {
            m_IsActiveSkillEffectActivated = true;
            TBattleCamera.Instance.ActivelySkillTrigger(e_Member);
        }
    }

    /// <summary>
    /// 真正攻擊
    /// MsgFixAttackExPower
    /// </summary>
    public override void AttackEx(int iAtkPower, TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT iEnemyCount, bool iIsIgnoreDefense)
    {

        if (iEnemyCount == TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT.ALL)
        {
            TEnemyManager.Instance.GetAllAliveOnes(m_AttackTargets);
        }
        else if (iEnemyCount == TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT.LOCK_OR_RANDOM)
        {
            TEnemyMonster _Target = TEnemyManager.Instance.GetLockedEnemy();

            if (_Target != null)
            {
                m_AttackTargets.Add(_Target);
            }
            else
            {
                TEnemyMonster _RandomTarget = TEnemyManager.Instance.RandomlyPickAliveOne();

                if (_RandomTarget != null)
                {
                    m_AttackTargets.Add(_RandomTarget);
                }
            }
        }
        else if (iEnemyCount == TGlobalEnum.ROLE_PASSIVE_ENEMY_COUNT.RANDOM_SINGLE)
        {
            TEnemyMonster _RandomTarget = TEnemyManager.Instance.RandomlyPickAliveOne();

            if (_RandomTarget != null)
            {
                m_AttackTargets.Add(_RandomTarget);
            }
        }

        for (int i = 0; i < m_AttackTargets.Count; i++)
        {
            TEnemyMonster _Target = m_AttackTargets[i];
            // Each target gets the given power, because TotalAtk is set again in every pass before
            // the attribute matchup and PreDamage.
            m_BattleRoleData.m_TotalAtk = iAtkPower;
            m_BattleRoleData.m_TargetDamage = TFormula.AttackPower((TGlobalEnum.ATTRIBUTE_TYPE)m_RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)_Target.EnemyData.Property, m_BattleRoleData.m_TotalAtk);
            m_BattleRoleData.m_TargetDamage = _Target.PreDamage(this, iIsIgnoreDefense);

            Vector3 _ViewPort = Vector3.zero;
            float _Scale = 0.0f;

            _Target.GetVPInfo(out _ViewPort, out _Scale);//拿到攻擊目標的ViewPort
            _ViewPort.z = 5;//Z位置要大於所有攻擊目標的z位置
            // Unlike Attack, every effect plays with no stagger delay.
            TBattleEffectManager.Instance.PlayAttackEffect2(_ViewPort, _Scale, this, _Target, 0);
        }

        // With no target, no effect plays, so AttackFinish is called here directly and the finish
        // steps are still reached.
        if (m_AttackTargets.Count == 0)
        {
            AttackFinish();
        }

        m_AttackTargets.Clear();
    }

}
#endregion
