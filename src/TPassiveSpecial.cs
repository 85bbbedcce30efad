/*
 * Applies battle-wide effects instead of changing the target. Parameter1 REWARD scales the static
 * coin or experience multiplier chosen by Parameter2, and ATTRIBUTE_DMG_AMP hands an attribute and
 * a ratio to the battle object.
 */
using UnityEngine;


public class TPassiveSpecial : TPassiveBase
{    
	public TPassiveSpecial()
	{
	}
	
	~TPassiveSpecial()
	{
	}
    
    public override void DoIt(TBattleRoleBase iTarget)
    {
        if (iTarget == null)
		{
            TDebug.Log("Special Skill Target is null");
		    return;
		}
		
		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.REWARD)
		{
    		if (m_StateData.StateParameter2 == (int)PARAMETER_TWO.COIN_MULTIPLY)
    		{
    		    // Scales the current static value in place, multiplying by Parameter3 before
    		    // dividing by s_ThousandBase, so each run compounds with earlier ones.
    		    TBattleParameter.s_GetCoinMultiply = TBattleParameter.s_GetCoinMultiply*m_StateData.StateParameter3/TGlobal.s_ThousandBase;
			
    		    TDebug.Log("coin multiplier:"+TBattleParameter.s_GetCoinMultiply);
    		}
    		else if (m_StateData.StateParameter2 == (int)PARAMETER_TWO.EXP_MULTIPLY)
    		{
    		    TBattleParameter.s_GetExpMultiply = TBattleParameter.s_GetExpMultiply*m_StateData.StateParameter3/TGlobal.s_ThousandBase;
    		    TDebug.Log("exp multiplier:"+TBattleParameter.s_GetExpMultiply);
    		}
    		else
    		{
    			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數2設定錯誤");
    	    }    	
		}
		else if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.ATTRIBUTE_DMG_AMP)
		{
			// Parameter2 is the attribute and Parameter4 the ratio; Parameter3 plays no part here.
			TBattle.Instance.SetAttributeExtraDamageRatio(m_StateData.StateParameter2, m_StateData.StateParameter4);
		}
		else 
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數1設定錯誤");
		}
    }
    
    public enum PARAMETER_ONE
    {
        NONE,
        REWARD,
        ATTRIBUTE_DMG_AMP,
        MAX,
    }

    public enum PARAMETER_TWO
    {
        NONE,
        COIN_MULTIPLY,
        EXP_MULTIPLY,
        MAX,
    }	
}
