/*
 * Resolves the targets of a skill. Subclasses call one of four check helpers, for team members,
 * enemies, symbol cells or board cells. Each takes a parameter code and a second value, picks the
 * matching targets and hands each one to the virtual DoIt, which does nothing in this class. The
 * CONDITION code hands selection to m_TargetCondition, passing the owner and this skill.
 * Cell-based cases finish by calling T2048.Instance.ReadyAttack. Codes no case handles log a
 * warning through DebugMsg. m_List is a scratch list shared by the cell cases and is cleared
 * before and after each use.
 */
using UnityEngine;
using System.Collections.Generic;

// 每招技能的核心，在這裡決定技能發動時的意義，已經影響的對象是誰，該如何計算
public class TSkillBase : ScriptableObject
{
    /// <summary>
    /// Stored in e_SkillType; DebugMsg uses it to label its warning as active or passive, and MAX
    /// produces no message.
    /// </summary>
    public enum SKILL_TYPE
    {
        ACTIVE,
        PASSIVE,
        MAX,
    }

    //-------------------
    // Protected Property
    //-------------------
    protected SKILL_TYPE e_SkillType;           // 技能種類
    protected TConditionBase m_InitialCondition;    // 此技能發動的條件，做為排列的優先判斷
    protected TConditionBase m_TargetCondition;     // 此技能的目標條件，做為發動後的查核效果
    /// <summary>
    /// MYSELF targets this role, and OTHERS leaves it out by reference comparison; it is also what
    /// conditions receive as the owner.
    /// </summary>
    protected TBattleRoleBase m_OwnerRole;      // 擁有此技能的角色
    /// <summary>
    /// Appears in DebugMsg warnings to name the skill whose target setting failed; it is empty
    /// unless set.
    /// </summary>
    protected string m_ID = string.Empty;

    //-------------------
    // 顯示技能技能
    //-------------------
    List<TSymbolElement> m_List = new List<TSymbolElement>();

    //-------------------
    // Constructor & Destructor
    //-------------------
    public TSkillBase()
    {
    }

    //-------------------
    // Public Property
    //-------------------
    public SKILL_TYPE SkillType { get { return e_SkillType; } }

    //------------------
    // Destructor
    //------------------
    ~TSkillBase()
    {
        // The finalizer drops the stored references and empties the scratch list when the object
        // is collected.
        m_InitialCondition = null;
        m_TargetCondition = null;
        m_OwnerRole = null;

        m_List.Clear();
        m_List = null;
    }

    //--------------------
    // Private Function
    //--------------------
    protected void DebugMsg()
    {
        // Reached from the default branch of every target check, that is, when the parameter code
        // matches no handled case.
        if (SKILL_TYPE.ACTIVE == e_SkillType)
        {
            TDebug.Warning("主動技能：" + m_ID + "目標條件設錯");
        }

        else if (SKILL_TYPE.PASSIVE == e_SkillType)
        {
            TDebug.Warning("狀態技能：" + m_ID + "目標條件設錯");
        }
    }

    /// <summary>
    /// iValue selects the team-side target rule, and iValue2 is its extra argument, used only by
    /// MEMBER_TYPE.
    /// </summary>
    protected void RoleTargetCheck(int iValue, int iValue2)
    {
        TGlobalEnum.TARGET_ROLE_PARAMETER eParameter = (TGlobalEnum.TARGET_ROLE_PARAMETER)iValue;
        // Enum.GetValues returns the members sorted by underlying value, so the ALL and OTHERS
        // loops call DoIt in enum order.
        System.Array MemberArray = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));

        //--------------------------
        // 依據技能設定的目標進行查核
        //--------------------------
        switch (eParameter)
        {

            //--------------------------
            // 由條件查核出目標
            //--------------------------
            case TGlobalEnum.TARGET_ROLE_PARAMETER.CONDITION:
                if (null == m_TargetCondition)
                {
                    TDebug.Log("Role Target Condition is null");
                    break;
                }

                // The condition receives the owner and this skill, so target selection is left
                // entirely to it.
                m_TargetCondition.TargetCheck(m_OwnerRole, this);
                break;

            //-------------------------------
            // 查核所有我方隊員
            //-------------------------------
            case TGlobalEnum.TARGET_ROLE_PARAMETER.ALL:
                foreach (TGlobalEnum.MEMBER_TYPE eType in MemberArray)
                {
                    if (TGlobalEnum.MEMBER_TYPE.MAX == eType)
                        continue;

                    DoIt(TBattle.Instance.GetMember(eType));
                }
                break;

            //--------------------------------
            // 查核自己（一般技能設定爲優先條件設定爲自己）
            //--------------------------------
            case TGlobalEnum.TARGET_ROLE_PARAMETER.MYSELF:
                DoIt(m_OwnerRole);
                break;

            //-------------------------------
            // 查核除虎自己外，所有我方隊員
            //-------------------------------
            case TGlobalEnum.TARGET_ROLE_PARAMETER.OTHERS:
                foreach (TGlobalEnum.MEMBER_TYPE eType in MemberArray)
                {
                    if (TGlobalEnum.MEMBER_TYPE.MAX == eType)
                        continue;

                    TBattleRoleBase tRole = TBattle.Instance.GetMember(eType);
                    // Compared by reference: the owner gets no DoIt, and every other member does.
                    if (tRole == m_OwnerRole)
                        continue;

                    DoIt(tRole);
                }
                break;

            //--------------------------------
            // 查核指定角色（TValuePair：MEMBER_TYPE的Enum值 + 1）
            //--------------------------------
            case TGlobalEnum.TARGET_ROLE_PARAMETER.MEMBER_TYPE:
                // iValue2 is one-based: 1 selects MEMBER_TYPE value 0, and 3 selects value 2.
                int iPosition = iValue2 - 1;
                TGlobalEnum.MEMBER_TYPE eIndex = (TGlobalEnum.MEMBER_TYPE)iPosition;

                DoIt(TBattle.Instance.GetMember(eIndex));
                break;

            //--------------------------------
            // 查核團隊（用在戰術上）
            //--------------------------------
            case TGlobalEnum.TARGET_ROLE_PARAMETER.TEAM:
                // Passes the battle object itself rather than a member, so a single DoIt call
                // covers the whole team.
                DoIt(TBattle.Instance);
                break;

            //-------------------------------
            // 預設，debug訊息
            //-------------------------------
            default:
                DebugMsg();
                break;
        }
    }

    //------------------
    // 查核敵人
    //------------------
    protected void EnemyTargetCheck(int iValue, int iValue2)
    {
        // Enemy-side version of the team check, with iValue2 used only by RANDOM. The enemy count
        // is read once before the switch, and the index-based cases skip null enemies.
        TGlobalEnum.TARGET_ENEMY_PARAMETER eParameter = (TGlobalEnum.TARGET_ENEMY_PARAMETER)iValue;
        int iEnemyCount = TEnemyManager.Instance.GetEnemyCount();

        switch (eParameter)
        {

            //--------------------------
            // 由條件查核出目標
            //--------------------------
            case TGlobalEnum.TARGET_ENEMY_PARAMETER.CONDITION:
                if (null == m_TargetCondition)
                {
                    TDebug.Log("Enemy Target Condition is null");
                    break;
                }

                m_TargetCondition.TargetCheck(m_OwnerRole, this);
                break;

            //----------------------------
            // 查核所有敵人
            //----------------------------
            case TGlobalEnum.TARGET_ENEMY_PARAMETER.ALL:
                for (int iIndex = 0; iIndex < iEnemyCount; iIndex++)
                {
                    TBattleRoleBase tRole = TEnemyManager.Instance.GetEnemy(iIndex);

                    if (null == tRole)
                        continue;

                    DoIt(tRole);
                }
                break;

            //--------------------------------
            // 查核目標（用在戰術師建議上）
            //--------------------------------
            case TGlobalEnum.TARGET_ENEMY_PARAMETER.COUNT:
                // Prepares the tactics consultant for a skill attack and refreshes its monster
                // list before Advice; the suggested target is read from m_MemberUsingSkill only
                // afterwards.
                TTacticsConsultant.Instance.IsSkillAttack = true;
                TTacticsConsultant.Instance.SetMemberUsingSkill();
                TEnemyManager.Instance.RefreshMonsterListToConsultant();
                TTacticsConsultant.Instance.Advice();
                DoIt(TTacticsConsultant.Instance.m_MemberUsingSkill.m_SuggestedTarget);
                break;

            //--------------------------------
            // 查核自己（一般技能設定爲優先條件設定爲自己）
            //--------------------------------
            case TGlobalEnum.TARGET_ENEMY_PARAMETER.MYSELF:
                DoIt(m_OwnerRole);
                break;

            //--------------------------
            // 查核除虎自己外，所有所有怪物
            //--------------------------
            case TGlobalEnum.TARGET_ENEMY_PARAMETER.OTHERS:
                for (int iIndex = 0; iIndex < iEnemyCount; iIndex++)
                {
                    TBattleRoleBase tRole = TEnemyManager.Instance.GetEnemy(iIndex);

                    if (null == tRole)
                        continue;

                    if (tRole == m_OwnerRole)
                        continue;

                    DoIt(tRole);
                }
                break;

            //-------------------------------
            // 隨機選擇怪物（TValuePair：隨機選擇的怪物數量）
            //-------------------------------
            case TGlobalEnum.TARGET_ENEMY_PARAMETER.RANDOM:
                // Draws iValue2 independent indices from 0 to count - 1, and repeats are allowed,
                // so one enemy can receive DoIt more than once; an iValue2 of 0 or less does
                // nothing. Example: with 3 enemies and iValue2 2, the indices could be 1 and 1.
                for (int iCount = 0; iCount < iValue2; iCount++)
                {
                    int iRandom = Random.Range(0, iEnemyCount);
                    TDebug.Log("random attack monster " + iRandom);
                    TBattleRoleBase tRole = TEnemyManager.Instance.GetEnemy(iRandom);

                    if (null == tRole)
                        continue;

                    DoIt(tRole);
                }
                break;

            //-------------------------------
            // 預設，debug訊息
            //-------------------------------
            default:
                DebugMsg();
                break;
        }
    }

    //------------------
    // 查核對象是泡泡
    //------------------
    protected void SymbolTargetCheck(int iValue, int iValue2)
    {
        // Every case here except CONDITION and the default ends with ReadyAttack after its DoIt
        // calls, and each case that scans the grid leaves out cells whose number type is MAX.
        TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER eParameter = (TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER)iValue;
        System.Array MemberArray = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));

        switch (eParameter)
        {
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.CONDITION:
                if (null == m_TargetCondition)
                {
                    TDebug.Log("Symbol Target Condition is null");
                    break;
                }

                m_TargetCondition.TargetCheck(m_OwnerRole, this);
                break;

            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.ALL:
                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    if (TGlobalEnum.NUMBER_TYPE.MAX == tData.m_NumberType)
                        continue;

                    DoIt(tData);
                }

                T2048.Instance.ReadyAttack();
                break;

            // 設定隨機要改幾格（TValuePair：隨機選擇的數量）
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.RANDOM:
                // Clearing first matters because m_List is shared by every case in this helper and
                // the board helper.
                m_List.Clear();

                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    // Cells with a MAX, stone, wood box, spike or totem number, or with any of the
                    // seven listed statuses, are not eligible, so random picks only ever fall on
                    // the remaining cells.
                    if (TGlobalEnum.NUMBER_TYPE.MAX == tData.m_NumberType ||
                        TGlobalEnum.NUMBER_TYPE.STONE == tData.m_NumberType ||
                        TGlobalEnum.NUMBER_TYPE.WOOD_BOX == tData.m_NumberType ||
                        TGlobalEnum.NUMBER_TYPE.SPIKE == tData.m_NumberType ||
                        TGlobalEnum.NUMBER_TYPE.TOTEM == tData.m_NumberType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT == tData.m_SymbolStatusType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE == tData.m_SymbolStatusType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.VINE == tData.m_SymbolStatusType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE == tData.m_SymbolStatusType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION == tData.m_SymbolStatusType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB == tData.m_SymbolStatusType ||
                        TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST == tData.m_SymbolStatusType)
                        continue;

                    m_List.Add(tData);
                }

                // Picks without repeats by removing each chosen cell, and stops early when the
                // pool runs out. Example: with 5 eligible cells, iValue2 3 gives 3 distinct cells,
                // and iValue2 8 gives all 5.
                for (int iCount = 0; iCount < iValue2; iCount++)
                {
                    if (0 == m_List.Count)
                        break;

                    int iRandom = Random.Range(0, m_List.Count);
                    DoIt(m_List[iRandom]);
                    m_List.RemoveAt(iRandom);
                }
                m_List.Clear();
                T2048.Instance.ReadyAttack();
                break;

            // 設定炸的位置 （TValuePair：炸的位置）
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.POSITION:
                m_List.Clear();

                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    if (TGlobalEnum.NUMBER_TYPE.MAX == tData.m_NumberType)
                        continue;

                    m_List.Add(tData);
                }

                for (int iIndex = 0; iIndex < m_List.Count; iIndex++)
                {
                    // Each iValue2 from 1 to 4 selects a fixed set of four cell indices, matched
                    // against m_Index rather than the list position; other values select nothing.
                    // Example: iValue2 2 hits cells with index 2, 3, 6 or 7.
                    if (1 == iValue2)
                    {
                        if (0 == m_List[iIndex].m_Index ||
                            1 == m_List[iIndex].m_Index ||
                            4 == m_List[iIndex].m_Index ||
                            5 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                    else if (2 == iValue2)
                    {
                        if (2 == m_List[iIndex].m_Index ||
                            3 == m_List[iIndex].m_Index ||
                            6 == m_List[iIndex].m_Index ||
                            7 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                    else if (3 == iValue2)
                    {
                        if (8 == m_List[iIndex].m_Index ||
                            9 == m_List[iIndex].m_Index ||
                            12 == m_List[iIndex].m_Index ||
                            13 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                    else if (4 == iValue2)
                    {
                        if (10 == m_List[iIndex].m_Index ||
                            11 == m_List[iIndex].m_Index ||
                            14 == m_List[iIndex].m_Index ||
                            15 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                }

                m_List.Clear();
                T2048.Instance.ReadyAttack();
                break;

            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.MEMBER_SYMBOL_CHECK:
                m_List.Clear();
                // Holds one symbol type for each member that has role data, in member enum order,
                // and this order decides whose symbols are collected first.
                List<TGlobalEnum.SYMBOL_TYPE> IndexList = new List<TGlobalEnum.SYMBOL_TYPE>();

                int iCollectCount = 0;
                foreach (TGlobalEnum.MEMBER_TYPE eType in MemberArray)
                {
                    if (TGlobalEnum.MEMBER_TYPE.MAX == eType)
                        continue;

                    TBattleRoleData tRoleData = TBattle.Instance.GetMemberSymbolType(eType);
                    if (null != tRoleData)
                    {
                        IndexList.Add(tRoleData.e_Symbol);
                    }
                }

                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    if (TGlobalEnum.NUMBER_TYPE.MAX == tData.m_NumberType)
                        continue;

                    m_List.Add(tData);
                }

                // Collects up to iValue2 cells whose number type matches a member symbol and whose
                // status is NONE. The limit is checked both inside and outside the loops, so the
                // count is never exceeded. Example: with iValue2 2 and two matching cells for the
                // first member, the loops stop before the second member's symbols; iValue2 0
                // collects nothing.
                for (int iIndex = 0; iIndex < IndexList.Count; iIndex++)
                {
                    if (iCollectCount == iValue2)
                        break;

                    for (int iCount = 0; iCount < m_List.Count; iCount++)
                    {
                        // Two different enums are matched by their ToString names, so a cell
                        // counts only when its NUMBER_TYPE member has exactly the same name as the
                        // SYMBOL_TYPE member.
                        if (m_List[iCount].m_NumberType.ToString() == IndexList[iIndex].ToString())
                        {
                            if (TGlobalEnum.SYMBOL_STATUS_TYPE.NONE == m_List[iCount].m_SymbolStatusType)
                            {
                                DoIt(m_List[iCount]);
                                ++iCollectCount;
                            }

                            if (iCollectCount == iValue2)
                                break;
                        }
                    }
                }

                IndexList.Clear();
                IndexList = null;
                T2048.Instance.ReadyAttack();
                break;

            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.DESIGNATE:
                // DESIGNATE targets the owner role rather than a cell, yet it still readies the
                // attack.
                DoIt(m_OwnerRole);
                T2048.Instance.ReadyAttack();
                break;

            //-------------------------------
            // 預設，debug訊息
            //-------------------------------
            default:
                DebugMsg();
                break;
        }
    }

    //------------------
    // 查核對象是棋盤
    //------------------
    protected void BoardTargetCheck(int iValue, int iValue2)
    {
        // Board variant: RANDOM and POSITION draw only from cells whose number type is MAX, the
        // opposite of the symbol helper, and both end with ReadyAttack.
        TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER eParameter = (TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER)iValue;

        switch (eParameter)
        {
            //--------------------------
            // 由條件查核出目標
            //--------------------------
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.CONDITION:
                if (null == m_TargetCondition)
                {
                    TDebug.Log("Board Target Condition is null");
                    break;
                }

                m_TargetCondition.TargetCheck(m_OwnerRole, this);
                break;

            // 設定成可炸全部 （TValuePair：不需參數）
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.ALL:
                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    if (TGlobalEnum.NUMBER_TYPE.MAX == tData.m_NumberType)
                        continue;

                    DoIt(tData);
                    break;
                }
                break;

            // 設定隨機要炸幾個（TValuePair：隨機選擇的數量）
            // 棋盤上的角色可能會被炸到
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.RANDOM:
                m_List.Clear();

                // 先搜尋是否有空格
                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    if (TGlobalEnum.NUMBER_TYPE.MAX != tData.m_NumberType)
                        continue;

                    m_List.Add(tData);
                }

                // Same removal-based draw as the symbol version, but over the MAX cells only; with
                // no such cells there are no DoIt calls, but ReadyAttack still runs.
                for (int iCount = 0; iCount < iValue2; iCount++)
                {
                    if (0 == m_List.Count)
                        break;

                    int iRandom = Random.Range(0, m_List.Count);
                    DoIt(m_List[iRandom]);
                    m_List.RemoveAt(iRandom);
                }
                m_List.Clear();
                T2048.Instance.ReadyAttack();
                break;

            // 設定炸的位置 （TValuePair：炸的位置）
            // 棋盤上的角色可能會被炸到
            case TGlobalEnum.TARGET_SYMBOL_BOARD_PARAMETER.POSITION:
                m_List.Clear();

                // 先搜尋是否有空格
                for (int iIndex = 0; iIndex < T2048.Instance.TotalGridCount; iIndex++)
                {
                    TSymbolElement tData = T2048.Instance.GetSymbol(iIndex);

                    if (TGlobalEnum.NUMBER_TYPE.MAX != tData.m_NumberType)
                        continue;

                    m_List.Add(tData);
                }

                // Uses the same index sets as the symbol POSITION case, applied only to the MAX
                // pool, so a listed index holding any other number type is skipped.
                for (int iIndex = 0; iIndex < m_List.Count; iIndex++)
                {
                    if (1 == iValue2)
                    {
                        if (0 == m_List[iIndex].m_Index ||
                            1 == m_List[iIndex].m_Index ||
                            4 == m_List[iIndex].m_Index ||
                            5 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                    else if (2 == iValue2)
                    {
                        if (2 == m_List[iIndex].m_Index ||
                            3 == m_List[iIndex].m_Index ||
                            6 == m_List[iIndex].m_Index ||
                            7 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                    else if (3 == iValue2)
                    {
                        if (8 == m_List[iIndex].m_Index ||
                            9 == m_List[iIndex].m_Index ||
                            12 == m_List[iIndex].m_Index ||
                            13 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                    else if (4 == iValue2)
                    {
                        if (10 == m_List[iIndex].m_Index ||
                            11 == m_List[iIndex].m_Index ||
                            14 == m_List[iIndex].m_Index ||
                            15 == m_List[iIndex].m_Index)
                        {
                            DoIt(m_List[iIndex]);
                        }
                    }
                }

                m_List.Clear();
                T2048.Instance.ReadyAttack();
                break;

            //-------------------------------
            // 預設，debug訊息
            //-------------------------------
            default:
                DebugMsg();
                break;
        }
    }

    //----------------------
    // Public Function
    //----------------------
    public virtual void DoIt(TBattleRoleBase iTarget)
    {
    }

    /// <summary>
    /// Like DoIt, Run does nothing here, and IsTargetCondition and CheckComplete both return false
    /// unless a subclass overrides them.
    /// </summary>
    public virtual void Run()
    {
    }

    protected virtual bool IsTargetCondition() { return false; }
    public virtual bool CheckComplete() { return false; }
}
