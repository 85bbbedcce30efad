/*
 * Applies battle assist effects. The assist button records which assist types are active through
 * AssistAttackUp and AssistDefenseUp. The RunAssist methods then turn the static point counts held
 * by TBattleAssistButton into multiplier buffs on every present party member, or on TBattle
 * itself. AssistAttackAll and AssistRecover turn a point count straight into an enemy-wide damage
 * factor or a heal. The component keeps a single static instance, and extra copies remove
 * themselves in Awake.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

/// <summary>
/// Single instance; the attack-all and recovery paths reach it through Instance.
/// </summary>
public class TBattleAssistBuff : MonoBehaviour {

    /// <summary>唯一實體</summary>
    protected static TBattleAssistBuff s_Instance;

    /// <summary>辅助技能的类型</summary>
    [Flags]
    public enum ASSIS_TYPE {
        /// <summary>没有辅助</summary>
        NONE = 0x0,

        /// <summary>攻击力UP</summary>
        AttackUp = 0x1,

        /// <summary>防御力UP</summary>
        DefenseUp = 0x2,

        /// <summary>攻击全屏</summary>
        AttackAll = 0x4,

        /// <summary>回复</summary>
        Recover = 0x8
    }
    /// <summary>
    /// Flags of assist effects switched on. The code here only ever adds to it, and nothing in this
    /// class clears it.
    /// </summary>
    protected ASSIS_TYPE m_AssisType;

    /// <summary>取得唯一实体</summary>
    public static TBattleAssistBuff Instance {
        get { return s_Instance; }
    }

    /// <summary>辅助类型</summary>
    public ASSIS_TYPE AssisType {
        get { return m_AssisType; }
    }

    void Awake() {
        if (s_Instance == null) {
            s_Instance = this;
        } else {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }
    void OnDestroy() {
        if (s_Instance == this) {
            s_Instance = null;
        }
    }

    /// <summary>以倍率方式加入角色Buff</summary>
    protected void AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole, int iBaseValue) {

        TPropertyBase prop = null;
        prop = ScriptableObject.CreateInstance<TMultiProperty>() as TPropertyBase;
        prop.Owner = ScriptableObject.CreateInstance<TPassiveAbility>() as TSkillBase;
        prop.BuffOwner = TBattle.Instance;
        prop.e_Type = TPropertyBase.BUFF_TYPE.ONCE;
        prop.SetValue(iBaseValue);
        prop.TimeMode = TGlobalEnum.TIME_MODE.ROUND;
        prop.TimesLeft = 0;
        iRole.BattleRoleData.AddBuff(iType, prop);
    }

    /// <summary>檢查是否有該效果類型</summary>
    public bool AssistTypeCheck(ASSIS_TYPE iAssisType) {
        return m_AssisType.Has(iAssisType);
    }

    /// <summary>攻擊力UP協助</summary>
    public void AssistAttackUp() {
        m_AssisType = m_AssisType.Add(ASSIS_TYPE.AttackUp);
    }

    /// <summary>執行攻擊力UP</summary>
    public void RunAssistAttackUp() {

        // 取得攻擊點數
        int attackPoint = TBattleAssistButton.s_AtkUpPoint;
        // 每點攻擊力提升百分之2.5
        int buffAttack = TGlobal.s_ThousandBase + (25 * attackPoint);

        // 角色
        System.Array monsterArray = Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        // Every MEMBER_TYPE except MAX is tried, and empty slots (null from GetMember) are
        // skipped.
        foreach (TGlobalEnum.MEMBER_TYPE each in monsterArray) {

            if (each == TGlobalEnum.MEMBER_TYPE.MAX) continue;

            TBattleRoleBase monster = TBattle.Instance.GetMember(each);
            if (monster != null) {
                // 攻撃力
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.ATK, monster, buffAttack);

                // The same value is applied to both ATK and BASE_ATK, so each member gets two
                // buffs.
                AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.BASE_ATK, monster, buffAttack);
            }
        }
    }

    /// <summary>防御力UP協助</summary>
    public void AssistDefenseUp() {
        m_AssisType = m_AssisType.Add(ASSIS_TYPE.DefenseUp);
    }

    /// <summary>執行防御力UP</summary>
    public void RunAssistDefenseUp() {

        // 取得防禦點數
        int defensePoint = TBattleAssistButton.s_DefUpPoint;
        // 每點受到的傷害降低百分之2.5
        int buffDefense = TGlobal.s_ThousandBase - (25 * defensePoint);

        // 己方角色
        AddBuffByMultiply(TGlobalEnum.BATTLE_PROPERTY.DAMAGED, TBattle.Instance, buffDefense);
    }

    /// <summary>全體攻擊</summary>
    public void AssistAttackAll(int iAssistPoint) {

        // 求正規化參數
        float normalDamage = (iAssistPoint * 0.03f);
        TEnemyManager.Instance.AssisAttackAll(normalDamage);
    }

    /// <summary>回復體力</summary>
    public void AssistRecover(int iAssistPoint) {

        // 求正規化參數
        float normalHp = (iAssistPoint * 0.05f);
        // 0.05 per point of max HP, floored; 4 points with m_MaxHP 1000 gives 200.
        int hpAmount = Mathf.FloorToInt(TBattle.Instance.BattleRoleData.m_MaxHP * normalHp);
        // 回復
        TBattle.Instance.NewUpdateHP(-hpAmount);
    }


}
