/*
 * Picks a target for each battle member by building a tree of every way the members can be matched
 * to monsters, simulating it, and ranking one plan per leaf. Callers first set the members
 * (ClearBattleMember and AddBattleMember, or SetMemberUsingSkill), the monsters (SetMonsterList)
 * and optionally a locked monster and the skill setters. Advice then writes m_SuggestedTarget on
 * the members. If a monster is locked, ProcessLockedMonster first decides which single-target
 * members hit it, then removes them and that monster, so the general search only covers the rest.
 * GrowTree, GenerateSimulationResult and both selection passes share the m_DuelAnalysis root, the
 * frontier lists and m_DuelLeafList, and each pass clears these before use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戰術顧問
/// 注意 : 檢查是否有Locked_Monster
/// </summary>
public class TTacticsConsultant : MonoBehaviour
{
    #region Singleton Member
    protected static TTacticsConsultant s_Instance;
    public static TTacticsConsultant Instance
    {
        get
        {
            return s_Instance;
        }
    }
    #endregion

    /// <summary>
    /// Members still waiting for a target. Advice reads this list, and ProcessLockedMonster removes
    /// the members it has already assigned to the locked monster.
    /// </summary>
    protected List<TBattleMember> m_BattleMember = new List<TBattleMember>();
    /// <summary>
    /// Members whose IsAttackAll is false, rebuilt on each ProcessLockedMonster call. Only these
    /// are grouped against the locked monster.
    /// </summary>
    protected List<TBattleMember> m_BattleMemberAttackingSingle = new List<TBattleMember>();
    /// <summary>
    /// Monsters that a single-target member can be sent to. ProcessLockedMonster removes the locked
    /// monster from this list once it has been handled.
    /// </summary>
    protected List<TEnemyMonster> m_MonsterList = new List<TEnemyMonster>();
    /// <summary>
    /// A full copy of the SetMonsterList input that nothing here shrinks. Attack-all members get a
    /// victim record for every entry, so they still hit the locked monster after it leaves
    /// m_MonsterList.
    /// </summary>
    protected List<TEnemyMonster> m_AllMonsterList = new List<TEnemyMonster>();

    /// <summary>
    /// Working inputs for GrowTree. Each member here becomes one tree level, in list order, and a
    /// single-target level branches once per monster in m_DuelMonsterList.
    /// </summary>
    protected List<TBattleMember> m_DuelBattleMember = new List<TBattleMember>();
    protected List<TEnemyMonster> m_DuelMonsterList = new List<TEnemyMonster>();

    /// <summary>
    /// Root of the plan tree. Each GrowTree call hangs a new subtree under it, and RemoveAll
    /// empties it before a new analysis.
    /// </summary>
    protected TDuelComposite m_DuelAnalysis = ScriptableObject.CreateInstance<TDuelComposite>();//對決分析
    /// <summary>
    /// The nodes at the current depth while GrowTree builds the tree; it starts out holding just
    /// the root.
    /// </summary>
    protected List<TDuelComponent> m_TempDuelList = new List<TDuelComponent>();//模擬過程中暫存資料用
    /// <summary>
    /// Collects the children built for a non-final member, which then become the next frontier.
    /// </summary>
    protected List<TDuelComponent> m_TempDuelList2 = new List<TDuelComponent>();//模擬過程中暫存資料用
    /// <summary>
    /// Leaves from every GrowTree call since the last clear. Each leaf ends one complete plan, and
    /// GenerateSimulationResult turns each leaf into exactly one result.
    /// </summary>
    protected List<TDuelComponent> m_DuelLeafList = new List<TDuelComponent>();

    /// <summary>
    /// Holds one result per leaf, in m_DuelLeafList order; the selection passes index into it.
    /// </summary>
    protected List<TAttackSimulationResult> m_SimulationResultList = new List<TAttackSimulationResult>();//全部的模擬結果

    /// <summary>
    /// These skill settings come in through write-only properties before Advice runs;
    /// FillAttackInfo branches on m_IsSkillAttack.
    /// </summary>
    protected bool m_IsSkillAttack;//是否為技能攻擊
    protected int m_SkillAttackPower;//技能攻擊力
    protected TGlobalEnum.ATTRIBUTE_TYPE m_SkillAttackAttribute;//技能屬性
    protected bool m_IsSkillAttackIgnoreDef;//技能是否無視防禦
    /// <summary>
    /// SetMemberUsingSkill makes this member the only one that Advice plans for.
    /// </summary>
    public TBattleMember m_MemberUsingSkill;//使用技能怪物的成員
    /// <summary>
    /// When m_IsSkillAttack is set, FillAttackInfo asks this skill for each node's attack power, so
    /// it must be assigned before Advice.
    /// </summary>
    public TSkillAtkDamage m_ActiveAtkSkill;//主動技能

    /// <summary>
    /// When this is not null, Advice settles it first through ProcessLockedMonster, before the
    /// general search.
    /// </summary>
    protected TEnemyMonster m_LockedMonster;

	#region property
	public bool IsSkillAttack
	{
		set { m_IsSkillAttack = value; }
	}
	public int SkillAttackPower
	{
		set { m_SkillAttackPower = value; }
	}
	public TGlobalEnum.ATTRIBUTE_TYPE SkillAttackAttribute
	{
		set { m_SkillAttackAttribute = value; }
	}
	public bool IsSkillAttackIgnoreDef
	{
		set { m_IsSkillAttackIgnoreDef = value; }
	}
	#endregion

	/// <summary>
	/// The first instance registers itself; a later one destroys only this component, not its
	/// GameObject.
	/// </summary>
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

    /// <summary>
    /// 清空成員
    /// </summary>
    public void ClearBattleMember()
    {
        m_BattleMember.Clear();
    }

    /// <summary>
    /// 增加成員
    /// </summary>
    /// <param name="iMember"></param>
    public void AddBattleMember(TBattleMember iMember)
    {
        m_BattleMember.Add(iMember);
    }

    /// <summary>
    /// 設定怪物
    /// </summary>
    /// <param name="iMonsters"></param>
    public void SetMonsterList(List<TEnemyMonster> iMonsters)
    {
        // Both lists are filled as separate copies, so later removals from m_MonsterList leave the
        // caller's list and m_AllMonsterList untouched.
        m_MonsterList.Clear();
        m_AllMonsterList.Clear();
		for (int i = 0; i < iMonsters.Count; i++)
		{
            m_MonsterList.Add(iMonsters[i]);
            m_AllMonsterList.Add(iMonsters[i]);
		}
    }

    /// <summary>
    /// 設定鎖定怪物
    /// </summary>
    /// <param name="iMonster"></param>
    public void SetLockedMonster(TEnemyMonster iMonster)
    {
        m_LockedMonster = iMonster;
    }

    /// <summary>
    /// 設定使用技能的成員
    /// </summary>
    public void SetMemberUsingSkill()//使用技能的成員
    {
        // Replaces every member with the skill user, so the next Advice call plans only that
        // member's target.
        ClearBattleMember();
        AddBattleMember(m_MemberUsingSkill);
    }

    /// <summary>
    /// 提供建議
    /// </summary>
    public void Advice()
    {
		#region 無成員可以攻擊的時候
		if (m_BattleMember.Count == 0)
		{
			return;
		}
		#endregion
		#region 判斷有無Locked Monster
		// ProcessLockedMonster may assign some members and then remove them and the locked
		// monster, which is why both counts are checked again below.
		if (m_LockedMonster != null)
        {
            ProcessLockedMonster();
        }
        else
        {
        }
        #endregion
        // This also returns when the locked pass has used up every member or removed the only
        // monster.
        if (m_MonsterList.Count == 0 || m_BattleMember.Count == 0)
        {
            return;//有一種找不到怪物或沒有玩家可以打
        }
        // Subtrees and leaves from the locked pass must be cleared here, or they would produce
        // results a second time.
        m_DuelAnalysis.RemoveAll();//清空所有模擬資料
        m_DuelLeafList.Clear();

        // GrowTree reads these working copies; ProcessLockedMonster leaves only its last group in
        // m_DuelBattleMember, so the list is refilled here.
        m_DuelBattleMember.Clear();
        for (int i = 0; i < m_BattleMember.Count; i++)
        {
            m_DuelBattleMember.Add(m_BattleMember[i]);//成員
        }

        m_DuelMonsterList.Clear();
        for (int i = 0; i < m_MonsterList.Count; i++)
        {
            m_DuelMonsterList.Add(m_MonsterList[i]);//怪物
        }

        #region 設定AI的模擬可能
        GrowTree();
        #endregion

        // Simulate runs on the whole tree before any result is built, because
        // GenerateSimulationResult reads the m_DamageMade left in each victim record.
        m_DuelAnalysis.Simulate();//分析

        GenerateSimulationResult();//產生結果

        #region 決定結果
        TAttackSimulationResult l_Result = null;//結果
        // When there is a single plan, it is taken directly without ranking.
        if (m_SimulationResultList.Count <= 1)
        {
            l_Result = m_SimulationResultList[0];
        }
        else
        {
            #region 先找本回合可以KILL掉最多怪物的攻擊
            // The maximum starts at 0, and ties are only added when it is above 0, so plans that
            // kill nothing are never collected. Example: kill counts 0,2,1,2 keep only the second
            // and fourth plans.
            int l_MaxKillCount = 0;
            List<TAttackSimulationResult> l_AttackResultList = new List<TAttackSimulationResult>();
            for (int i = 0; i < m_SimulationResultList.Count; i++)
            {
                if (m_SimulationResultList[i].m_KillCount > l_MaxKillCount)
                {
                    l_MaxKillCount = m_SimulationResultList[i].m_KillCount;

                    l_AttackResultList.Clear();
                    l_AttackResultList.Add(m_SimulationResultList[i]);
                }
                else if (m_SimulationResultList[i].m_KillCount == l_MaxKillCount)
                {
                    if (l_MaxKillCount > 0)
                    {
                        l_AttackResultList.Add(m_SimulationResultList[i]);
                    }
                }
            }
            if (l_AttackResultList.Count == 1)
            {
                l_Result = l_AttackResultList[0];
            }
            else
            {
                // If no plan kills anything, the list is still empty here, so every plan competes.
                if (l_AttackResultList.Count == 0)
                {
                    l_AttackResultList = m_SimulationResultList;
                }
                #region 找解為最佳挑戰解
                // A single pass: the current best meets each later plan once. When Challenge on
                // the current best returns true, the challenger becomes the best and the scan
                // continues just after it. Example with plans 0 to 3: 0 beats 1, loses to 2, then
                // 2 meets 3.
                int l_ResultIndex = 0;//解的索引
                int l_ChallengerIndex = 1;//挑戰者的索引
                while (l_ChallengerIndex < l_AttackResultList.Count)
                {
                    if (l_AttackResultList[l_ResultIndex].Challenge(l_AttackResultList[l_ChallengerIndex]))
                    {
                        l_ResultIndex = l_ChallengerIndex;
                        l_ChallengerIndex = l_ResultIndex + 1;
                    }
                    else
                    {
                        l_ChallengerIndex++;
                    }
                }
                l_Result = l_AttackResultList[l_ResultIndex];
                #endregion
            }
            #endregion
        }
        #endregion

        #region 為每一個玩家寫入 攻擊目標
        // Each attack result pairs a victim with the members hitting it. Entries with no attackers
        // are skipped, and every listed attacker gets that victim as its suggested target.
        for (int i = 0; i < l_Result.m_AttackResultList.Count; i++)
        {
            if (l_Result.m_AttackResultList[i].m_AttackerList.Count == 0)
            {
                continue;
            }

            for (int j = 0; j < l_Result.m_AttackResultList[i].m_AttackerList.Count; j++)
            {
                l_Result.m_AttackResultList[i].m_AttackerList[j].m_SuggestedTarget = l_Result.m_AttackResultList[i].m_Victim;
            }
        }
        #endregion
        l_Result = null;
    }

    /// <summary>
    /// 成長樹
    /// </summary>
    protected void GrowTree()
    {
        // Each call starts again from the root, so repeated calls (as in ProcessLockedMonster) add
        // sibling subtrees under m_DuelAnalysis rather than extending earlier leaves.
        m_TempDuelList.Clear();
        m_TempDuelList2.Clear();

        m_TempDuelList.Add(m_DuelAnalysis);
        for (int i = 0; i < m_DuelBattleMember.Count; i++)
        {
            // The last member's nodes are TDuelLeaf and are recorded as plans. Earlier members get
            // TDuelComposite nodes, which form the next frontier. With one member, the leaves hang
            // directly under the root.
            if (i >= m_DuelBattleMember.Count - 1)
            {
                // An attack-all member gets one child per frontier node, holding a victim record
                // for every monster in m_AllMonsterList, so this level does not multiply the plan
                // count.
                if (m_DuelBattleMember[i].IsAttackAll)
                {
                    for (int j = 0; j < m_TempDuelList.Count; j++)
                    {
                        TDuelLeaf l_Component = (TDuelLeaf)ScriptableObject.CreateInstance<TDuelLeaf>();
                        l_Component.m_Attacker = m_DuelBattleMember[i];
                        l_Component.m_RuneIndex = 0;
                        //attack前的準備工作，創建，並打包好一次攻擊要的所有資料
                        for (int k = 0; k < m_AllMonsterList.Count; k++)
                        {
                            TVictimRecord l_VictimRecord = ScriptableObject.CreateInstance<TVictimRecord>();
                            l_VictimRecord.m_Victim = m_AllMonsterList[k];
                            l_Component.m_VictimRecords.Add(l_VictimRecord);
                        }
                        l_Component.m_Parent = m_TempDuelList[j];//放入爹的目前位置
                        // FillAttackInfo runs only after the victim records are filled, because a
                        // skill attack reads the first victim.
                        FillAttackInfo(l_Component);
                        m_TempDuelList[j].Add(l_Component);
                        m_DuelLeafList.Add(l_Component);
                    }
                }
                else
                {
                    // A single-target member gets one child per monster per frontier node.
                    // Example: 2 single-target members and 3 monsters give 3 composites, then 3 ×
                    // 3 = 9 leaves, one for each pair of targets.
                    for (int j = 0; j < m_DuelMonsterList.Count; j++)
                    {
                        for (int k = 0; k < m_TempDuelList.Count; k++)
                        {
                            TDuelLeaf l_Component = (TDuelLeaf)ScriptableObject.CreateInstance<TDuelLeaf>();
                            l_Component.m_Attacker = m_DuelBattleMember[i];
                            l_Component.m_RuneIndex = 0;
                            TVictimRecord l_VictimRecord = ScriptableObject.CreateInstance<TVictimRecord>();
                            l_VictimRecord.m_Victim = m_DuelMonsterList[j];
                            l_Component.m_VictimRecords.Add(l_VictimRecord);
                            l_Component.m_Parent = m_TempDuelList[k];//放入爹的目前位置
                            FillAttackInfo(l_Component);
                            m_TempDuelList[k].Add(l_Component);
                            m_DuelLeafList.Add(l_Component);
                        }
                    }
                }
            }
            else
            {
                if (m_DuelBattleMember[i].IsAttackAll)
                {
                    for (int j = 0; j < m_TempDuelList.Count; j++)
                    {
                        TDuelComposite l_Component = (TDuelComposite)ScriptableObject.CreateInstance<TDuelComposite>();
                        l_Component.m_Attacker = m_DuelBattleMember[i];
                        l_Component.m_RuneIndex = 0;
                        //attack前的準備工作，創建，並打包好一次攻擊要的所有資料
                        for (int k = 0; k < m_AllMonsterList.Count; k++)
                        {
                            TVictimRecord l_VictimRecord = ScriptableObject.CreateInstance<TVictimRecord>();
                            l_VictimRecord.m_Victim = m_AllMonsterList[k];
                            l_Component.m_VictimRecords.Add(l_VictimRecord);
                        }
                        l_Component.m_Parent = m_TempDuelList[j];
                        FillAttackInfo(l_Component);
                        m_TempDuelList[j].Add(l_Component);
                        m_TempDuelList2.Add(l_Component);
                    }
                }
                else
                {
					for (int j = 0; j < m_DuelMonsterList.Count; j++)
					{
						for (int k = 0; k < m_TempDuelList.Count; k++)
						{
							TDuelComposite l_Component = (TDuelComposite)ScriptableObject.CreateInstance<TDuelComposite>();
							l_Component.m_Attacker = m_DuelBattleMember[i];
							l_Component.m_RuneIndex = 0;
							TVictimRecord l_VictimRecord = ScriptableObject.CreateInstance<TVictimRecord>();
							l_VictimRecord.m_Victim = m_DuelMonsterList[j];
							l_Component.m_VictimRecords.Add(l_VictimRecord);
							l_Component.m_Parent = m_TempDuelList[k];
							FillAttackInfo(l_Component);
							m_TempDuelList[k].Add(l_Component);
							m_TempDuelList2.Add(l_Component);
						}
					}
                }
                // The children built at this level become the frontier for the next member, and
                // m_TempDuelList2 is emptied for reuse.
                m_TempDuelList.Clear();
                for (int j = 0; j < m_TempDuelList2.Count; j++)
                {
                    m_TempDuelList.Add(m_TempDuelList2[j]);
                }
                m_TempDuelList2.Clear();
            }
        }
    }

    /// <summary>
    /// 產生結果
    /// </summary>
    protected void GenerateSimulationResult()
    {
        // Results are rebuilt from scratch on every call, one for each leaf currently in
        // m_DuelLeafList.
        m_SimulationResultList.Clear();
        #region 將結果通通寫入LIST
        for (int i = 0; i < m_DuelLeafList.Count; i++)
        {
            TAttackSimulationResult l_Result = ScriptableObject.CreateInstance<TAttackSimulationResult>();
            TDuelComponent l_Leaf = m_DuelLeafList[i];
            // Walks from the leaf toward the top, adding each node's victims, attacker and damage
            // to the result. It stops once the node it reached has no parent, so that topmost node
            // adds nothing. Example: a leaf under one composite under the root adds the leaf and
            // the composite.
            do
            {
                for (int j = 0; j < l_Leaf.m_VictimRecords.Count; j++)
                {
                    l_Result.AddData(l_Leaf.m_VictimRecords[j].m_Victim, l_Leaf.m_Attacker, l_Leaf.m_VictimRecords[j].m_DamageMade);
                }
                l_Leaf = l_Leaf.m_Parent;
            }
            while (l_Leaf.m_Parent != null);
            // Conclude runs only after every node on the path has been added, once per result.
            l_Result.Conclude();
            m_SimulationResultList.Add(l_Result);
        }
        #endregion
    }

    /// <summary>
    /// 填充攻擊資訊
    /// </summary>
    /// <param name="iComponent"></param>
    protected void FillAttackInfo(TDuelComponent iComponent)
    {
        if (m_IsSkillAttack)
        {
            iComponent.m_AttackType = TDuelComponent.ATTACK_TYPE.SKILL_ATTACK;
            // The power is computed once, against the first victim record, and used for the whole
            // node, including attack-all nodes with many victims.
            iComponent.m_AttackPower = m_ActiveAtkSkill.CalculateDamage(iComponent.m_VictimRecords[0].m_Victim);//怪物個數沒有差異攻擊力
        }
        else
        {
            iComponent.m_AttackType = TDuelComponent.ATTACK_TYPE.NORMAL_ATTACK;
        }
    }

    /// <summary>
    /// 處理鎖定怪物
    /// </summary>
    protected void ProcessLockedMonster()
    {
        bool t_HavingMemberAttackSingle = false;//有單體攻擊的成員存在
        // Only members with IsAttackAll false are grouped against the locked monster; attack-all
        // members stay in m_BattleMember for the general search.
        m_BattleMemberAttackingSingle.Clear();
        for (int i = 0; i < m_BattleMember.Count; i++)
        {
            if (!m_BattleMember[i].IsAttackAll)
            {
                m_BattleMemberAttackingSingle.Add(m_BattleMember[i]);
                t_HavingMemberAttackSingle = true;
            }
        }
        //沒有單體攻擊的成員時，不作任何處理
        if (!t_HavingMemberAttackSingle)
        {
            // When every member attacks all, nothing is assigned, and Advice continues with its
            // lists unchanged.
            TDebug.Log("locked not processed because of attaking all");
            return;
        }

        m_DuelAnalysis.RemoveAll();//清空所有模擬資料
        m_DuelLeafList.Clear();

        m_DuelMonsterList.Clear();
        // The locked monster is the only branch target, so each GrowTree call below yields exactly
        // one leaf. Each result then has one attack entry, which is why index 0 is read later.
        m_DuelMonsterList.Add(m_LockedMonster);//怪物(只有lock住的怪)

        int tMaxComb = m_BattleMemberAttackingSingle.Count;//最大組合數
        // Each group is a run of r-1 consecutive members starting at Start, plus one member at
        // Start2, which is at or after Start+r-1. Trace for A,B,C: r=1 gives A, B, C; r=2 gives
        // AB, AC, BC; r=3 gives ABC, seven groups in all.
        for (int r = 1; r <= tMaxComb; r++)
        {//表示有幾個人參與這輪矩陣乘法
            int tSkip = r - 1;//跳過自己
            int Start = 0;
            int Start2 = Start + tSkip;
            while ((Start + tSkip) < tMaxComb)
            {
                while (Start2 < tMaxComb)
                {
                    m_DuelBattleMember.Clear();
                    for (int j = Start; j < (Start + tSkip); j++)
                    {
                        m_DuelBattleMember.Add(m_BattleMemberAttackingSingle[j]);//成員
                    }
                    m_DuelBattleMember.Add(m_BattleMemberAttackingSingle[Start2]);//成員
                    Start2++;

                    #region 設定AI的模擬可能
                    GrowTree();
                    #endregion
                }
                // Once Start2 runs past the end, the run shifts one place right and Start2
                // restarts just after it. When tSkip is 0 the run is empty, so one inner pass has
                // already covered every member.
                if (tSkip > 0)
                {
                    Start++;
                    Start2 = Start + tSkip;
                }
                else
                {
                    //tSkip爲零，會重複執行，要break
                    break;
                }
            }
        }
        // Every group is simulated together, because all their subtrees share the same root.
        m_DuelAnalysis.Simulate();//分析
        GenerateSimulationResult();//產生結果
        #region 決定結果
        TAttackSimulationResult l_Result = null;//結果
        if (m_SimulationResultList.Count <= 1)
        {
            l_Result = m_SimulationResultList[0];
        }
        else
        {
            #region 先找本回合可以KILL掉最多怪物的攻擊
            // Only plans with a kill count of exactly 1, meaning the locked monster dies, are kept
            // as candidates.
            int l_MaxKillCount = 1;
            List<TAttackSimulationResult> l_AttackResultList = new List<TAttackSimulationResult>();
            for (int i = 0; i < m_SimulationResultList.Count; i++)
            {
                if (m_SimulationResultList[i].m_KillCount == l_MaxKillCount)
                {
                    l_AttackResultList.Add(m_SimulationResultList[i]);

                }
            }
            if (l_AttackResultList.Count == 1)
            {
                l_Result = l_AttackResultList[0];
            }
            else
            {
                bool l_SkillKillMonsterThanPalyer = true;
                if (l_AttackResultList.Count == 0)
                {//無法擊殺
                    // No plan kills the locked monster. Every plan becomes a candidate, and the
                    // choice is made by attacker count below instead of by LockedChallenge.
                    l_SkillKillMonsterThanPalyer = false;
                    l_AttackResultList = m_SimulationResultList;
                }
                #region 找解為最佳挑戰解

                int l_ResultIndex = 0;//解的索引
                int l_ChallengerIndex = 1;//挑戰者的索引

                if (!l_SkillKillMonsterThanPalyer)
                {
                    for (int i = 0; i < l_AttackResultList.Count; i++)
                    {//總成員數就代表什麼都不做
                        // Picks the first plan whose attacker count equals the full single-target member count.
                        // If none matches, index 0 is used.
                        if (l_AttackResultList[i].m_AttackResultList[0].m_AttackerList.Count == m_BattleMemberAttackingSingle.Count)
                        {
                            l_ResultIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // The same single pass as in Advice, but ranked with LockedChallenge.
                    while (l_ChallengerIndex < l_AttackResultList.Count)
                    {
                        if (l_AttackResultList[l_ResultIndex].LockedChallenge(l_AttackResultList[l_ChallengerIndex]))
                        {
                            l_ResultIndex = l_ChallengerIndex;
                            l_ChallengerIndex = l_ResultIndex + 1;
                        }
                        else
                        {
                            l_ChallengerIndex++;
                        }
                    }
                }

                l_Result = l_AttackResultList[l_ResultIndex];
                #endregion
            }
            #endregion
        }
        #endregion

        // Attackers in the chosen plan get the locked monster as their target and are removed from
        // m_BattleMember, so Advice does not plan for them again.
        for (int i = 0; i < l_Result.m_AttackResultList[0].m_AttackerList.Count; i++)
        {//最後的攻擊結果只會有一個
            l_Result.m_AttackResultList[0].m_AttackerList[i].m_SuggestedTarget = l_Result.m_AttackResultList[0].m_Victim;
            m_BattleMember.Remove(l_Result.m_AttackResultList[0].m_AttackerList[i]);//已經決定
        }
        // The monster is removed from m_MonsterList only; m_AllMonsterList still holds it, so
        // attack-all members keep it as a victim.
        m_MonsterList.Remove(l_Result.m_AttackResultList[0].m_Victim);//怪被lock住
        l_Result = null;
    }

    public void QQQ()
    {
    }
}
