/*
 * Changes the board's number symbols. POSITIVE sets the shared T2048's direct number type from
 * Parameter3, with m_TimeModeCount as its count. NEGATIVE locks or unlocks moving, merging and
 * attacking on one symbol element target.
 */
using UnityEngine;


public class TPassiveSymbol : TPassiveBase
{    
	public TPassiveSymbol()
	{
	}
	
	~TPassiveSymbol()
	{
	}
    
    public override void DoIt(TBattleRoleBase iTarget)
    {
		if (iTarget == null)
		{
            TDebug.Log("Passive Symbol Skill Target is null");
		    return;
		}

		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.POSITIVE)
		{
			// Number types whose enum values lie from SHIELD to POWER inclusive are refused and
			// leave T2048 unchanged.
			if(m_StateData.StateParameter3 >= (int)TGlobalEnum.NUMBER_TYPE.SHIELD && m_StateData.StateParameter3 <= (int)TGlobalEnum.NUMBER_TYPE.POWER)
				return;
			
			if(m_StateData.StateParameter3 == (int)TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
			{
				T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.UNIVERSAL;
				T2048.Instance.DirectNumberTimes = m_TimeModeCount;
			}
			else
			{
				T2048.Instance.e_DirectNumberType = (TGlobalEnum.NUMBER_TYPE)m_StateData.StateParameter3;
				T2048.Instance.DirectNumberTimes = m_TimeModeCount;
			}
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.NEGATIVE)
		{
            TSymbolElement symbolTarget = iTarget as TSymbolElement;
            if (symbolTarget == null) return;
            
			// Each flag is cleared only when its parameter equals NED; any other value sets it, so
			// this also re-enables a symbol locked earlier. Here Parameter3 is a lock flag, not
			// the number type used by POSITIVE.
			symbolTarget.m_IsMoveable = m_StateData.StateParameter2 == (int)PARAMETER_TWO.NED ? false : true;
			symbolTarget.m_IsMergeable = m_StateData.StateParameter3 == (int)PARAMETER_THREE.NED ? false : true;
			symbolTarget.m_IsAttackable = m_StateData.StateParameter4 == (int)PARAMETER_FOUR.NED ? false : true;
		}
		else
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數1設定錯誤");
		}						
    }
    
    public enum PARAMETER_ONE
    {
        NONE,
        POSITIVE,
        NEGATIVE,
        MAX,
    }

    public enum PARAMETER_TWO
    {
        NONE,
        NED,
        MAX,
    }

    public enum PARAMETER_THREE
    {
        NONE,
        NED,
        MAX,
    }

    public enum PARAMETER_FOUR
    {
        NONE,
        NED,
        MAX,
    }
}
