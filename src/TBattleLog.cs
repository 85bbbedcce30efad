/*
 * Collects statistics for one battle in a single shared MonoBehaviour instance and prints them as
 * a summary through TDebug. Gameplay code reports events through the Add and Set methods, each of
 * which adds to a counter or to a per-stage, per-loot or per-role record. Clear resets the
 * counters between battles and ExportToDebug prints them. Stage records are keyed by stage number
 * in insertion order, so the call that first mentions a stage decides where it appears in the
 * summary.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Awake sets up the shared instance and its collections, so the other members can be used only
/// after it has run.
/// </summary>
public class TBattleLog : MonoBehaviour
{
    public class TBattleLootRecord
    {
        public string m_Name;
        public int m_Count;
    };

    public class TBattleStageRecord
    {
        public int m_Stage;
        public int m_MoveCount;
        public int m_CombineCount;
        public int m_ContinueCount;
    };

    /// <summary>
    /// One entry exists per party slot; m_IsFilled tells whether a role was present for the battle
    /// being logged.
    /// </summary>
    public class TBattleRoleRecord
    {
        public TGlobalEnum.MEMBER_TYPE m_MemberType;
        public bool m_IsFilled;
        public int m_UseSkillTimes;
        public int m_TotalDamageMade;
        public int m_TotalAttackTimes;
    };

    /// <summary>
    /// Set by the first instance to wake; later instances remove themselves, so Instance keeps
    /// pointing at the first one.
    /// </summary>
    protected static TBattleLog s_Instance;

    public static TBattleLog Instance { get { return s_Instance; } }

    protected string m_LevelName = string.Empty;
    protected int m_ClearHP;
    protected int m_MaxHP;
    protected int m_SupremeSymbolTimes;
    protected int m_OverloadSymbolTimes;
    protected int m_CoinsGot;

    /// <summary>
    /// Each list holds at most one record per key: loot name for m_LootList, stage number for
    /// m_StageList.
    /// </summary>
    protected List<TBattleLootRecord> m_LootList;
    protected List<TBattleStageRecord> m_StageList;
    /// <summary>
    /// Fixed at four entries, with entry i holding member type i, so lookups by member type match
    /// only the values 0 to 3.
    /// </summary>
    protected TBattleRoleRecord[] m_BattleRoleRecords;

    protected int m_TotalRecover;
    protected int m_TotalAtkTimes;
    protected int m_TotalCombo;
    protected int m_MaxCombo;

    /// <summary>
    /// Filled by SetStartTime and SetEndTime; ExportToDebug prints their difference as the clear
    /// time.
    /// </summary>
    protected float m_StartTime;
    protected float m_EndTime;
    protected int m_TotalDamageTaken;
    protected int m_FinalWaveDamageTaken;
    protected int m_DamageMadeByBoss;
    protected int m_BossSkill1Times;
    protected int m_BossSkill2Times;
    protected int m_TotalMonsterRecover;

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            m_LootList = new List<TBattleLootRecord>();
            m_StageList = new List<TBattleStageRecord>();

            m_BattleRoleRecords = new TBattleRoleRecord[4];
            for (int i = 0; i < m_BattleRoleRecords.Length; ++i)
            {
                m_BattleRoleRecords[i] = new TBattleRoleRecord();

                // The member type is assigned here and Clear keeps it, so the index-to-type
                // mapping lasts for the life of the component.
                m_BattleRoleRecords[i].m_MemberType = (TGlobalEnum.MEMBER_TYPE)i;
                m_BattleRoleRecords[i].m_IsFilled = false;
            }
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    /// <summary>
    /// Leaves m_StartTime and m_EndTime as they are, so a new battle needs SetStartTime and
    /// SetEndTime called again.
    /// </summary>
    public void Clear()
    {
        m_LevelName = string.Empty;
        m_ClearHP = 0;
        m_MaxHP = 0;
        m_SupremeSymbolTimes = 0;
        m_OverloadSymbolTimes = 0;
        m_CoinsGot = 0;

        m_LootList.Clear();
        m_StageList.Clear();

        // The records themselves are kept; only their flags and counters are reset.
        for (int i = 0; i < m_BattleRoleRecords.Length; ++i)
        {
            m_BattleRoleRecords[i].m_IsFilled = false;
            m_BattleRoleRecords[i].m_UseSkillTimes = 0;
            m_BattleRoleRecords[i].m_TotalDamageMade = 0;
            m_BattleRoleRecords[i].m_TotalAttackTimes = 0;
        }

        m_TotalRecover = 0;
        m_TotalAtkTimes = 0;
        m_TotalCombo = 0;
        m_MaxCombo = 0;

        m_TotalDamageTaken = 0;
        m_FinalWaveDamageTaken = 0;
        m_DamageMadeByBoss = 0;
        m_BossSkill1Times = 0;
        m_BossSkill2Times = 0;
        m_TotalMonsterRecover = 0;
    }

    /// <summary>
    /// A member type outside the four entries matches nothing, so the call does nothing.
    /// </summary>
    public void SetRoleFilled(TGlobalEnum.MEMBER_TYPE iMember, bool iIsFilled)
    {
        for (int i = 0; i < m_BattleRoleRecords.Length; ++i)
        {
            if (m_BattleRoleRecords[i].m_MemberType == iMember)
            {
                m_BattleRoleRecords[i].m_IsFilled = iIsFilled;
                break;
            }
        }
    }

    public void SetHP(int iClearHP, int iMaxHP)
    {
        m_ClearHP = iClearHP;
        m_MaxHP = iMaxHP;
    }

    /// <summary>
    /// Shares m_StageList with AddStageRecord. For example, AddContinueRecord(3) followed by
    /// AddStageRecord(3, 5, 2) leaves a single stage-3 entry with 5 moves, 2 combines and 1
    /// continue.
    /// </summary>
    public void AddContinueRecord(int iStage)
    {
        // The empty-list branch gives the same result as a search that finds nothing.
        if (m_StageList.Count == 0)
        {
            NewContinueRecord(iStage);
        }
        else
        {
            bool vIsFind = false;
            for (int i = 0; i < m_StageList.Count; ++i)
            {
                if (m_StageList[i].m_Stage == iStage)
                {
                    m_StageList[i].m_ContinueCount++;
                    vIsFind = true;
                    break;
                }
            }

            if (!vIsFind)
            {
                NewContinueRecord(iStage);
            }
        }
    }

    public void AddSupremeSymbol()
    {
        m_SupremeSymbolTimes++;
    }

    public void AddOverloadSymbol()
    {
        m_OverloadSymbolTimes++;
    }

    public void AddCoins(int iCoins)
    {
        m_CoinsGot = m_CoinsGot + iCoins;
    }

    /// <summary>
    /// Names are compared with ordinal string equality, so names that differ only in case get
    /// separate records.
    /// </summary>
    public void AddLootRecord(string iName)
    {
        if (m_LootList.Count == 0)
        {
            NewLootRecord(iName);
        }
        else
        {
            bool vIsFind = false;
            for (int i = 0; i < m_LootList.Count; ++i)
            {
                if (m_LootList[i].m_Name == iName)
                {
                    m_LootList[i].m_Count++;
                    vIsFind = true;
                    break;
                }
            }

            if (!vIsFind)
            {
                NewLootRecord(iName);
            }
        }
    }

    /// <summary>
    /// Moves and combines add up across calls for the same stage. For example, (2, 4, 1) followed
    /// by (2, 6, 3) leaves stage 2 with 10 moves and 4 combines.
    /// </summary>
    public void AddStageRecord(int iStage, int iMoveCount, int iCombineCount)
    {
        if (m_StageList.Count == 0)
        {
            NewStageRecord(iStage, iMoveCount, iCombineCount);
        }
        else
        {
            bool vIsFind = false;
            for (int i = 0; i < m_StageList.Count; ++i)
            {
                if (m_StageList[i].m_Stage == iStage)
                {
                    m_StageList[i].m_MoveCount = m_StageList[i].m_MoveCount + iMoveCount;
                    m_StageList[i].m_CombineCount = m_StageList[i].m_CombineCount + iCombineCount;
                    vIsFind = true;
                    break;
                }
            }

            if (!vIsFind)
            {
                NewStageRecord(iStage, iMoveCount, iCombineCount);
            }
        }
    }

    public void AddSkillRecord(TGlobalEnum.MEMBER_TYPE iMember)
    {
        for (int i = 0; i < m_BattleRoleRecords.Length; ++i)
        {
            if (m_BattleRoleRecords[i].m_MemberType == iMember)
            {
                m_BattleRoleRecords[i].m_UseSkillTimes++;
                break;
            }
        }
    }

    /// <summary>
    /// Each call counts as one attack by that member, whatever the damage value.
    /// </summary>
    public void AddRoleRecord(TGlobalEnum.MEMBER_TYPE iMember, int iDamage)
    {
        for (int i = 0; i < m_BattleRoleRecords.Length; ++i)
        {
            if (m_BattleRoleRecords[i].m_MemberType == iMember)
            {
                m_BattleRoleRecords[i].m_TotalDamageMade = m_BattleRoleRecords[i].m_TotalDamageMade + iDamage;
                m_BattleRoleRecords[i].m_TotalAttackTimes++;
                break;
            }
        }
    }

    public void AddRecover(int iRecover)
    {
        m_TotalRecover = m_TotalRecover + iRecover;
    }

    /// <summary>
    /// Each call is one attack turn. Combos of 3, 5 and 1 give 3 attacks, a total of 9, a maximum
    /// of 5 and a printed average of 3.
    /// </summary>
    public void SetCombo(int iCombo)
    {
        m_TotalAtkTimes++;
        m_TotalCombo = m_TotalCombo + iCombo;

        if (iCombo > m_MaxCombo)
        {
            m_MaxCombo = iCombo;
        }
    }

    /// <summary>
    /// Every amount goes into the total; final-wave and boss damage are also added to their own
    /// sums, so one hit can count in all three.
    /// </summary>
    public void AddMonsterDamage(int iDamage, bool iIsFinalWave, bool iIsBoss)
    {
        m_TotalDamageTaken = m_TotalDamageTaken + iDamage;

        if (iIsFinalWave)
        {
            m_FinalWaveDamageTaken = m_FinalWaveDamageTaken + iDamage;
        }

        if (iIsBoss)
        {
            m_DamageMadeByBoss = m_DamageMadeByBoss + iDamage;
        }
    }

    /// <summary>
    /// Any call with false counts as the second skill.
    /// </summary>
    public void AddMonsterSkill(bool iIsFirstSkill)
    {
        if (iIsFirstSkill)
        {
            m_BossSkill1Times++;
        }
        else
        {
            m_BossSkill2Times++;
        }
    }

    public void AddMonsterRecover(int iRecover)
    {
        m_TotalMonsterRecover = m_TotalMonsterRecover + iRecover;
    }

    public void SetStartTime(float iTime)
    {
        m_StartTime = iTime;
    }

    public void SetEndTime(float iTime)
    {
        m_EndTime = iTime;
    }

    public string LevelName { set { m_LevelName = value; } }

    /// <summary>
    /// Needs at least one stage record, because the final-wave move count is read from the entry
    /// added last.
    /// </summary>
    public void ExportToDebug()
    {
        TDebug.Log(m_LevelName);

        int vMiniute = 0;
        // The duration is split into whole minutes by repeated subtraction. For example, 125.5
        // seconds gives 2 minutes with 5.5 left, which prints as 2:5 after truncation.
        float vSecond = m_EndTime - m_StartTime;
        while (vSecond > 60.0f)
        {
            vMiniute++;
            vSecond -= 60.0f;
        }

        TDebug.Log(string.Format("[通關時間{0}:{1}]", vMiniute, (int)vSecond));
        TDebug.Log(string.Format("[HP:{0}/{1}]", m_ClearHP, m_MaxHP));
        TDebug.Log(string.Format("[合成最高符文次數:{0}][符文過載次數:{1}]", m_SupremeSymbolTimes, m_OverloadSymbolTimes));
        TDebug.Log(string.Format("[掉落金額:{0}]", m_CoinsGot));

        int vLootCount = 0;

        for (int i = 0; i < m_LootList.Count; ++i)
        {
            TDebug.Log(string.Format("[掉落角色:{0}][掉落數:{1}]", m_LootList[i].m_Name, m_LootList[i].m_Count));
            vLootCount += m_LootList[i].m_Count;
        }

        TDebug.Log(string.Format("[總掉落數:{0}]", vLootCount));

        int vMoveCount = 0;
        int vCombineCount = 0;
        int vContinueCount = 0;
        // Final wave means the stage entry added most recently, not the one with the highest stage
        // number.
        int vFianlWaveMoveCount = m_StageList[m_StageList.Count - 1].m_MoveCount;

        for (int i = 0; i < m_StageList.Count; ++i)
        {
            TDebug.Log(string.Format("[波次:{0}][移動回數:{1}],[合成次數:{2}],[接關次數:{3}]",
                m_StageList[i].m_Stage,
                m_StageList[i].m_MoveCount,
                m_StageList[i].m_CombineCount,
                m_StageList[i].m_ContinueCount
                ));
            vMoveCount = vMoveCount + m_StageList[i].m_MoveCount;
            vCombineCount = vCombineCount + m_StageList[i].m_CombineCount;
            vContinueCount = vContinueCount + m_StageList[i].m_ContinueCount;
        }

        TDebug.Log(string.Format("[總波次:{0}][總移動回數:{1}],[總合成次數:{2}],[總接關次數:{3}]",
            m_StageList.Count,
            vMoveCount,
            vCombineCount,
            vContinueCount
            ));

        // Slots are printed as 1 to 4. A role's average is its total damage divided by the moves
        // summed over all stages, so 1200 damage over 40 moves prints 30.
        for (int i = 0; i < m_BattleRoleRecords.Length; ++i)
        {
            if (m_BattleRoleRecords[i].m_IsFilled)
            {
                TDebug.Log(string.Format("[角色{0}][技能施放次數:{1}],[平均回合輸出{2}]", (i + 1),
                    m_BattleRoleRecords[i].m_UseSkillTimes, ((float)m_BattleRoleRecords[i].m_TotalDamageMade / (float)vMoveCount)));
            }
            else
            {
                TDebug.Log(string.Format("[角色{0}]缺陣", (i + 1)));
            }
        }

        TDebug.Log(string.Format("[總回復補量]{0}", (float)m_TotalRecover));
        TDebug.Log(string.Format("[最高Combo數]{0}", m_MaxCombo));
        // The average is the combo total divided by the number of SetCombo calls.
        TDebug.Log(string.Format("[平均回合Combo數]{0}", ((float)m_TotalCombo / (float)m_TotalAtkTimes)));
        TDebug.Log(string.Format("[怪物總輸出]{0}", m_TotalDamageTaken));
        TDebug.Log(string.Format("[怪物最終波輸出]{0}", m_FinalWaveDamageTaken));
        // Boss damage is divided by the moves of the last stage entry only; 300 boss damage over
        // 12 final moves prints 25.
        TDebug.Log(string.Format("[BOSS平均回合輸出]{0}", ((float)m_DamageMadeByBoss / (float)vFianlWaveMoveCount)));
        TDebug.Log(string.Format("[BOSS技能1施放次數]{0}", m_BossSkill1Times));
        TDebug.Log(string.Format("[BOSS技能2施放次數]{0}", m_BossSkill2Times));
        TDebug.Log(string.Format("[怪物總回復補量]{0}", m_TotalMonsterRecover));
    }

    /// <summary>
    /// Opens a stage with no moves or combines yet and one continue, so a later AddStageRecord for
    /// the same stage adds its counts to this entry.
    /// </summary>
    protected void NewContinueRecord(int iStage)
    {
        TBattleStageRecord vRecord = new TBattleStageRecord();
        vRecord.m_Stage = iStage;
        vRecord.m_MoveCount = 0;
        vRecord.m_CombineCount = 0;
        vRecord.m_ContinueCount = 1;

        m_StageList.Add(vRecord);
    }

    /// <summary>
    /// A new name starts at 1 because this call is itself the first drop of that name.
    /// </summary>
    protected void NewLootRecord(string iName)
    {
        TBattleLootRecord vRecord = new TBattleLootRecord();

        vRecord.m_Name = iName;
        vRecord.m_Count = 1;

        m_LootList.Add(vRecord);
    }

    /// <summary>
    /// Starts the continue count at 0; AddContinueRecord raises it for this stage afterwards.
    /// </summary>
    protected void NewStageRecord(int iStage, int iMoveCount, int iCombineCount)
    {
        TBattleStageRecord vRecord = new TBattleStageRecord();

        vRecord.m_Stage = iStage;
        vRecord.m_MoveCount = iMoveCount;
        vRecord.m_CombineCount = iCombineCount;
        vRecord.m_ContinueCount = 0;

        m_StageList.Add(vRecord);
    }
};
