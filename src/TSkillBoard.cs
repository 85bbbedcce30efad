/*
 * Active skill that changes the T2048 board instead of anyone's HP. DoIt branches on
 * SkillParameter1. It can generate a number, sort or shuffle the board, spawn traps or obstacle
 * symbols (bush, mist, black hole, stone, wood box, spike), start the tutorial overload, or spawn
 * treasure boxes. The count usually comes from SkillParameter2. Bush traps, stones, spikes and
 * treasure boxes are bound to the target role with BindTrap or BindSymbol, while mist, black holes
 * and wood boxes are only generated. Spike positions come from SkillParameter3 to SkillParameter6,
 * and any -1 entry is filled from a pool of corner indices.
 */
using UnityEngine;

public class TSkillBoard : TSkillActive
{
    
    /// <summary>
    /// These values are compared against SkillParameter1 in DoIt. The UNUSUAL_DISSOLVE branch there
    /// is empty and does nothing.
    /// </summary>
    public enum PARAMETER_ONE
    { 
        NONE=0,
        DIRECT_GENERATOR,
        SORT,
        WASH,
        BUSH,
        MIST,
        BLACK_HOLE,
        STONE,
        WOOD_BOX,
        SPIKE,// 尖刺
        UNUSUAL_DISSOLVE,// 將異常帶入轉珠
        TUTORIAL_OVERLOAD,
        TREASURE_BOX,// 寶箱
        MAX
    };
    /// <summary>
    /// 只用在直接產生球上
    /// </summary>
    public enum BOARD_INDEX
    {
        /// <summary>
        /// On a board four cells wide, laid out row by row, these indices are the four corners. The
        /// SPIKE branch uses them as its pool of random positions.
        /// </summary>
        UPPER_LEFT = 0,
        UPPER_RIGHT=3,
        LOWER_LEFT=12,
        LOWER_RIGHT=15,
    }
    ~TSkillBoard()
    {
    }
    /// <summary>
    /// 直接按照 index 產生 number
    /// </summary>
    /// <param name="iTargetRole">目標對象</param>
    protected void DirectGenerator(TBattleRoleBase iTargetRole)
    {
        // SkillParameter2 counts from 1, so 1 maps to NUMBER_TYPE value 0 and 3 maps to value 2.
        T2048.Instance.GenerateElement(
            (TGlobalEnum.NUMBER_TYPE)(m_SkillData.SkillParameter2 - 1),
            -1,
            TGlobalEnum.SYMBOL_CATEGORY.NUMBER,false);
    }
  
    /// <summary>
    /// 檢查要執行的技能 
    /// </summary>
    /// <param name="iTarget">對象目標</param>
    public override void DoIt(TBattleRoleBase iTarget)
    {
        // This log runs before the null check, so a null target is also logged here.
        TDebug.Log("Do SkillBorad Target : " + iTarget);
        if (iTarget == null)
        {
            TDebug.Log("Skill Board Target is null");
            return;
        }

        if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.DIRECT_GENERATOR)
        {
            DirectGenerator(iTarget);
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.SORT)
        {
            T2048.Instance.SortStart();
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.WASH)
        {
            T2048.Instance.ShuffleStart();
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.BUSH)
        {
            int num = m_SkillData.SkillParameter2;
            // SkillParameter2 is the count. Zero or a negative value generates nothing, but the
            // sound still plays.
            for (int i = 0; i < num; i++)
            {
                TTrapElement trap = T2048.Instance.GenerateTrap(TGlobalEnum.TRAP_TYPE.BUSH, -1, false, iTarget);
                // Each bush trap is bound to the target as soon as it is generated.
                iTarget.BindTrap(trap);
                
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.MIST)
        {
            int num = m_SkillData.SkillParameter2;
            for (int i = 0; i < num; i++)
            {
                T2048.Instance.GenerateTrap(TGlobalEnum.TRAP_TYPE.MIST, -1,false, iTarget);
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.BLACK_HOLE)
        {
            int num = m_SkillData.SkillParameter2;
            for (int i = 0; i < num; i++)
            {
                T2048.Instance.GenerateTrap(TGlobalEnum.TRAP_TYPE.BLACK_HOLE, -1, false, iTarget);
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.STONE)
        {
            int num = m_SkillData.SkillParameter2;
            for (int i = 0; i < num; i++)
            {
                TSymbolElement stoneSymbol = T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.STONE,
                   -1,
                   TGlobalEnum.SYMBOL_CATEGORY.NUMBER,false, iTarget);

                // Stones are bound one at a time, like bush traps. Wood boxes below are generated
                // but not bound.
                iTarget.BindSymbol(stoneSymbol);
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.WOOD_BOX)
        {
            int num = m_SkillData.SkillParameter2;
            for (int i = 0; i < num; i++)
            {
                T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.WOOD_BOX,
                    -1,
                    TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, iTarget);
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.SPIKE)
        {
            // The list holds num entries only when num is 1 to 4, taken in order from
            // SkillParameter3 to SkillParameter6.
            int num = m_SkillData.SkillParameter2;
            System.Collections.Generic.List<int> index = new System.Collections.Generic.List<int>();
            if (num == 1)
            {
                index.Add(m_SkillData.SkillParameter3);
            }
            else if (num == 2)
            {
                index.Add(m_SkillData.SkillParameter3);
                index.Add(m_SkillData.SkillParameter4);
            }
            else if (num == 3)
            {
                index.Add(m_SkillData.SkillParameter3);
                index.Add(m_SkillData.SkillParameter4);
                index.Add(m_SkillData.SkillParameter5);
            }
            else if (num == 4)
            {
                index.Add(m_SkillData.SkillParameter3);
                index.Add(m_SkillData.SkillParameter4);
                index.Add(m_SkillData.SkillParameter5);
                index.Add(m_SkillData.SkillParameter6);
            }
            
            System.Collections.Generic.List<int> specialIndexExceptList =
                new System.Collections.Generic.List<int>();
            specialIndexExceptList.Add((int)BOARD_INDEX.UPPER_LEFT);
            specialIndexExceptList.Add((int)BOARD_INDEX.UPPER_RIGHT);
            specialIndexExceptList.Add((int)BOARD_INDEX.LOWER_LEFT);
            specialIndexExceptList.Add((int)BOARD_INDEX.LOWER_RIGHT);

            // remove if contains
            for (int i = 0; i < index.Count; i++)
            {
                if (specialIndexExceptList.IndexOf(index[i]) >= 0)
                {
                    specialIndexExceptList.Remove(index[i]);
                    Debug.Log(index[i] + " exists...remove from random list");
                }
            }
            int random=0;
            for (int i = 0; i < num; i++)
            {
                // 為 -1 的部份再隨機產生
                if (index[i] < 0)
                {
                    // The integer Random.Range excludes the count, and each drawn corner is
                    // removed. No two random spikes land on the same corner, and at most four can
                    // be drawn.
                    int randomPosition = Random.Range(0, specialIndexExceptList.Count);
                    random = specialIndexExceptList[randomPosition];
                    specialIndexExceptList.RemoveAt(randomPosition);
                }
                else
                {
                    random = index[i];
                }
                TSymbolElement spike = T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.SPIKE,
                   random,
                   TGlobalEnum.SYMBOL_CATEGORY.NUMBER, true, iTarget);
                iTarget.BindSymbol(spike);
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
            index.Clear();
            index = null;
            specialIndexExceptList.Clear();
            specialIndexExceptList = null;
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.UNUSUAL_DISSOLVE)
        {
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.TUTORIAL_OVERLOAD)
        {
            T2048.Instance.LeadToOverload();
        }
        else if (m_SkillData.SkillParameter1 == (int)PARAMETER_ONE.TREASURE_BOX)
        {
            int num = m_SkillData.SkillParameter2;
            // 寶箱裡的東西種類
            int itemIndex = m_SkillData.SkillParameter3;
            //如果是道具則為道具 SN
            int itemSN = m_SkillData.SkillParameter4;
            // A negative SkillParameter3 leaves the contents at MAX.
            TGlobalEnum.NUMBER_TYPE itemNumber = TGlobalEnum.NUMBER_TYPE.MAX;
            // A negative SkillParameter3 leaves the box contents as MAX; values past
            // NUMBER_128 are clamped to NUMBER_128.
            if (itemIndex >= 0)
            {
                itemNumber = (TGlobalEnum.NUMBER_TYPE)itemIndex;
                if (itemNumber > TGlobalEnum.NUMBER_TYPE.NUMBER_128)
                {
                    itemNumber = TGlobalEnum.NUMBER_TYPE.NUMBER_128;
                }
            }

            for (int i = 0; i < num; i++)
            {
                // The target is not passed in here, unlike the other symbols, but each box is
                // still bound to it afterwards.
                TSymbolElement treasureBox = T2048.Instance.GenerateElement(
                    itemNumber,
                    -1,
                    TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX, false);
                iTarget.BindSymbol(treasureBox);
                // The item SN is stored as text on each box after binding, in m_SkillGroupID.
                treasureBox.m_SkillGroupID = itemSN.ToString();
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02037.ToString(), 1);
        }
        else
        {
            // An unknown SkillParameter1 only logs this warning and plays no sound.
            TDebug.Warning("狀態技能 ID : " + m_ID + "參數1設定錯誤");
        }
    }
}
