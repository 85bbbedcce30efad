/*
 * Evaluates wave and round timing conditions, with Parameter1 choosing wave or round and
 * Parameter2 the subtype. Boss-wave and current-wave checks read TWaveManager directly, while PASS
 * subtypes are countdowns that fire once every Parameter3 calls. Check, used by IsOK and
 * TargetCheck, advances the live counter m_CheckValue; CheckIsOK copies that counter into
 * m_CheckValueCopy and runs CheckCopy, which decrements only the copy, so it reports whether the
 * next Check would fire without using up a step. SetData must run first so both counters start at
 * Parameter3.
 */
using UnityEngine;

public class TConditionTime : TConditionBase 
{
    public enum PARAMETER_ONE : int
    {
        NONE = 0,
        WAVE = 1,
        ROUND = 2,
        MAX,
    }

    public enum ROUND_PARAMETER_TWO : int
    {
        NONE = 0,
        PASS = 1,
        MAX,
    }

    public enum WAVE_PARAMETER_TWO : int
    {
        NONE =0,
        SPECIAL = 1,
        PASS = 2,
        CURRENT = 3,
        MAX
    }

    public enum WAVE_PARAMETER_THREE : int
    {
        NONE = 0,
        ANY_BOSS = 1,
        BIG_BOSS = 2,
        MAX
    }

    /// <summary>
    /// Live countdown for PASS subtypes, decremented by each Check call and reset to Parameter3
    /// whenever it fires.
    /// </summary>
    protected int m_CheckValue;
    /// <summary>
    /// Scratch counter for CheckIsOK; it is overwritten from m_CheckValue on every such call, so
    /// its own decrements never persist.
    /// </summary>
    protected int m_CheckValueCopy;

    public TConditionTime()
        : base()
    {

    }

    /// <summary>
    /// Only PASS subtypes get counters; for other subtypes both counters keep their current values,
    /// which is 0 on a new instance. Example: Parameter3 = 3 starts both at 3.
    /// </summary>
    public override void SetData(TConditionDataCenter.TConditionData iData)
    {
        base.SetData(iData);

        if (this.m_Condition.Parameter1 == (int)PARAMETER_ONE.ROUND)
        {
            if (this.m_Condition.Parameter2 == (int)ROUND_PARAMETER_TWO.PASS)
            {
                this.m_CheckValue = this.m_Condition.Parameter3;
                this.m_CheckValueCopy = this.m_Condition.Parameter3;
            }
        }
        else if (this.m_Condition.Parameter1 == (int)PARAMETER_ONE.WAVE)
        {
            if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.PASS)
            {
                this.m_CheckValue = this.m_Condition.Parameter3;
                this.m_CheckValueCopy = this.m_Condition.Parameter3;
            }
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數1設定錯誤");
        }
    }

    public override bool IsOK(TBattleRoleBase iRole)
    {
        this.m_ExcuteCount = 1;

        return this.Check();
    }

    public override bool CheckIsOK(TBattleRoleBase iRole)
    {
        // Copying first makes the preview follow the live state, so for PASS subtypes CheckCopy
        // returns true exactly when m_CheckValue is 1 or less.
        this.m_CheckValueCopy = this.m_CheckValue;

        return this.CheckCopy();
    }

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

        // The skill is applied to the role itself, and a PASS countdown advances as a side effect
        // of the check.
        if (this.Check())
        {
            iSkill.DoIt(iRole);
        }
    }

    /// <summary>
    /// For PASS with Parameter3 = 3, successive calls leave the counter at 2 and then 1 and return
    /// false, then reach 0, reset to 3 and return true, firing on every third call. With Parameter3
    /// of 0 or less the counter resets to that value and every call returns true.
    /// </summary>
    protected bool Check()
    {
        if (this.m_Condition.Parameter1 == (int)PARAMETER_ONE.WAVE)
        {
            if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.SPECIAL)
            {
                if (this.m_Condition.Parameter3 == (int)WAVE_PARAMETER_THREE.ANY_BOSS)
                {
                    if (TWaveManager.Instance.GetWaveType() == TWaveManager.WAVE_TYPE.BOSS ||
                        TWaveManager.Instance.GetWaveType() == TWaveManager.WAVE_TYPE.SMALLBOSS)
                    {
                        return true;
                    }
                }
                else if (this.m_Condition.Parameter3 == (int)WAVE_PARAMETER_THREE.BIG_BOSS)
                {
                    if (TWaveManager.Instance.GetWaveType() == TWaveManager.WAVE_TYPE.BOSS)
                    {
                        return true;
                    }
                }
                else
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數3設定錯誤");
                }
            }
            else if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.PASS)
            {
                this.m_CheckValue--;
                if(this.m_CheckValue <= 0)
                {
                    this.m_CheckValue = this.m_Condition.Parameter3;
                    return true;
                }
            }
            else if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.CURRENT)
            {
                // CURRENT reuses Parameter3 as the compare type and Parameter4 as the wave number
                // the current wave is compared against.
                return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, TWaveManager.Instance.GetCurrentWave(), this.m_Condition.Parameter4);
            }
            else
            {
                TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數2設定錯誤");
            }
        }
        else if (this.m_Condition.Parameter1 == (int)PARAMETER_ONE.ROUND)
        {
            if (this.m_Condition.Parameter2 == (int)ROUND_PARAMETER_TWO.PASS)
            {
                this.m_CheckValue--;
                if (this.m_CheckValue <= 0)
                {
                    this.m_CheckValue = this.m_Condition.Parameter3;
                    return true;
                }
            }
            else
            {
                TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數2設定錯誤");
            }
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數1設定錯誤");
        }

        return false;
    }

    /// <summary>
    /// Mirrors Check branch for branch but counts down m_CheckValueCopy; any change to Check's
    /// rules must be repeated here or CheckIsOK will disagree with IsOK.
    /// </summary>
    protected bool CheckCopy()
    {
        if (this.m_Condition.Parameter1 == (int)PARAMETER_ONE.WAVE)
        {
            if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.SPECIAL)
            {
                if (this.m_Condition.Parameter3 == (int)WAVE_PARAMETER_THREE.ANY_BOSS)
                {
                    if (TWaveManager.Instance.GetWaveType() == TWaveManager.WAVE_TYPE.BOSS ||
                        TWaveManager.Instance.GetWaveType() == TWaveManager.WAVE_TYPE.SMALLBOSS)
                    {
                        return true;
                    }
                }
                else if (this.m_Condition.Parameter3 == (int)WAVE_PARAMETER_THREE.BIG_BOSS)
                {
                    if (TWaveManager.Instance.GetWaveType() == TWaveManager.WAVE_TYPE.BOSS)
                    {
                        return true;
                    }
                }
                else
                {
                    TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數3設定錯誤");
                }
            }
            else if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.PASS)
            {
                this.m_CheckValueCopy--;
                if (this.m_CheckValueCopy <= 0)
                {
                    this.m_CheckValueCopy = this.m_Condition.Parameter3;
                    return true;
                }
            }
            else if (this.m_Condition.Parameter2 == (int)WAVE_PARAMETER_TWO.CURRENT)
            {
                return TTools.CompareFunction((TGlobalEnum.COMPARE_TYPE)this.m_Condition.Parameter3, TWaveManager.Instance.GetCurrentWave(), this.m_Condition.Parameter4);
            }
            else
            {
                TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數2設定錯誤");
            }
        }
        else if (this.m_Condition.Parameter1 == (int)PARAMETER_ONE.ROUND)
        {
            if (this.m_Condition.Parameter2 == (int)ROUND_PARAMETER_TWO.PASS)
            {
                this.m_CheckValueCopy--;
                if (this.m_CheckValueCopy <= 0)
                {
                    this.m_CheckValueCopy = this.m_Condition.Parameter3;
                    return true;
                }
            }
            else
            {
                TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數2設定錯誤");
            }
        }
        else
        {
            TDebug.Warning("條件判斷 ID : " + this.m_Condition.ConditionID + "參數1設定錯誤");
        }

        return false;
    }

    public override void TransformTarget(TBattleRoleBase iRole, TConditionBase.COMPLEX_TYPE iType)
    {
        TBattle.Instance.m_RoleList.Add(iRole);
    }
}
