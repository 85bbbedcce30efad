/*
 * Keeps tunable balance numbers on one scene component and exposes static formulas for combo
 * bonuses, attribute advantage, critical damage, per-level experience and energy, gacha draw
 * counts and weekday bonuses. Awake registers the first instance as the singleton, copies
 * m_NumberType into TGlobal.MAXSYMBOL and precomputes the level table, so every static method that
 * reads s_Instance needs that Awake to have run. The supreme-symbol pair shares state through
 * TBattleParameter: SupremeSymbolPlus stores a capped multiplier that SupremeSymbolMultiple later
 * applies.
 */
using System;
using UnityEngine;

public class TFormula : MonoBehaviour
{
    public class TPlayerExpTable
    {
        public int                                  m_Level = 0;
        public int                                  m_NeedExp = 0;
        public int                                  m_AccumulationExp = 0;
        public int                                  m_EnergyLimit = 0;
    }

    protected static TFormula                       s_Instance = null;

    public TGlobalEnum.NUMBER_TYPE                  m_NumberType;

    public int[]                                    m_HeartHeal;

    public float                                    m_ComboFactor = 0.1f;
    public float                                    m_TotalComboFactor = 0.05f;
    public float                                    m_MaxSupremeSymbol = 2.0f;
    public float                                    m_SupremeSymbolFactor = 0.2f;

    public int                                      m_AdventurerPoint = 10;
    public int                                      m_FriendPoint = 20;

    public int                                      m_ExpBaseFactor = 15;
    public int                                      m_ExpConstFactor = 3;
    public int                                      m_ExpPowerFactor = 2;

    public int                                      m_EnergyBaseFactor = 30;
    public int                                      m_EnergyFactore = 2;
    public int                                      m_LevelLimit = 400;

    public int                                      m_CriticalBase = 20;
    public int                                      m_CriticalAtkRatio = 3000;

    public int                                      m_CorrosionDamage = 450;
    
    /// <summary>
    /// Index i holds level i + 1; BuildExpTable appends, so this layout holds only when the list
    /// starts empty.
    /// </summary>
    protected System.Collections.Generic.List<TPlayerExpTable>          m_ExpTable = new System.Collections.Generic.List<TPlayerExpTable>();

    public static TFormula Instance
    {
        get { return s_Instance; }
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            TGlobal.MAXSYMBOL = m_NumberType;

            s_Instance.BuildExpTable();
        }
        else
        {
            // Destroy(this) removes only this duplicate component, not its GameObject.
            GameObject.Destroy(this);
        }
    }
    
    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }

        m_ExpTable.Clear();
        m_ExpTable = null;
    }
    
    public void BuildExpTable()
    {
        // Defaults give need 15, 20, 29 for levels 1 to 3, and accumulated 0, 20, 49.
        for (int i = 0; i < m_LevelLimit; ++i)
        {
            TPlayerExpTable temp = new TPlayerExpTable();

            temp.m_Level = i + 1;

            temp.m_NeedExp = TFormula.CalNeedExp(temp.m_Level);

            // Level 1 starts from zero accumulated experience, and each later level adds its own
            // need to the previous total.
            if (i == 0)
            {
                temp.m_AccumulationExp = 0;
            }
            else
            {
                temp.m_AccumulationExp = m_ExpTable[i - 1].m_AccumulationExp + temp.m_NeedExp;
            }

            temp.m_EnergyLimit = TFormula.CalEnergyLimit(temp.m_Level);

            m_ExpTable.Add(temp);
        }
    }
    
    public static int ComboPlus(int iCombo)
    {
        // Combo counts of 1 or less clamp to 0 and give no bonus.
        int realCombo = iCombo - 1;
        realCombo = Mathf.Max(realCombo, 0);
        // Gives the bonus as a whole percentage, e.g. combo 4 with factor 0.1 yields 30.
        int plus = Mathf.FloorToInt(s_Instance.m_ComboFactor * realCombo * 100f);

        return plus;
    }

    public static int TotalComboPlus(int iCombo)
    {
        int realCombo = iCombo - 1;
        realCombo = Mathf.Max(realCombo, 0);
        int plus = Mathf.FloorToInt(s_Instance.m_TotalComboFactor * realCombo * 100f);

        return plus;
    }
    
    public static int Combo(int iPower, int iCombo)
    {
        int realCombo = iCombo - 1;
        realCombo = Mathf.Max(realCombo, 0);
        // Power 10 at combo 6 with factor 0.1 gives multiple 1.5 and result 15; CeilToInt rounds
        // any fraction up.
        float multiple = 1 + s_Instance.m_ComboFactor * realCombo;
        float result = iPower * multiple;

        return Mathf.CeilToInt(result);
    }

    public static int TotalCombo(int iPower, int iCombo)
    {
        int realCombo = iCombo - 1;
        realCombo = Mathf.Max(realCombo, 0);
        float multiple = 1 + s_Instance.m_TotalComboFactor * realCombo;
        float result = iPower * multiple;

        return Mathf.CeilToInt(result);
    }

    public static int SupremeSymbolMultiple(int iPower)
    {
        // Reads the multiplier stored by SupremeSymbolPlus, so call that first whenever
        // s_SupremeLevel changes; e.g. power 50 with multiplier 2 gives 100.
        return Mathf.CeilToInt(iPower * TBattleParameter.SupremeSymbolPlus);
    }
    
    public static void SupremeSymbolPlus()
    {
        float supreme = TBattleParameter.s_SupremeLevel;

        // The supreme level is capped at m_MaxSupremeSymbol, so level 3 with the default cap
        // stores 2.
        TBattleParameter.SupremeSymbolPlus = Mathf.Min(s_Instance.m_MaxSupremeSymbol, supreme);
    }

    public static float LinearInterpolation(float iBaseValue, float iMaxValue, float iLow, float iHigh, float iValue)
    {
        // Both bounds are checked before dividing, so equal low and high never reach the division.
        if (iValue <= iLow)
        {
            return iBaseValue;
        }

        if (iValue >= iHigh)
        {
            return iMaxValue;
        }

        // Base 0, max 10, range 0 to 100 and value 25 gives fraction 0.25 and result 2.5.
        float per = (iValue - iLow)/ (iHigh - iLow);

        return Mathf.Lerp(iBaseValue, iMaxValue, per);
    }

    public static float ExpoInterpolation(float iBaseValue, float iMaxValue, float iLow, float iHigh, float iValue, float iExpo)
    {
        if (iValue <= iLow)
        {
            return iBaseValue;
        }

        if (iValue >= iHigh)
        {
            return iMaxValue;
        }
	    
        float percent = (iValue - iLow) / (iHigh - iLow);
        // Raising the fraction to iExpo bends the curve: value 50 in 0 to 100 with exponent 2
        // gives 0.25, so base 0 and max 100 yield 25.
        percent = Mathf.Pow(percent, iExpo);

        return Mathf.Lerp(iBaseValue, iMaxValue, percent);
    }
    
    public static int AttackPower(TGlobalEnum.ATTRIBUTE_TYPE iAttaker, TGlobalEnum.ATTRIBUTE_TYPE iDamager, int iPower)
    {
        int p = iPower;

        // 相剋
        if (iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.FIRE && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WOOD || 
            iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.WOOD && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WATER ||
            iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.WATER && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.FIRE ||
            iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.DARK ||
            iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.DARK && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)
        {
            // Fire beats wood, wood beats water and water beats fire; light and dark each double
            // against the other.
            p *= 2;
        }

        // 相被剋
        if (iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.FIRE && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WATER ||
            iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.WOOD && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.FIRE ||
            iAttaker == TGlobalEnum.ATTRIBUTE_TYPE.WATER && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WOOD)
        {
            // Integer division truncates, so fire power 5 against water becomes 2. Light and dark
            // never take this halving, and same-attribute pairs stay unchanged.
            p /= 2;
        }

        return p;
    }

    public static int CriticalAttackPower(int iBaseAttackPower)
    {
        // Multiplying before dividing keeps precision until one final truncation, but the product
        // of base and ratio must fit in an int.
        return iBaseAttackPower * s_Instance.m_CriticalAtkRatio / TGlobal.s_ThousandBase;
    }

    public static int GetFriendPoint(TGlobalEnum.FRIEND_TYPE iType)
    {
        if (iType == TGlobalEnum.FRIEND_TYPE.ADVENTURER)
        {
            return s_Instance.m_AdventurerPoint;
        }
        if (iType == TGlobalEnum.FRIEND_TYPE.FRIEND)
        {
            return s_Instance.m_FriendPoint;
        }

        // Any friend type other than the two handled here earns no points.
        return 0;
    }

    public static int CalNeedExp(int iLevel)
    {
        int p = s_Instance.m_ExpPowerFactor * (iLevel * iLevel);
        int l = 2 * s_Instance.m_ExpPowerFactor * iLevel;
        int c = s_Instance.m_ExpConstFactor * iLevel;
        
        // The sum equals P(L-1)² + C(L-1) + B, so level 1 needs exactly the base factor; with
        // defaults level 2 gives 8 - 8 + 6 + 2 - 3 + 15 = 20.
        int result = p - l + c + s_Instance.m_ExpPowerFactor - s_Instance.m_ExpConstFactor + s_Instance.m_ExpBaseFactor;

        return result;
    }

    public static int CalEnergyLimit(int iLevel)
    {
        // Integer division raises the limit by one every m_EnergyFactore levels: defaults give 30
        // at levels 1 and 2, 31 at level 3, and 229 at level 400.
        int result = (iLevel - 1)/s_Instance.m_EnergyFactore + s_Instance.m_EnergyBaseFactor;

        return result;
    }

    public static bool IsFriendGachaOk(int iPoint, out int oGachaCount)
    {
        // Integer division yields the number of whole draws, e.g. 250 points at a cost of 100
        // gives 2; the result is true only when at least one draw fits.
        oGachaCount = iPoint / TFenvelinCloudData.FRIEND_GACHA_POINT;
        if (oGachaCount > 0)
        {
            return true;
        }
        return false;
    }

    public static int FriendGachaPoint()
    {
        return TFenvelinCloudData.FRIEND_GACHA_POINT;
    }

    public static bool IsGemGachaOk(int iPoint, out int oGachaCount)
    {
        oGachaCount = iPoint / TFenvelinCloudData.GEM_GACHA_POINT;
        if (oGachaCount > 0)
        {
            return true;
        }
        return false;
    }

    public static int GemGachaPoint()
    {
        return TFenvelinCloudData.GEM_GACHA_POINT;
    }

    public static bool CompeteWeekPlus(TGlobalEnum.ATTRIBUTE_TYPE iAttribute)
    {
        bool isPlus = false;
        
        // Local time decides the day; DayOfWeek numbers Sunday 0 through Saturday 6, so weekends
        // boost every attribute and each weekday boosts one.
        switch ((int)DateTime.Now.DayOfWeek)
        {
            case 0:
                isPlus = true;
                break;
            case 1:
                if (iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.FIRE)
                {
                    isPlus = true;
                }
                break;
            case 2:
                if (iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WATER)
                {
                    isPlus = true;
                }
                break;
            case 3:
                if (iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WOOD)
                {
                    isPlus = true;
                }
                break;
            case 4:
                if (iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)
                {
                    isPlus = true;
                }
                break;
            case 5:
                if (iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.DARK)
                {
                    isPlus = true;
                }
                break;
            case 6:
                isPlus = true;
                break;
        }

        return isPlus;
    }
}
