/*
 * Passive state whose DoIt, given a non-null target, accepts a Parameter1 equal to STONE and logs
 * a warning with the state ID for any other value.
 */
using UnityEngine;

public class TPassiveBoard : TPassiveBase
{    
	public TPassiveBoard()
	{
	}
	
	~TPassiveBoard()
	{
	}
    
    public override void DoIt(TBattleRoleBase iTarget)
    {
		if (iTarget == null)
		{
		    return;
		}
		
		if (m_StateData.StateParameter1 == (int)PARAMETER_ONE.STONE)
		{
		}
		else
		{
			TDebug.Warning("狀態技能 ID : "+m_StateData.StateID+"參數1設定錯誤");
		}				
    }

    public enum PARAMETER_ONE
    {
        NONE,
        STONE,
        MAX,
    }
}
