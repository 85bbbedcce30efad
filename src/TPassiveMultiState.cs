/*
 * Bundles up to three other passive states, each fired with its own chance. Initial reads the
 * state parameters in pairs and builds the child passives through the factory, and DoIt later runs
 * each child by its rate, so Initial must come first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPassiveMultiState : TPassiveBase
{    
    protected List<TSubPassive> m_PassiveList = new List<TSubPassive>();
    public List<TSubPassive> PassiveList { get { return m_PassiveList; } }
    
	public TPassiveMultiState()
	{
	}

	public class TSubPassive
	{
        public int m_Rate;
        public TPassiveBase m_Passive;
        public TSubPassive()
        {
            m_Rate = 0;
            m_Passive = null;
        }
    };
	~TPassiveMultiState()
	{
	    m_PassiveList.Clear();
	    m_PassiveList = null;
	}
	   
    public override void Initial(TSkillStateDataCenter.TSkillStateData iData, TBattleRoleBase iRole)
    {
        base.Initial(iData, iRole);
        if (iData != null)
        {
            // Each pair is a rate and a table index: Parameter1 with Parameter2, Parameter3 with
            // Parameter4, Parameter5 with Parameter6. Every call appends, so repeated Initial
            // calls add more children.
            CreateSkill(iData.StateParameter2, iData.StateParameter1);
            CreateSkill(iData.StateParameter4, iData.StateParameter3);
            CreateSkill(iData.StateParameter6, iData.StateParameter5);
        }
    }
    
    protected void CreateSkill(int iIndex, int iRate)
    {
        // Index 0 marks an empty slot; other indices are one-based, hence iIndex-1.
        if (iIndex == 0) return;
        
        TSkillStateDataCenter.TSkillStateData skillData = TSkillStateDataCenter.Instance.GetData(iIndex-1);
        if (skillData == null)
        {
            return;
        }
        TPassiveBase passiveSkill = TFactory.CreatePassiveSkill(skillData, m_OwnerRole);        
        if (passiveSkill == null) return;
        
        TSubPassive container = new TSubPassive();
        container.m_Rate = iRate;
        container.m_Passive = passiveSkill;
        m_PassiveList.Add(container);
    }
    
    public override void DoIt(TBattleRoleBase iTarget)
    {
		if (iTarget == null)
		{
            TDebug.Log("MultiState Skill Target is null");
		    return;
		}
		
		foreach (TSubPassive item in m_PassiveList)
		{
		    if (item.m_Rate == 0 || item.m_Passive == null) continue;
		    
		    // Rates are in thousandths: 1000 always runs and 0 never does. Otherwise Unity's
		    // integer Random.Range returns 1 to 999, so a rate of 500 passes on 1 to 499.
		    if (item.m_Rate == 1000)
		    {
		        item.m_Passive.Run();
		        continue;
		    }
		    
		    int nResult = Random.Range(1, 1000);
		    if (nResult < item.m_Rate)
		    {
		        item.m_Passive.Run();
		    }
		}
    }
}
