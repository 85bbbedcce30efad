/*
 * Evaluates board-symbol conditions for battle skills by reading the T2048 board singleton, with
 * Parameter1 of the condition choosing among target-symbol, symbol-count, calculated-value and
 * merge checks. IsOK and CheckIsOK reset m_ExcuteCount to 1 and route through Check, which returns
 * only a bool, though MergeCheck may raise the execute count to the number of matching merges.
 * TargetCheck routes the same choice to a CheckAndDo method, which tests the board again and calls
 * the skill's DoIt on each selected element. m_SymbolElementList is a shared scratch buffer that
 * the two CheckAndDo methods using it clear before and after use.
 */
using UnityEngine;
using System.Collections.Generic;
public class TConditionSymbol : TConditionBase 
{
    /// <summary>
    /// Scratch list of candidate board cells, filled and drained by TargetSymbolDo and
    /// ExistSymbolCheckAndDo; their callers clear it on entry and exit so no candidates carry over
    /// between calls.
    /// </summary>
    protected List<TSymbolElement> m_SymbolElementList = new List<TSymbolElement>();

    /// <summary>
    /// Parameter2 value that selects empty cells instead of a numbered type; empty cells are
    /// counted with GetEmptySymbolCount and recognised cell by cell by a NUMBER_TYPE of MAX.
    /// </summary>
    protected const int EMPTY_SYMBOL = 12;

    /// <summary>
    /// Values of Parameter1; Check and TargetCheck both switch on this to pick the handler.
    /// </summary>
    public enum PARAMETER_ONE : int
    {
        NONE = 0,
        TARGET_SYMBOL = 1,      //目標符號判斷
        EXIST_SYMBOL = 2,       //存在指定符號數量判斷
        CALCULATE_SYMBOL = 3,   //符號運算判斷
        MERGE_SYMBOL = 4,        //符號判定合併
        BOARD_STATUS = 5,       //棋盤狀態判斷

        MAX,
    }

    /// <summary>
    /// Parameter2 for TARGET_SYMBOL: whether the 1-based number type in Parameter3 is a lower or an
    /// upper bound.
    /// </summary>
    public enum PARAMETER_ONE_TWO : int
    {
        NONE = 0,
        ABOVE = 1,
        BELOW = 2,

        MAX,
    }

    /// <summary>
    /// Parameter2 for CALCULATE_SYMBOL: which board or battle quantity is compared with Parameter4
    /// under the compare type held in Parameter3.
    /// </summary>
    public enum PARAMETER_THREE_TWO : int
    {
        NONE = 0,
        TOTAL = 1,              //符號數值總和
        SYMBOL_COUNT = 2,       //符號數量
        SYMBOL_COMBO = 3,       //符號combo數
        ATTACK_ROLE_COUNT = 4,  //攻擊角色量
        ROLE_COMBO = 5,         //角色 combo 數
        
        MAX,
    }

    /// <summary>
    /// Parameter2 for MERGE_SYMBOL; any value other than ANY becomes a number type by subtracting
    /// 1, so MERGE_TO_4 (3) matches merges whose m_NumberType is 2.
    /// </summary>
    public enum PARAMETER_FOUR_TWO : int
    {
        NONE = 0,
        ANY = 1,
        MERGE_TO_2 = 2,
        MERGE_TO_4 = 3,
        MERGE_TO_8 = 4,
        MERGE_TO_16 = 5,
        MERGE_TO_32 = 6,
        MERGE_TO_64 = 7,
        MERGE_TO_128 = 8,
        MERGE_TO_256 = 9,
        MERGE_TO_512 = 10,
        MERGE_TO_1024 = 11,
        MERGE_TO_2048 = 12,

        MAX,
    }

    public enum PARAMETER_FIVE_TWO : int
    {
        NONE = 0,
        BOARD_FULL = 1, //棋盤全滿

        HEAT = 2,       //燃燒
        FORZEN = 3,     //凍結
        SEAL = 4,       //封印
        STONE = 5,      //石化
        ROCK = 6,       //岩石
        PARALYSIS = 7,  //麻痺
        MIST = 8,       //迷霧
        BLACK_HOLE = 9, //黑洞

        MAX,
    }

    public TConditionSymbol()
        : base()
    {

    }

    ~TConditionSymbol()
    {
        this.m_SymbolElementList.Clear();
        this.m_SymbolElementList = null;
    }

    /// <summary>
    /// Resetting m_ExcuteCount to 1 first means only MergeCheck can leave a larger count for the
    /// caller.
    /// </summary>
    public override bool IsOK(TBattleRoleBase iRole)
    {
        this.m_ExcuteCount = 1;

        return this.Check(iRole);
    }

    public override bool CheckIsOK(TBattleRoleBase iRole)
    {
        this.m_ExcuteCount = 1;

        return this.Check(iRole); 
    }

    /// <summary>
    /// Unlike Check, each handler here both tests and acts, picking board elements itself and
    /// passing them to iSkill.DoIt; a null role or skill does nothing.
    /// </summary>
    public override void TargetCheck(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        if (iRole == null)
        {
            return;
        }

        if (iSkill == null)
        {
            return;
        }

        PARAMETER_ONE lType = (PARAMETER_ONE)this.m_Condition.Parameter1;
        switch (lType)
        {
            case PARAMETER_ONE.TARGET_SYMBOL:       //目標符號判斷
                {
                    this.TargetSymbolCheckAndDo(iRole, iSkill);
                }
                break;
            case PARAMETER_ONE.EXIST_SYMBOL:         //存在指定符號數量判斷
                {
                    this.ExistSymbolCheckAndDo(iRole, iSkill);
                }
                break;
            case PARAMETER_ONE.CALCULATE_SYMBOL:     //符號運算判斷
                {
                    this.CalculateSymbolCheckAndDo(iRole, iSkill);
                }
                break;
            case PARAMETER_ONE.MERGE_SYMBOL:        //符號判定合併
                {
                    this.MergeCheckAndDo(iRole, iSkill);
                }
                break;
            case PARAMETER_ONE.BOARD_STATUS:        //棋盤狀態判斷
                {
                    
                }
                break;
            default:
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數1設定錯誤");
                }
                break;
        }
    }

    /// <summary>
    /// Returns false for BOARD_STATUS and for unknown Parameter1 values, the latter also logging a
    /// warning with the condition ID.
    /// </summary>
    protected bool Check(TBattleRoleBase iRole)
    {
        PARAMETER_ONE lType = (PARAMETER_ONE)this.m_Condition.Parameter1;
        switch (lType)
        {
            case PARAMETER_ONE.TARGET_SYMBOL:       //目標符號判斷
                {
                    return this.TargetSymbolCheck();
                }
            case PARAMETER_ONE.EXIST_SYMBOL:         //存在指定符號數量判斷
                {
                    return this.ExistSymbolCheck();
                }
            case PARAMETER_ONE.CALCULATE_SYMBOL:     //符號運算判斷
                {
                    return this.CalculateSymbolCheck(iRole);
                }
            case PARAMETER_ONE.MERGE_SYMBOL:        //符號判定合併
                {
                    return this.MergeCheck();
                }
            case PARAMETER_ONE.BOARD_STATUS:        //棋盤狀態判斷
                {
                }
                break;
            default:
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數1設定錯誤");
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Sums the counts of number types from Parameter3 (1-based) upward or downward and passes if
    /// any such symbol exists. ABOVE with Parameter3 = 3 loops i = 3..13 and queries NUMBER_TYPE
    /// 2..12; BELOW with Parameter3 = 3 loops i = 3, 2, 1 and queries NUMBER_TYPE 2, 1, 0.
    /// </summary>
    protected bool TargetSymbolCheck()
    {
        int lNumber = 0;
        PARAMETER_ONE_TWO lType = (PARAMETER_ONE_TWO)this.m_Condition.Parameter2;
        switch (lType)
        {
            case PARAMETER_ONE_TWO.ABOVE:
                {
                    for (int i = this.m_Condition.Parameter3; i < 14; i++)
                    {
                        // The cast binds to i before the subtraction, shifting the 1-based loop
                        // value to the 0-based enum.
                        TGlobalEnum.NUMBER_TYPE lNumberType = (TGlobalEnum.NUMBER_TYPE)i - 1;
                        lNumber += T2048.Instance.GetSymbolCount(lNumberType);
                    }

                    if (lNumber > 0)
                    {
                        return true;
                    }
                }
                break;
            case PARAMETER_ONE_TWO.BELOW:
                {
                    for (int i = this.m_Condition.Parameter3; i > 0; i--)
                    {
                        TGlobalEnum.NUMBER_TYPE lNumberType = (TGlobalEnum.NUMBER_TYPE)i - 1;
                        lNumber += T2048.Instance.GetSymbolCount(lNumberType);
                    }

                    if (lNumber > 0)
                    {
                        return true;
                    }
                }
                break;
            default:
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數2設定錯誤");
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Counts one number type (Parameter2, 1-based) or the empty cells (Parameter2 == EMPTY_SYMBOL)
    /// and compares that count with Parameter4 under compare type Parameter3. Example: Parameter2 =
    /// 5 and Parameter4 = 2 count NUMBER_TYPE 4 and compare the result with 2.
    /// </summary>
    protected bool ExistSymbolCheck()
    {
        int lSymbolCount = 0;
        if (this.m_Condition.Parameter2 == EMPTY_SYMBOL)
        {
            lSymbolCount = T2048.Instance.GetEmptySymbolCount();
        }
        else
        {
            TGlobalEnum.NUMBER_TYPE lNumberType1 = (TGlobalEnum.NUMBER_TYPE)this.m_Condition.Parameter2 - 1;
            lSymbolCount = T2048.Instance.GetSymbolCount(lNumberType1);
        }

        return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, lSymbolCount, this.m_Condition.Parameter4);
    }

    /// <summary>
    /// Each case reads one quantity and compares it with Parameter4 under compare type Parameter3;
    /// ROLE_COMBO reads iRole.Combo, so that case needs a non-null role.
    /// </summary>
    protected bool CalculateSymbolCheck(TBattleRoleBase iRole)
    {
        PARAMETER_THREE_TWO lType = (PARAMETER_THREE_TWO)this.m_Condition.Parameter2;
        switch (lType)
        {
            case PARAMETER_THREE_TWO.TOTAL:         //符號數值總和
                {
                    int lTotalValue = T2048.Instance.GetSymbolTotalValue();
                    return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, lTotalValue, this.m_Condition.Parameter4);
                }
            case PARAMETER_THREE_TWO.SYMBOL_COUNT:  //符號數量
                {
                    int lSymbolCount = T2048.Instance.GetSymbolCount();
                    return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, lSymbolCount, this.m_Condition.Parameter4);
                }
            case PARAMETER_THREE_TWO.SYMBOL_COMBO:  //符號combo數
                {
                    // A combo count of zero or less fails before the comparison, so even a
                    // "smaller than" compare type cannot pass when no combo has happened.
                    if(TBattleParameter.s_ComboCount <= 0)
                    {
                        return false;
                    }

                    return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, TBattleParameter.s_ComboCount, this.m_Condition.Parameter4);
                }
            case PARAMETER_THREE_TWO.ATTACK_ROLE_COUNT:  //攻擊角色量
                {
                    return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, TBattleParameter.s_RoleAttackCount, this.m_Condition.Parameter4);
                }
            case PARAMETER_THREE_TWO.ROLE_COMBO:    //角色 combo 數
                {
                    return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, iRole.Combo, this.m_Condition.Parameter4);
                }
            default:
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數3設定錯誤");
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Besides the bool, sets m_ExcuteCount to the number of qualifying merges in SymbolMergeList
    /// so a caller can fire once per merge. Example: merges of types 2, 2 and 5 with Parameter2 = 3
    /// give a count of 2 and true; with ANY the count is 3. With ANY and an empty list the count
    /// keeps its previous value and false is returned.
    /// </summary>
    protected bool MergeCheck()
    {
        PARAMETER_FOUR_TWO lType = (PARAMETER_FOUR_TWO)this.m_Condition.Parameter2;
        if (lType == PARAMETER_FOUR_TWO.ANY)
        {
            if (T2048.Instance.SymbolMergeList.Count > 0)
            {
                this.m_ExcuteCount = T2048.Instance.SymbolMergeList.Count;
                return true;
            }
        }
        else
        {
            this.m_ExcuteCount = 0;
            int lTarget = this.m_Condition.Parameter2 - 1;
            for (int i = 0; i < T2048.Instance.SymbolMergeList.Count; i++)
            {
                if ((int)T2048.Instance.SymbolMergeList[i].m_NumberType == lTarget)
                {
                    this.m_ExcuteCount++;
                }
            }

            if (this.m_ExcuteCount > 0)
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// First collects every non-null, non-empty cell whose number type passes iCompare against
    /// Parameter3 − 1, then applies the skill to up to Parameter4 of them chosen at random without
    /// repeats. With 5 candidates and Parameter4 = 3, three distinct cells get DoIt; with 2
    /// candidates the loop stops after both.
    /// </summary>
    protected void TargetSymbolDo(TGlobalEnum.COMPARE_TYPE iCompare, TSkillBase iSkill)
    {
        for (int i = 0; i < T2048.Instance.TotalGridCount; i++)
        {
            TSymbolElement lElement = T2048.Instance.GetSymbol(i);
            if (lElement == null)
            {
                continue;
            }

            // Cells of type MAX are empty and are never targeted here.
            if (lElement.m_NumberType == TGlobalEnum.NUMBER_TYPE.MAX)
            {
                continue;
            }

            if (TTools.CompareFunction(iCompare, (int)lElement.m_NumberType, this.m_Condition.Parameter3 - 1))
            {
                TDebug.Log(iCompare + "," + lElement.m_NumberType + "," + this.m_Condition.Parameter3);
                this.m_SymbolElementList.Add(lElement);
            }
        }

        for (int i = 0; i < this.m_Condition.Parameter4; i++)
        {
            if (this.m_SymbolElementList.Count < 1)
            {
                break;
            }

            // Unity's int Random.Range excludes its upper bound, so lIndex is always a valid
            // index; removing the picked element keeps it from being chosen twice.
            int lIndex = Random.Range(0, this.m_SymbolElementList.Count);
            iSkill.DoIt(this.m_SymbolElementList[lIndex]);
            this.m_SymbolElementList.RemoveAt(lIndex);
        }
    }

    /// <summary>
    /// ABOVE maps to a greater-or-equal compare and BELOW to smaller-or-equal, both against
    /// Parameter3 − 1 inside TargetSymbolDo.
    /// </summary>
    protected void TargetSymbolCheckAndDo(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        this.m_SymbolElementList.Clear();
        PARAMETER_ONE_TWO lType = (PARAMETER_ONE_TWO)this.m_Condition.Parameter2;
        switch (lType)
        {
            case PARAMETER_ONE_TWO.ABOVE:
                {
                    this.TargetSymbolDo(TGlobalEnum.COMPARE_TYPE.BIG_EQUAL, iSkill);
                }
                break;
            case PARAMETER_ONE_TWO.BELOW:
                {
                    this.TargetSymbolDo(TGlobalEnum.COMPARE_TYPE.SMALL_EQUAL, iSkill);
                }
                break;
            default:
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數2設定錯誤");
                }
                break;
        }

        this.m_SymbolElementList.Clear();
    }

    /// <summary>
    /// Gathers the cells of the chosen type, or the empty cells for EMPTY_SYMBOL, and only if their
    /// count passes the Parameter3 comparison with Parameter4 applies the skill to up to Parameter4
    /// of them at random. Example: 4 matching cells, a passing compare and Parameter4 = 2 give two
    /// distinct random cells a DoIt call.
    /// </summary>
    protected void ExistSymbolCheckAndDo(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        this.m_SymbolElementList.Clear();
        for (int i = 0; i < T2048.Instance.TotalGridCount; i++)
        {
            TSymbolElement lElement = T2048.Instance.GetSymbol(i);
            if (lElement == null)
            {
                continue;
            }

            if (this.m_Condition.Parameter2 == EMPTY_SYMBOL)
            {
                if (lElement.m_NumberType == TGlobalEnum.NUMBER_TYPE.MAX)
                {
                    this.m_SymbolElementList.Add(lElement);
                }
                // Under EMPTY_SYMBOL, numbered cells are skipped here rather than reaching the
                // type comparison below.
                continue;
            }

            if (TTools.CompareFunction(TGlobalEnum.COMPARE_TYPE.EQUAL, (int)lElement.m_NumberType, this.m_Condition.Parameter2 - 1))
            {
                this.m_SymbolElementList.Add(lElement);
            }
        }

        // Parameter4 serves both as the comparison threshold and as the maximum number of cells
        // the skill is applied to.
        if (TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, this.m_SymbolElementList.Count, this.m_Condition.Parameter4))
        {
            for (int i = 0; i < this.m_Condition.Parameter4; i++)
            {
                if (this.m_SymbolElementList.Count < 1)
                {
                    break;
                }

                int lIndex = Random.Range(0, this.m_SymbolElementList.Count);
                iSkill.DoIt(this.m_SymbolElementList[lIndex]);
                this.m_SymbolElementList.RemoveAt(lIndex);
            }
        }

        this.m_SymbolElementList.Clear();
    }

    /// <summary>
    /// A failing comparison or an unhandled Parameter2 returns before any skill is applied; on
    /// success every non-null cell among grid indices 0 to 15 receives DoIt, whatever its symbol.
    /// </summary>
    protected void CalculateSymbolCheckAndDo(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        PARAMETER_THREE_TWO lType = (PARAMETER_THREE_TWO)this.m_Condition.Parameter2;
        switch (lType)
        {
            case PARAMETER_THREE_TWO.TOTAL:         //符號數值總和
                {
                    int lTotalValue = T2048.Instance.GetSymbolTotalValue();
                    if (!TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, lTotalValue, this.m_Condition.Parameter4))
                    {
                        return;
                    }
                }
                break;
            case PARAMETER_THREE_TWO.SYMBOL_COUNT:  //符號數量
                {
                    int lSymbolCount = T2048.Instance.GetSymbolCount();
                    if(!TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, lSymbolCount, this.m_Condition.Parameter4))
                    {
                        return;
                    }
                }
                break;
            case PARAMETER_THREE_TWO.SYMBOL_COMBO:
                {
                    if (!TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, TBattleParameter.s_ComboCount, this.m_Condition.Parameter4))
                    {
                        return;
                    }
                }
                break;
            case PARAMETER_THREE_TWO.ATTACK_ROLE_COUNT:
                {
                    if (!TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, TBattleParameter.s_RoleAttackCount, this.m_Condition.Parameter4))
                    {
                        return;
                    }
                }
                break;
            default:
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數3設定錯誤");
                    return;
                }
        }

        for (int i = 0; i < 16; i++)
        {
            TSymbolElement lElement = T2048.Instance.GetSymbol(i);
            if (lElement == null)
            {
                continue;
            }

            iSkill.DoIt(lElement);
        }
    }

    /// <summary>
    /// Applies the skill to the merge entries themselves rather than to board cells: ANY hits every
    /// entry, otherwise only entries whose m_NumberType equals Parameter2 − 1, the same entries
    /// MergeCheck counts.
    /// </summary>
    protected void MergeCheckAndDo(TBattleRoleBase iRole, TSkillBase iSkill)
    {
        PARAMETER_FOUR_TWO lType = (PARAMETER_FOUR_TWO)this.m_Condition.Parameter2;
        if (lType == PARAMETER_FOUR_TWO.ANY)
        {
            for (int i = 0; i < T2048.Instance.SymbolMergeList.Count; i++)
            {
                iSkill.DoIt(T2048.Instance.SymbolMergeList[i]);
            }
        }
        else
        {
            int lTarget = this.m_Condition.Parameter2 - 1;
            for (int i = 0; i < T2048.Instance.SymbolMergeList.Count; i++)
            {
                if ((int)T2048.Instance.SymbolMergeList[i].m_NumberType == lTarget)
                {
                    iSkill.DoIt(T2048.Instance.SymbolMergeList[i]);
                }
            }
        }
    }
    public override void TransformTarget(TBattleRoleBase iRole, TConditionBase.COMPLEX_TYPE iType)
    {
        TBattle.Instance.m_RoleList.Add(iRole);
    }
}
