/*
 * Holds one battle stat's unbuffed value together with additive and multiplicative buffs, and
 * works out the buffed value when asked. GetValue adds the add/sub buffs to the base first, then
 * applies each multiply buff as thousandths. Buffs leave through RemoveBuff by owning skill,
 * through SwitchClose by switch condition, or through TimePassed as their counts run out. All
 * three gather the buffs to delete in the shared temp lists and then remove them. TimePassed also
 * picks up/down icons for the stat, and two paired snapshot methods save and restore the state
 * through PlayerPrefs keys or a binary stream.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TBattleProperty : ScriptableObject
{
	/// <summary>
	/// Which stat this object represents; it selects the icon branch in TimePassed and forms part
	/// of every PlayerPrefs key.
	/// </summary>
	protected TGlobalEnum.BATTLE_PROPERTY e_PropertyType;
	/// <summary>
	/// Additive buffs, summed into the base in GetValue before any multiply buff is applied.
	/// </summary>
	protected List<TPropertyBase> m_AddSubBuffList = new List<TPropertyBase> ();
	/// <summary>
	/// Multiplicative buffs whose values are read as thousandths of a multiplier.
	/// </summary>
	protected List<TPropertyBase> m_MultiBuffList = new List<TPropertyBase> ();
	/// <summary>
	/// Unbuffed base: buffs never change it; only SetValue and snapshot restore write it.
	/// </summary>
	protected int m_Value; //TGlobal.s_ThousandBase ~ Atk base
	#region temp collection
	/// <summary>
	/// Scratch lists for collect-then-remove, so the main lists are never changed while being
	/// enumerated; SwitchClose and TimePassed empty them when done, and RemoveBuff empties them
	/// before use.
	/// </summary>
	protected List<TPropertyBase> m_TempAddSubBuffList = new List<TPropertyBase> ();
	protected List<TPropertyBase> m_TempMultiBuffList = new List<TPropertyBase> ();
	#endregion
	
	/// <summary>
	/// Role that shows per-role icons in TimePassed; it must be set before TimePassed runs for
	/// TARGET_SIDE_TYPE, ATK, DAMAGED or DEF, which dereference it.
	/// </summary>
	public TBattleRoleBase m_Role;
	
	//Method
	public TBattleProperty ()
	{
	}

	//Proper
	public TGlobalEnum.BATTLE_PROPERTY Type {
		get {
			return e_PropertyType;
		}
		set {
			e_PropertyType = value;
		}
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so edits made by a caller change GetValue directly.
	/// </summary>
	public List<TPropertyBase> AddSubBuffList {
		get {
			return m_AddSubBuffList;
		}
	}
	
	public List <TPropertyBase> MultiBuffList {
		get {
			return m_MultiBuffList;
		}
	}
	
	~TBattleProperty ()
	{
		if (m_AddSubBuffList != null) {
			m_AddSubBuffList.Clear ();
			m_AddSubBuffList = null;
		}
		
		if (m_MultiBuffList != null) {
			m_MultiBuffList.Clear ();
			m_MultiBuffList = null;
		}		
		
		if (m_TempAddSubBuffList != null) {
			m_TempAddSubBuffList.Clear ();
			m_TempAddSubBuffList = null;
		}
		if (m_TempMultiBuffList != null) {
			m_TempMultiBuffList.Clear ();
			m_TempMultiBuffList = null;
		}
	}
	
	/// <summary>
	/// A null buff is ignored, and a buff that is neither TAddSubProperty nor TMultiProperty is
	/// dropped without notice; adding the same instance twice keeps it twice, and it then counts
	/// twice in GetValue.
	/// </summary>
	public void AddBuff (TPropertyBase iBuff)
	{
		if (iBuff == null) {
			return;
		}
		if (iBuff is TAddSubProperty) {
			m_AddSubBuffList.Add (iBuff);
		} else if (iBuff is TMultiProperty) {
			m_MultiBuffList.Add (iBuff);
		}
	}
	
	/// <summary>
	/// Deletes every buff in both lists whose Owner is the given skill; a null skill removes
	/// nothing.
	/// </summary>
	public void RemoveBuff (TSkillBase iOwner) {
		if (iOwner == null) {
			return;
		}
		
		// Matches are gathered first and removed in a second loop, because removing from a List
		// inside its own foreach throws InvalidOperationException.
		m_TempAddSubBuffList.Clear ();
		foreach (TPropertyBase vItem in m_AddSubBuffList) {
			if (vItem.Owner == iOwner) {
				m_TempAddSubBuffList.Add (vItem);
			}
		}
		foreach (TPropertyBase vItem in m_TempAddSubBuffList) {
			m_AddSubBuffList.Remove (vItem);
		}
		
		
		m_TempMultiBuffList.Clear ();
		foreach (TPropertyBase vItem in m_MultiBuffList) {
			if (vItem.Owner == iOwner) {
				m_TempMultiBuffList.Add (vItem);
			}
		}
		foreach (TPropertyBase vItem in m_TempMultiBuffList) {
			m_MultiBuffList.Remove (vItem);
		}
	}
	
	/// <summary>
	/// Worked example: base 1000 with add/sub buffs +200 and -50 gives 1150; a multiply buff of
	/// 1500 scales that by 1.5 to 1725, and a second buff of 900 gives FloorToInt(1552.5) = 1552.
	/// </summary>
	public int GetValue ()
	{
		int tValue = m_Value;
		
		foreach (TPropertyBase vItem in m_AddSubBuffList) {
			tValue = tValue + vItem.GetValue ();
		}
		
		foreach (TPropertyBase vItem in m_MultiBuffList) {
			// 1000 leaves the value unchanged, 500 halves it and 1500 raises it by half; flooring
			// after each buff can make the order of buffs change the last digit, and negative
			// results floor downward (-2.5 becomes -3).
			float tValueMul = (float)vItem.GetValue () * 0.001f;
			tValue = Mathf.FloorToInt (tValue * tValueMul);
		}
		
		return tValue;
	}
	
	public int GetOriginalValue ()
	{
		return m_Value;
	}
	
	public void SetValue (int iValue)
	{
		m_Value = iValue;
	}
	
	/// <summary>
	/// Turns off the skill switch of each battle member that owns a buff in either list and still
	/// has SkillSwitch on; the buffs themselves stay in place. The flag is checked again for each
	/// buff, so an owner of several buffs is called again only if SkillSwitch is still set.
	/// </summary>
	public void FindBuffOwner ()
	{
		for (int tI = 0; tI < m_AddSubBuffList.Count; tI++) {
			if (m_AddSubBuffList [tI].BuffOwner != null) {
				TBattleMember tTarget = m_AddSubBuffList [tI].BuffOwner as TBattleMember;
				if (tTarget != null && tTarget.BattleRoleData != null && tTarget.BattleRoleData.SkillSwitch) {
					tTarget.SkillSwitchControl (false, TGlobalEnum.TIME_MODE.MAX, -1);
				}
			}
		}
		
		for (int tI = 0; tI < m_MultiBuffList.Count; tI++) {
			if (m_MultiBuffList [tI].BuffOwner != null) {
				TBattleMember tTarget = m_MultiBuffList [tI].BuffOwner as TBattleMember;
				if (tTarget != null && tTarget.BattleRoleData != null && tTarget.BattleRoleData.SkillSwitch) {
					tTarget.SkillSwitchControl (false, TGlobalEnum.TIME_MODE.MAX, -1);
				}
			}
		}
	}
	
	/// <summary>
	/// Removes buffs whose TimeMode equals iTimeMode and whose owner is a TBattleMember of
	/// iMemberType. Under SWITCH_CONDITION, TimesLeft must also equal iTimeParameter, so with
	/// parameter 3 a buff at 3 goes and one at 2 stays. SWITCH_ROUND ignores the parameter, and any
	/// other mode removes nothing.
	/// </summary>
	public void SwitchClose (TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, int iTimeParameter)
	{
		for (int tI = 0; tI < m_AddSubBuffList.Count; tI++) {
			if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_CONDITION) {
				if (m_AddSubBuffList [tI].TimeMode == iTimeMode && m_AddSubBuffList [tI].TimesLeft == iTimeParameter && m_AddSubBuffList [tI].BuffOwner != null) {
					TBattleMember tTarget = m_AddSubBuffList [tI].BuffOwner as TBattleMember;
					if (tTarget != null && tTarget.e_Member == iMemberType) {
						m_TempAddSubBuffList.Add (m_AddSubBuffList [tI]);
					}
				}
			} else if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND) {
				if (m_AddSubBuffList [tI].TimeMode == iTimeMode && m_AddSubBuffList [tI].BuffOwner != null) {
					TBattleMember tTarget = m_AddSubBuffList [tI].BuffOwner as TBattleMember;
					if (tTarget != null && tTarget.e_Member == iMemberType) {
						m_TempAddSubBuffList.Add (m_AddSubBuffList [tI]);
					}
				}
			}
		}
		TDebug.Log ("[addsub buff] Switch Close");
		// Removal waits until the index loop above has finished, so Remove never shifts an element
		// past the loop unchecked.
		for (int tI = 0; tI < m_TempAddSubBuffList.Count; tI++) {
			m_AddSubBuffList.Remove (m_TempAddSubBuffList [tI]);
		}
		m_TempAddSubBuffList.Clear ();
		
		
		
		for (int tI = 0; tI < m_MultiBuffList.Count; tI++) {
			if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_CONDITION) {
				if (m_MultiBuffList [tI].TimeMode == iTimeMode && m_MultiBuffList [tI].TimesLeft == iTimeParameter && m_MultiBuffList [tI].BuffOwner != null) {
					TBattleMember tTarget = m_MultiBuffList [tI].BuffOwner as TBattleMember;
					if (tTarget != null && tTarget.e_Member == iMemberType) {
						m_TempMultiBuffList.Add (m_MultiBuffList [tI]);
					}
				}
			} else if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND) {
				if (m_MultiBuffList [tI].TimeMode == iTimeMode && m_MultiBuffList [tI].BuffOwner != null) {
					TBattleMember tTarget = m_MultiBuffList [tI].BuffOwner as TBattleMember;
					if (tTarget != null && tTarget.e_Member == iMemberType) {
						m_TempMultiBuffList.Add (m_MultiBuffList [tI]);
					}
				}
			}
		}
		TDebug.Log ("[multi buff] Switch Close");
		for (int tI = 0; tI < m_TempMultiBuffList.Count; tI++) {
			m_MultiBuffList.Remove (m_TempMultiBuffList [tI]);
		}
		m_TempMultiBuffList.Clear ();
	}
	
	/// <summary>
	/// Clears a role's attack-damage transform when its passive switch ends; for the switch modes,
	/// the member named by e_Attack_Damage_Use_Member must be of iMemberType. ATTACK_FOCUS then
	/// closes other roles' link skill switches, ATTACK_EQUALLY calls ReverAtk, and the type is
	/// reset to NONE.
	/// </summary>
	public void CheckAttackDamageTransfer (TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, int iTimeParameter, TBattleRoleBase iRole)
	{
		TBattleRoleData tData = iRole.BattleRoleData;
		if (tData == null) {
			return;
		}
		TBattleMember tTarget = TBattle.Instance.GetMember (tData.e_Attack_Damage_Use_Member) as TBattleMember;
		if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_CONDITION) {
			if (tData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.SWITCH_CONDITION && tData.PassiveSwitchTimeParameter == iTimeParameter && tTarget != null && tTarget.e_Member == iMemberType) {
				if (tData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_FOCUS) {
					TBattle.Instance.CloseOtherRoleLinkSkillSwitch (iMemberType);
				} else if (tData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_EQUALLY) {
					TBattle.Instance.ReverAtk ();
				}
				tData.e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.NONE;
			}
		} else if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND) {
			if (tData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND && tTarget != null && tTarget.e_Member == iMemberType) {
				if (tData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_FOCUS) {
					TBattle.Instance.CloseOtherRoleLinkSkillSwitch (iMemberType);
				} else if (tData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_EQUALLY) {
					TBattle.Instance.ReverAtk ();
				}
				tData.e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.NONE;
			}
		} else if (iTimeMode == TGlobalEnum.TIME_MODE.ROUND) {
			if (tData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.ROUND) {
				// Each ROUND call spends one round: a parameter of 2 goes to 1 and then 0. On that
				// second call the type resets to NONE without the undo calls that the switch
				// branches make. The parameter keeps dropping on later ROUND calls.
				tData.PassiveSwitchTimeParameter--;
				if (tData.PassiveSwitchTimeParameter <= 0) {
					tData.e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.NONE;
				}
			}
		} else {
			TDebug.Error ("Check Attack Damage Transfer is Error");
		}
	}
	
	/// <summary>
	/// Ends an extra-recover effect for the member of iMemberType, using the member's own
	/// PassiveSwitch settings. SWITCH_CONDITION also needs the member's parameter to equal
	/// iTimeParameter. When a branch matches, the recover type becomes NONE and the extra-recover
	/// display is hidden.
	/// </summary>
	public void CheckExtraRecoverTransfer (TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, int iTimeParameter)
	{
		TBattleMember tTarget = TBattle.Instance.GetMember (iMemberType) as TBattleMember;
		if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_CONDITION) {
			if (tTarget != null && tTarget.BattleRoleData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.SWITCH_CONDITION && tTarget.BattleRoleData.PassiveSwitchTimeParameter == iTimeParameter && tTarget.e_Member == iMemberType) {
				tTarget.BattleRoleData.e_Extra_Recorver_Type = TGlobalEnum.EXTRA_RECORVER_TYPE.NONE;
				TExtraRecoverBank.Instance.ShowExtraRecover (false);
			}
		} else if (iTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND) {
			if (tTarget != null && tTarget.BattleRoleData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.SWITCH_ROUND && tTarget.e_Member == iMemberType) {
				tTarget.BattleRoleData.e_Extra_Recorver_Type = TGlobalEnum.EXTRA_RECORVER_TYPE.NONE;
				TExtraRecoverBank.Instance.ShowExtraRecover (false);
			}
		} else if (iTimeMode == TGlobalEnum.TIME_MODE.ROUND) {
			if (tTarget != null && tTarget.BattleRoleData.PassiveSwitchTimeMode == TGlobalEnum.TIME_MODE.ROUND) {
			}
		} else {
			TDebug.Error ("Check Extra Recover Transfer is Error");
		}
	}
	
	/// <summary>
	/// Advances one tick for buffs of iTimeMode only: each loses one from TimesLeft, those at zero
	/// or below are removed, and the rest feed two totals that choose the icon. tMaxTime is the
	/// largest post-decrement TimesLeft among matched buffs, including expired ones, and never
	/// below 0.
	/// </summary>
	public void TimePassed (TGlobalEnum.TIME_MODE iTimeMode)
	{
		int tMaxTime = 0;
		
		int tAddSubSum = 0;
		for (int tI = 0; tI < m_AddSubBuffList.Count; tI++) {
			if (m_AddSubBuffList [tI].TimeMode == iTimeMode) {
				m_AddSubBuffList [tI].TimesLeft--;
				TDebug.Log ("[addsub buff]" + m_AddSubBuffList [tI].GetOriginalValue () + "," + m_AddSubBuffList [tI].TimeMode + "," + m_AddSubBuffList [tI].TimesLeft + " left");
				if (m_AddSubBuffList [tI].TimesLeft <= 0) {
					m_TempAddSubBuffList.Add (m_AddSubBuffList [tI]);
				} else {
					tAddSubSum = tAddSubSum + m_AddSubBuffList [tI].GetValue ();
				}
				if (tMaxTime < m_AddSubBuffList [tI].TimesLeft) {
					tMaxTime = m_AddSubBuffList [tI].TimesLeft;
				}
			}
		}
		for (int tI = 0; tI < m_TempAddSubBuffList.Count; tI++) {
			m_AddSubBuffList.Remove (m_TempAddSubBuffList [tI]);
		}
		m_TempAddSubBuffList.Clear ();		
		
		// Surviving multiply buffs are combined as a product scaled by TGlobal.s_ThousandBase,
		// with integer division after each step. Buffs at 1.2× and 0.9× the base give 1.08× the
		// base, so a total above, below or equal to the base means up, down or neutral.
		int tMultiSum = TGlobal.s_ThousandBase;
		for (int tI = 0; tI < m_MultiBuffList.Count; tI++) {
			if (m_MultiBuffList [tI].TimeMode == iTimeMode) {
				m_MultiBuffList [tI].TimesLeft--;
				TDebug.Log ("[multi buff]" + m_MultiBuffList [tI].GetOriginalValue () + "," + m_MultiBuffList [tI].TimeMode + "," + m_MultiBuffList [tI].TimesLeft + " left");
				if (m_MultiBuffList [tI].TimesLeft <= 0) {
					m_TempMultiBuffList.Add (m_MultiBuffList [tI]);
				} else {
					tMultiSum = tMultiSum * m_MultiBuffList [tI].GetValue () / TGlobal.s_ThousandBase;
				}
				if (tMaxTime < m_MultiBuffList [tI].TimesLeft) {
					tMaxTime = m_MultiBuffList [tI].TimesLeft;
				}
			}
		}
		for (int tI = 0; tI < m_TempMultiBuffList.Count; tI++) {
			m_MultiBuffList.Remove (m_TempMultiBuffList [tI]);
		}
		m_TempMultiBuffList.Clear ();
		
		// The multiply total decides first, and the add/sub sign decides only when that total
		// equals the base. When both are neutral, including when no buff of this mode matched,
		// both the up and the down icons are sent. Player-side icons go to the team agent,
		// enemy-side icons go to the role, and DEF icons are sent for enemies only.
		if (e_PropertyType == TGlobalEnum.BATTLE_PROPERTY.TARGET_NUMBER_TYPE) { //Fan Attack
			TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATTACK_ALL, tMaxTime, Time.frameCount);
		} else if (e_PropertyType == TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE) { //SnipeBufferS1
			m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ADDICT, tMaxTime, Time.frameCount);
		} else if (e_PropertyType == TGlobalEnum.BATTLE_PROPERTY.ATK) { //Atk
			if (m_Role.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER) {
				if (tMultiSum > TGlobal.s_ThousandBase) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_UP, tMaxTime, Time.frameCount);
				} else if (tMultiSum < TGlobal.s_ThousandBase) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_DOWN, tMaxTime, Time.frameCount);
				}  else if (tAddSubSum > 0) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_UP, tMaxTime, Time.frameCount);
				} else if (tAddSubSum < 0) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_DOWN, tMaxTime, Time.frameCount);
				} else {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_UP, tMaxTime, Time.frameCount);
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_DOWN, tMaxTime, Time.frameCount);
				}
			} else if (m_Role.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY) {
				if (tMultiSum > TGlobal.s_ThousandBase) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_UP, tMaxTime, Time.frameCount);
				} else if (tMultiSum < TGlobal.s_ThousandBase) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_DOWN, tMaxTime, Time.frameCount);
				} else if (tAddSubSum > 0) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_UP, tMaxTime, Time.frameCount);
				} else if (tAddSubSum < 0) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_DOWN, tMaxTime, Time.frameCount);
				}else {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_UP, tMaxTime, Time.frameCount);
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.ATK_DOWN, tMaxTime, Time.frameCount);
				}
			}
		} else if (e_PropertyType == TGlobalEnum.BATTLE_PROPERTY.DAMAGED) { //Name injury
			if (m_Role.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.PLAYER) {
				if (tMultiSum > TGlobal.s_ThousandBase) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_UP, tMaxTime, Time.frameCount);
				} else if (tMultiSum < TGlobal.s_ThousandBase) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, tMaxTime, Time.frameCount);
				}else if (tAddSubSum > 0) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_UP, tMaxTime, Time.frameCount);
				} else if (tAddSubSum < 0) {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, tMaxTime, Time.frameCount);
				} else {
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_UP, tMaxTime, Time.frameCount);
					TTeamBuffAgent.Instance.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, tMaxTime, Time.frameCount);
				}
			} else if (m_Role.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY) {
				if (tMultiSum > TGlobal.s_ThousandBase) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_UP, tMaxTime, Time.frameCount);
				} else if (tMultiSum < TGlobal.s_ThousandBase) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, tMaxTime, Time.frameCount);
				} else if (tAddSubSum > 0) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_UP, tMaxTime, Time.frameCount);
				} else if (tAddSubSum < 0) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, tMaxTime, Time.frameCount);
				} else {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_UP, tMaxTime, Time.frameCount);
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DAMAGED_DOWN, tMaxTime, Time.frameCount);
				}
			}
		} else if (e_PropertyType == TGlobalEnum.BATTLE_PROPERTY.DEF) { //Def
			if (m_Role.BattleRoleData.e_AttackSide == TGlobalEnum.ATTACK_SIDE.ENEMY) {
				if (tMultiSum > TGlobal.s_ThousandBase) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DEF_UP, tMaxTime, Time.frameCount);
				} else if (tMultiSum < TGlobal.s_ThousandBase) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DEF_DOWN, tMaxTime, Time.frameCount);
				} else if (tAddSubSum > 0) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DEF_UP, tMaxTime, Time.frameCount);
				} else if (tAddSubSum < 0) {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DEF_DOWN, tMaxTime, Time.frameCount);
				} else {
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DEF_UP, tMaxTime, Time.frameCount);
					m_Role.ShowBuff (TGlobalEnum.BUFF_TYPE.DEF_DOWN, tMaxTime, Time.frameCount);
				}
			}
		}
	}
	
	//Battle Restore
	public void GatherDataForSnapshot (string iMemberType)
	{
		// Every key ends in "<property>_<member>", so one store can hold each stat of each member;
		// restoring needs the same property and member string.
		string tPreName = e_PropertyType.ToString () + "_" + iMemberType;
		PlayerPrefs.SetInt ("PropertyType_" + tPreName, (int)e_PropertyType);
		PlayerPrefs.SetInt ("Value_" + tPreName, m_Value);
		
		// Each buff writes its own fields under this prefix plus "_<index>", for example
		// "BuffCategory_AddSub_ATK_<member>_0" for the first add/sub buff of ATK.
		PlayerPrefs.SetInt ("BuffCategory_AddSub_" + tPreName, (int)TGlobalEnum.BUFF_CATEGORY.ADDSUB);
		int tCount = m_AddSubBuffList.Count;
		PlayerPrefs.SetInt ("BuffCategory_AddSub_Count_" + tPreName, m_AddSubBuffList.Count);
		for (int tI = 0; tI < tCount; tI++) {
			m_AddSubBuffList [tI].GatherDataForSnapshot ("BuffCategory_AddSub_" + tPreName + "_" + tI.ToString ());
		}
		
		PlayerPrefs.SetInt ("BuffCategory_Multiply_" + tPreName, (int)TGlobalEnum.BUFF_CATEGORY.MULTIPLY);
		tCount = m_MultiBuffList.Count;
		PlayerPrefs.SetInt ("BuffCategory_Multiply_Count_" + tPreName, m_MultiBuffList.Count);
		for (int tI = 0; tI < tCount; tI++) {
			m_MultiBuffList [tI].GatherDataForSnapshot ("BuffCategory_Multiply_" + tPreName + "_" + tI.ToString ());
		}
	}
	
	/// <summary>
	/// Binary layout, read back in the same order by the stream overload of
	/// RestoreDataFromSnapshot: a property byte and an Int32 base value, then for add/sub and
	/// multiply in turn a category byte, an Int32 count and that many buff records.
	/// </summary>
	public void GatherDataForSnapshot (System.IO.BinaryWriter iBW)
	{
		iBW.Write((byte)e_PropertyType);
		iBW.Write(m_Value);
		
		iBW.Write((byte)TGlobalEnum.BUFF_CATEGORY.ADDSUB);
		int tCount = m_AddSubBuffList.Count;
		iBW.Write(tCount);
		for (int tI = 0; tI < tCount; tI++) {
			m_AddSubBuffList [tI].GatherDataForSnapshot (iBW);
		}
		
		iBW.Write((byte)TGlobalEnum.BUFF_CATEGORY.MULTIPLY);
		tCount = m_MultiBuffList.Count;
		iBW.Write(tCount);
		for (int tI = 0; tI < tCount; tI++) {
			m_MultiBuffList [tI].GatherDataForSnapshot (iBW);
		}
	}
	
	public void RestoreDataFromSnapshot (TGlobalEnum.BATTLE_PROPERTY iProperty, string iMemberType)
	{
		string tPreName = iProperty.ToString () + "_" + iMemberType;
		// The stored type, not iProperty, ends up in e_PropertyType; PlayerPrefs.GetInt returns 0
		// for a missing key, which also makes the counts 0.
		e_PropertyType = (TGlobalEnum.BATTLE_PROPERTY)PlayerPrefs.GetInt ("PropertyType_" + tPreName);
		m_Value = PlayerPrefs.GetInt ("Value_" + tPreName);
		
		TGlobalEnum.BUFF_CATEGORY tBuffCategory = (TGlobalEnum.BUFF_CATEGORY)PlayerPrefs.GetInt ("BuffCategory_AddSub_" + tPreName);
		int tCount = PlayerPrefs.GetInt ("BuffCategory_AddSub_Count_" + tPreName);
		// Restored buffs are appended to whatever the lists already hold.
		RestoreBuff (tBuffCategory, tCount, "BuffCategory_AddSub_" + tPreName + "_");
		
		tBuffCategory = (TGlobalEnum.BUFF_CATEGORY)PlayerPrefs.GetInt ("BuffCategory_Multiply_" + tPreName);
		tCount = PlayerPrefs.GetInt ("BuffCategory_Multiply_Count_" + tPreName);
		RestoreBuff (tBuffCategory, tCount, "BuffCategory_Multiply_" + tPreName + "_");
	}
	
	public void RestoreDataFromSnapshot (System.IO.BinaryReader iBR)
	{
		e_PropertyType = (TGlobalEnum.BATTLE_PROPERTY)iBR.ReadByte();
		m_Value = iBR.ReadInt32();
		
		// The stored category byte, not the block's position, decides which buff class is rebuilt,
		// and AddBuff then files each buff by its runtime type.
		TGlobalEnum.BUFF_CATEGORY tBuffCategory = (TGlobalEnum.BUFF_CATEGORY)iBR.ReadByte();
		int tCount = iBR.ReadInt32();
		RestoreBuff (tBuffCategory, tCount, iBR);
		
		tBuffCategory = (TGlobalEnum.BUFF_CATEGORY)iBR.ReadByte();
		tCount = iBR.ReadInt32();
		RestoreBuff (tBuffCategory, tCount, iBR);
	}
	
	/// <summary>
	/// Buffs saved with TIME_MODE.MAX are read but not added back.
	/// </summary>
	protected void RestoreBuff (TGlobalEnum.BUFF_CATEGORY iBuffCategory, int iCount, string iName)
	{
		// Builds one fresh buff for each saved index from 0 to iCount-1, picking the concrete
		// class from the stored category.
		for (int tI = 0; tI < iCount; tI++) {
			TPropertyBase tBuff = null;
			if (iBuffCategory == TGlobalEnum.BUFF_CATEGORY.ADDSUB) {
				tBuff = ScriptableObject.CreateInstance<TAddSubProperty> ();
			} else if (iBuffCategory == TGlobalEnum.BUFF_CATEGORY.MULTIPLY) {
				tBuff = ScriptableObject.CreateInstance<TMultiProperty> ();
			}
			
			tBuff.RestoreDataFromSnapshot (iName + tI.ToString ());
			if (tBuff.TimeMode != TGlobalEnum.TIME_MODE.MAX) {
				AddBuff (tBuff);
			}
		}
	}
	
	protected void RestoreBuff (TGlobalEnum.BUFF_CATEGORY iBuffCategory, int iCount, System.IO.BinaryReader iBR)
	{
		for (int tI = 0; tI < iCount; tI++) {
			TPropertyBase tBuff = null;
			if (iBuffCategory == TGlobalEnum.BUFF_CATEGORY.ADDSUB) {
				tBuff = ScriptableObject.CreateInstance<TAddSubProperty> ();
			} else if (iBuffCategory == TGlobalEnum.BUFF_CATEGORY.MULTIPLY) {
				tBuff = ScriptableObject.CreateInstance<TMultiProperty> ();
			}
			
			// Each record is read in full before the MAX check, so skipping a MAX buff still
			// leaves the stream at the start of the next record.
			tBuff.RestoreDataFromSnapshot (iBR);
			if (tBuff.TimeMode != TGlobalEnum.TIME_MODE.MAX) {
				AddBuff (tBuff);
			}
		}
	}
}
