/*
 * Moves attack power between roles in battle, driven by attack-damage-transfer entries kept in
 * TBattle's role data, and saves and reloads those entries through PlayerPrefs.
 * MemberAttackFocusStart and EnemyAttackFocusStart each take the newest entry in their list and
 * store it in m_CurrentAttackDamageTransfer. For every other role on that side that passes the
 * entry's condition, they call ATKAddBuffByAddSub to move some ATK from that role to the entry's
 * role. GetAttackDamage and its two helpers size that amount from the stored entry's parameters,
 * so a FocusStart call must set it first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 傳遞參數
/// </summary>
public class TTransferParameter : MonoBehaviour
{
    #region Singleton Member
    protected static TTransferParameter s_Instance;
    public static TTransferParameter Instance
    {
        get
        {
            return s_Instance;
        }
    }
    #endregion

    /// <summary>
    /// Always the newest member entry.
    /// </summary>
    protected TRoleAttackDamageTransfer m_RoleAttackDamageTransfer;
    /// <summary>
    /// The newest enemy entry, taken by EnemyAttackFocusStart.
    /// </summary>
    protected TRoleAttackDamageTransfer m_EnemyAttackDamageTransfer;
    /// <summary>
    /// The entry whose m_Parameter5 and m_Parameter6 GetAttackDamage reads. It is set by whichever
    /// FocusStart ran last.
    /// </summary>
    private TRoleAttackDamageTransfer m_CurrentAttackDamageTransfer;//本次處理中的攻擊力集中
    /// <summary>
    /// Values of m_Parameter5. MULTIPLY (1) scales ATK by m_Parameter6 thousandths. FIXEDVALUE (2)
    /// moves m_Parameter6 points, capped at the donor's ATK. Any other value moves nothing.
    /// </summary>
    public enum PARAMETER_FIVE//攻擊力增益參數
    {
        NONE = 0,
        MULTIPLY,
        FIXEDVALUE,
        MAX
    }

    /// <summary>
    /// The first instance registers itself; a later one destroys only this component.
    /// </summary>
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // The static reference is cleared only if this object owns it, so destroying a duplicate
        // leaves the active instance registered.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// 動畫開始前處理攻擊力集中跟減益
    /// </summary>
    public void MemberAttackFocusStart()
    {
        if (TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer.Count == 0)
        {
            return;
        }
        //獲取本次使用者的攻擊力集中
        
        m_RoleAttackDamageTransfer = TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer[TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer.Count - 1];
        // This must be set before ATKAddBuffByAddSub runs, because GetAttackDamage reads the
        // parameters from it.
        m_CurrentAttackDamageTransfer = m_RoleAttackDamageTransfer;
        TBattleRoleBase l_ATKGetter = m_RoleAttackDamageTransfer.m_Role;//其他角色傳入攻擊力
        TConditionDataCenter.TConditionData l_ConditionData = TConditionDataCenter.Instance.GetData(m_RoleAttackDamageTransfer.m_ConditionID);//找條件
        // A null condition lets every other member donate; otherwise MemberTargetCheck filters by
        // member type.
        TConditionBase l_Condition = TFactory.CreateCondition(l_ConditionData);//創造條件

        // Covers every MEMBER_TYPE value except MAX. Types with no member in battle (GetMember
        // returns null) are skipped.
        System.Array List = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));
        foreach (TGlobalEnum.MEMBER_TYPE i in List)
        {
            if (i == TGlobalEnum.MEMBER_TYPE.MAX)//不是member成員 忽略
            {
                continue;
            }
            TBattleRoleBase tMember = TBattle.Instance.GetMember(i);
            if (tMember != null)
            {
                if (l_Condition == null)
                {
                    // The entry's own role is never a donor to itself.
                    if (l_ATKGetter != tMember)
                    {
                        ATKAddBuffByAddSub(l_ATKGetter, tMember);
                    }
                }
                else
                {
                    if (l_ATKGetter != tMember)
                    {
                        if (l_Condition.MemberTargetCheck(i))
                        {
                            ATKAddBuffByAddSub(l_ATKGetter, tMember);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 動畫開始前處理攻擊力集中跟減益
    /// </summary>
    public void EnemyAttackFocusStart()
    {
        if (TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer.Count == 0)
        {
            return;
        }
        m_EnemyAttackDamageTransfer = TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer[TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer.Count - 1];//獲取本次使用者的攻擊力集中
        m_CurrentAttackDamageTransfer = m_EnemyAttackDamageTransfer;
        TBattleRoleBase l_ATKGetter = m_EnemyAttackDamageTransfer.m_Role;//其他角色傳入攻擊力
        TConditionDataCenter.TConditionData l_ConditionData = TConditionDataCenter.Instance.GetData(m_EnemyAttackDamageTransfer.m_ConditionID);//找條件
        TConditionBase l_Condition = TFactory.CreateCondition(l_ConditionData);//創造條件

        //遍歷所有怪物試看看　不能用存下來的MonsterCount來做，那不是真正的遊戲狀態
        int tEnemyCount = TEnemyManager.Instance.GetEnemyCount();
        // The loop index is both the enemy slot and the argument to EnemyTargetCheck, so the check
        // is made per slot position.
        for (int i = 0; i < tEnemyCount; i++)
        {
            TBattleRoleBase tEnemy = TEnemyManager.Instance.GetEnemy(i);
            if (tEnemy == null)
            {
                continue;
            }
            if (tEnemy != null)
            {
                if (l_Condition == null)
                {
                    if (l_ATKGetter != tEnemy)
                    {
                        ATKAddBuffByAddSub(l_ATKGetter, tEnemy);
                    }
                }
                else
                {
                    if (l_ATKGetter != tEnemy)
                    {
                        if (l_Condition.EnemyTargetCheck(i))
                        {
                            ATKAddBuffByAddSub(l_ATKGetter, tEnemy);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 增加buff
    /// </summary>
    /// <param name="iType"></param>
    /// <param name="iRole"></param>
    /// <param name="iATK"></param>
    protected void AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY iType, TBattleRoleBase iRole, int iATK)
    {
        // The buff is a one-shot add/sub property with round timing and zero times left. It is
        // owned by a new TPassiveTransfer and added to the role under the given property.
        TPropertyBase l_AddSub = ScriptableObject.CreateInstance<TAddSubProperty>();
        l_AddSub.Owner = ScriptableObject.CreateInstance<TPassiveTransfer>();
        l_AddSub.BuffOwner = iRole;
        l_AddSub.e_Type = TPropertyBase.BUFF_TYPE.ONCE;
        l_AddSub.TimeMode = TGlobalEnum.TIME_MODE.ROUND;
        l_AddSub.TimesLeft = 0;
        l_AddSub.SetValue(iATK);
        iRole.BattleRoleData.AddBuff(iType, l_AddSub);//加buff
    }

    /// <summary>
    /// DAM
    /// </summary>
    /// <param name="iTarget"></param>
    /// <param name="iRole"></param>
    /// 
    protected void ATKAddBuffByAddSub(TBattleRoleBase iTarget, TBattleRoleBase iRole)
    {
        // The donor's current ATK is passed through its AtkTransferProperty, and the value that
        // property returns is the base for the amount.
        int l_ATK = iRole.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK);
        iRole.BattleRoleData.AtkTransferProperty.SetValue(l_ATK);
        l_ATK = iRole.BattleRoleData.AtkTransferProperty.GetValue();
        // Parameter 5 and 6 are read from the transfer entry currently being processed.
        int tAttackDamage = GetAttackDamage(l_ATK);

        // The donor gets minus the amount and the receiver plus the same amount, both under
        // ATK_TRANSFER, so the two cancel out. An amount of zero or less adds no buff at all.
        if (tAttackDamage > 0)
        {
            AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER, iRole, -tAttackDamage);
            AddBuffByAddSub(TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER, iTarget, tAttackDamage);
        }
    }

    /// <summary>
    /// 處理傳與攻擊
    /// </summary>
    /// <param name="iATK"></param>
    /// <returns></returns>
    protected int GetAttackDamage(int iATK)
    {
        int l_Damage = 0;
        if (m_CurrentAttackDamageTransfer.m_Parameter5 == (int)PARAMETER_FIVE.MULTIPLY)
        {
            l_Damage = GetAttackDamageMultiply(iATK);
        }
        else if (m_CurrentAttackDamageTransfer.m_Parameter5 == (int)PARAMETER_FIVE.FIXEDVALUE)
        {
            l_Damage = GetAttackDamageFixedvalue(iATK);
        }
        else
        {
            // Unknown modes log a warning and return 0, which ATKAddBuffByAddSub treats as no
            // transfer.
            TDebug.Warning("攻擊力集中參數5錯誤");
        }
        return l_Damage;
    }

    /// <summary>
    /// 處理傳與攻擊 基於百分比
    /// </summary>
    /// <param name="iATK"></param>
    /// <returns></returns>
    protected int GetAttackDamageMultiply(int iATK)
    {
        // m_Parameter6 is in thousandths. Example: 500 with ATK 999 gives 999 × 0.5 = 499.5,
        // floored to 499.
        float l_Percentage = m_CurrentAttackDamageTransfer.m_Parameter6 * 0.001f;
        return Mathf.FloorToInt(iATK * l_Percentage); ;

    }

    /// <summary>
    /// 處理傳與攻擊 基於數值
    /// </summary>
    /// <param name="iATK"></param>
    /// <returns></returns>
    protected int GetAttackDamageFixedvalue(int iATK)
    {
        // The amount is capped at the donor's ATK. Example: m_Parameter6 300 with ATK 200 moves
        // 200, and with ATK 500 moves 300.
        if (m_CurrentAttackDamageTransfer.m_Parameter6 > iATK)
        {
            return iATK;
        }
        else
        {
            return m_CurrentAttackDamageTransfer.m_Parameter6;
        }
    }


    /// <summary>
    /// 獲取角色攻擊力集中的資料方便備份
    /// </summary>
    public void GatherDataForSnapshot()
    {
        // Keys carry the list position as a suffix, so the saved order matches the list and
        // restore rebuilds it in the same order.
        int l_Count = TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer.Count;
        PlayerPrefs.SetInt("Member_ADT_Count", l_Count);
        for (int i = 0; i < l_Count; i++)
        {
            TRoleAttackDamageTransfer l_Transfer = TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer[i];
            // Member entries are saved by member type. Entries whose role is not a TBattleMember
            // write no keys for that position, though the count saved above includes them.
            TBattleMember l_Member = l_Transfer.m_Role as TBattleMember;
            if (l_Member != null)
            {
                PlayerPrefs.SetInt("Member_ADT_" + i.ToString(), (int)l_Member.e_Member);
                PlayerPrefs.SetInt("Member_ADT_TransferType_" + i.ToString(), (int)l_Transfer.m_AttackDamageTransferType);
                PlayerPrefs.SetString("Member_ADT_ConditionID_" + i.ToString(), l_Transfer.m_ConditionID);
                PlayerPrefs.SetInt("Member_ADT_Parameter1_" + i.ToString(), (int)l_Transfer.m_Parameter1);
                PlayerPrefs.SetInt("Member_ADT_Parameter2_" + i.ToString(), (int)l_Transfer.m_Parameter2);
                PlayerPrefs.SetInt("Member_ADT_Parameter3_" + i.ToString(), (int)l_Transfer.m_Parameter3);
                PlayerPrefs.SetInt("Member_ADT_Parameter4_" + i.ToString(), (int)l_Transfer.m_Parameter4);
                PlayerPrefs.SetInt("Member_ADT_Parameter5_" + i.ToString(), (int)l_Transfer.m_Parameter5);
                PlayerPrefs.SetInt("Member_ADT_Parameter6_" + i.ToString(), (int)l_Transfer.m_Parameter6);
            }
        }
        int l_EnemyCount = TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer.Count;
        PlayerPrefs.SetInt("Enemy_ADT_Count", l_EnemyCount);
        for (int i = 0; i < l_EnemyCount; i++)
        {
            TRoleAttackDamageTransfer l_Transfer = TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer[i];
            // Enemy roles are saved by their current slot, found by comparing references; -1 means
            // no slot matched. A keyed entry is written only when the slot lookup yields a
            // TEnemyMonster.
            int l_EnemyIndex = -1;//找怪死亡前的位置
            for (int j = 0; j < TEnemyManager.Instance.GetEnemyCount(); j++)
            {
                if (TEnemyManager.Instance.GetEnemy(j) == l_Transfer.m_Role)
                {
                    l_EnemyIndex = j;
                    break;
                }
            }

            TEnemyMonster l_Enemy = TEnemyManager.Instance.GetEnemy(l_EnemyIndex) as TEnemyMonster;
            if (l_Enemy != null)
            {
                PlayerPrefs.SetInt("Enemy_ADT_" + i.ToString(), l_EnemyIndex);
                PlayerPrefs.SetInt("Enemy_ADT_TransferType_" + i.ToString(), (int)l_Transfer.m_AttackDamageTransferType);
                PlayerPrefs.SetString("Enemy_ADT_ConditionID_" + i.ToString(), l_Transfer.m_ConditionID);
                PlayerPrefs.SetInt("Enemy_ADT_Parameter1_" + i.ToString(), (int)l_Transfer.m_Parameter1);
                PlayerPrefs.SetInt("Enemy_ADT_Parameter2_" + i.ToString(), (int)l_Transfer.m_Parameter2);
                PlayerPrefs.SetInt("Enemy_ADT_Parameter3_" + i.ToString(), (int)l_Transfer.m_Parameter3);
                PlayerPrefs.SetInt("Enemy_ADT_Parameter4_" + i.ToString(), (int)l_Transfer.m_Parameter4);
                PlayerPrefs.SetInt("Enemy_ADT_Parameter5_" + i.ToString(), (int)l_Transfer.m_Parameter5);
                PlayerPrefs.SetInt("Enemy_ADT_Parameter6_" + i.ToString(), (int)l_Transfer.m_Parameter6);
            }
        }
    }

    /// <summary>
    /// Restored entries are appended to the existing lists rather than replacing them. Saved order
    /// is kept, so the last restored entry is the one FocusStart treats as newest. Roles are looked
    /// up in the current TBattle and TEnemyManager when this runs.
    /// </summary>
    public void RestoreDataFromSnapshot()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so without a saved snapshot no entries
        // are added.
        int l_Count = PlayerPrefs.GetInt("Member_ADT_Count");
        for (int i = 0; i < l_Count; i++)
        {
            TRoleAttackDamageTransfer l_Transfer = ScriptableObject.CreateInstance<TRoleAttackDamageTransfer>();
            TGlobalEnum.MEMBER_TYPE l_MemberType = (TGlobalEnum.MEMBER_TYPE)PlayerPrefs.GetInt("Member_ADT_" + i.ToString());
            l_Transfer.m_Role = TBattle.Instance.GetMember(l_MemberType);
            l_Transfer.m_AttackDamageTransferType = (TGlobalEnum.ATTACK_DAMAGE_TRANSFORM)PlayerPrefs.GetInt("Member_ADT_TransferType_" + i.ToString());
            l_Transfer.m_ConditionID = PlayerPrefs.GetString("Member_ADT_ConditionID_" + i.ToString());
            l_Transfer.m_Parameter1 = PlayerPrefs.GetInt("Member_ADT_Parameter1_" + i.ToString());
            l_Transfer.m_Parameter2 = PlayerPrefs.GetInt("Member_ADT_Parameter2_" + i.ToString());
            l_Transfer.m_Parameter3 = PlayerPrefs.GetInt("Member_ADT_Parameter3_" + i.ToString());
            l_Transfer.m_Parameter4 = PlayerPrefs.GetInt("Member_ADT_Parameter4_" + i.ToString());
            l_Transfer.m_Parameter5 = PlayerPrefs.GetInt("Member_ADT_Parameter5_" + i.ToString());
            l_Transfer.m_Parameter6 = PlayerPrefs.GetInt("Member_ADT_Parameter6_" + i.ToString());
            TBattle.Instance.BattleRoleData.RoleAttackDamageTransfer.Add(l_Transfer);
        }

        int l_EnemyCount = PlayerPrefs.GetInt("Enemy_ADT_Count");
        for (int i = 0; i < l_EnemyCount; i++)
        {
            TRoleAttackDamageTransfer l_Transfer = ScriptableObject.CreateInstance<TRoleAttackDamageTransfer>();
            l_Transfer.m_Role = TEnemyManager.Instance.GetEnemy(PlayerPrefs.GetInt("Enemy_ADT_" + i.ToString()));
            l_Transfer.m_AttackDamageTransferType = (TGlobalEnum.ATTACK_DAMAGE_TRANSFORM)PlayerPrefs.GetInt("Enemy_ADT_TransferType_" + i.ToString());
            l_Transfer.m_ConditionID = PlayerPrefs.GetString("Enemy_ADT_ConditionID_" + i.ToString());
            l_Transfer.m_Parameter1 = PlayerPrefs.GetInt("Enemy_ADT_Parameter1_" + i.ToString());
            l_Transfer.m_Parameter2 = PlayerPrefs.GetInt("Enemy_ADT_Parameter2_" + i.ToString());
            l_Transfer.m_Parameter3 = PlayerPrefs.GetInt("Enemy_ADT_Parameter3_" + i.ToString());
            l_Transfer.m_Parameter4 = PlayerPrefs.GetInt("Enemy_ADT_Parameter4_" + i.ToString());
            l_Transfer.m_Parameter5 = PlayerPrefs.GetInt("Enemy_ADT_Parameter5_" + i.ToString());
            l_Transfer.m_Parameter6 = PlayerPrefs.GetInt("Enemy_ADT_Parameter6_" + i.ToString());
            TBattle.Instance.BattleRoleData.EnemyAttackDamageTransfer.Add(l_Transfer);
        }
    }
}
