/*
 * Runs one random skill from a named skill group: it looks the group up, logs its skills, picks an
 * index, and tries to build that skill first as an active skill and then as a passive one, running
 * whichever the factory returns.
 */
using UnityEngine;
using System;

public class TIndieSkillAgent : MonoBehaviour 
{

    protected static TIndieSkillAgent s_Instance;
    //----Public 物件----------------------------
    public static TIndieSkillAgent Instance { get { return s_Instance; } }
    //-------------------------------------------

    //----Unity意外事件處理------
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    //---------------------------

    public void UseASkillInGroup(string iSkillGroup)
    {
        TSkillGroupDataCenter.TSkillGroup tNow =  TSkillGroupDataCenter.Instance.GetData(iSkillGroup);
        if (tNow == null)
        {
            Debug.Log("skill group not found:" + iSkillGroup);
            return;
        }

        Debug.Log(tNow.GroupID + " selected...skill count "+tNow.Skills.Count);
        for (int i = 0; i < tNow.Skills.Count; i++)
        {
            Debug.Log(tNow.Skills[i]);
        }

        // The integer Random.Range excludes its upper bound, so the index covers 0 to Count - 1;
        // with three skills it is 0, 1 or 2.
        int tIdx = UnityEngine.Random.Range(0, tNow.Skills.Count);
        Debug.Log(tNow.Skills[tIdx] + " selected");

        TSkillActive atk = TFactory.CreateActiveSkill(tNow.Skills[tIdx], TBattle.Instance);
        if (atk != null)
        {
            Debug.Log(tNow.Skills[tIdx] + " is active skill");
            atk.Run();
            return;
        }

        // Reached only when no active skill was built; if neither factory returns a skill, nothing
        // runs and no result is logged.
        TPassiveBase passive = TFactory.CreatePassiveSkill(tNow.Skills[tIdx], TBattle.Instance);
        if (passive != null)
        {
            Debug.Log(tNow.Skills[tIdx] + " is passive skill");       
            passive.Run();
            return;
        }
    }
       
}
