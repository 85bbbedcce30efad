/*
 * Ignores the target and registers a record holding the owner role and all six state parameters
 * with the shared TRolePassiveBank; each DoIt adds another record.
 */
using UnityEngine;


public class TPassiveRole : TPassiveBase
{    
	public TPassiveRole()
	{
	}
	
	~TPassiveRole()
	{
	}
    
    public override void DoIt(TBattleRoleBase iTarget)
    {
        TRolePassiveData newData = TRolePassiveData.CreateInstance<TRolePassiveData>();
        newData.m_Role = m_OwnerRole;
        newData.m_Parameter1 = m_StateData.StateParameter1;
        newData.m_Parameter2 = m_StateData.StateParameter2;
        newData.m_Parameter3 = m_StateData.StateParameter3;
        newData.m_Parameter4 = m_StateData.StateParameter4;
        newData.m_Parameter5 = m_StateData.StateParameter5;
        newData.m_Parameter6 = m_StateData.StateParameter6;
        
        TRolePassiveBank.Instance.AddData(newData);
    }
}
