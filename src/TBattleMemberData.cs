/*
 * Holds the battle stats of one player-side member. Initialize copies the member record and role
 * template, then BaseValuePlus derives HP, attack and action rounds adjusted for the current
 * compete mode. Every other stat becomes its own TBattleProperty, created through
 * ScriptableObject.CreateInstance and tagged with the owning role and its BATTLE_PROPERTY type.
 * AddBuff, RemoveBuff, GetValue and GetBattleProperty route a BATTLE_PROPERTY value to the
 * matching property, while CheckBuff and SwitchClose pass timing events to a fixed subset of
 * properties. Snapshots split the state: most of it goes through a binary stream in a fixed order
 * that restore must mirror, and some goes to PlayerPrefs keys suffixed with the member type name.
 */
using System.IO;
using UnityEngine;

public class TBattleMemberData : TBattleRoleData {
	/// <summary>
	/// Per-player member record; supplies the raw HP, attack and base attack, the skill level, and
	/// every field written by GatherBaseDataForSnapshot.
	/// </summary>
	protected TPlayerData.TMember m_Member = null;
	/// <summary>
	/// Role template; supplies the attribute, rune, action round count and active skill ID read
	/// during Initialize.
	/// </summary>
	protected TRoleDataCenter.TRoleData m_RoleData = null;
	// Temporary value on battle.
	protected TBattleProperty m_BaseAtkProperty = null;

	public TBattleMemberData() {}

	/// <summary>
	/// Must run before any other member, since every property field is created here or in
	/// BaseValuePlus and the other methods dereference them without null checks.
	/// </summary>
	public void	Initialize(TBattleRoleBase iRole, TPlayerData.TMember  iMember, TRoleDataCenter.TRoleData iRoleData) {
		
		m_Role = iRole;
		m_Member = iMember;
		m_RoleData = iRoleData;

		// e_Attribute has to be set before BaseValuePlus runs, because the compete-mode bonus
		// check there reads it.
		e_Attribute = (TGlobalEnum.ATTRIBUTE_TYPE) m_RoleData.Property1;
		e_Symbol = (TGlobalEnum.SYMBOL_TYPE) m_RoleData.Rune1;
		e_AttackSide = TGlobalEnum.ATTACK_SIDE.PLAYER;
		e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.NONE;
		e_Extra_Recorver_Type = TGlobalEnum.EXTRA_RECORVER_TYPE.NONE;
		m_SkillSwitch = false;
		// These switch fields are saved to and restored from PlayerPrefs, so their starting values
		// only hold until a snapshot is restored.
		m_CloseSwitchRound = -1;
		m_PassiveSwitchTimeMode = TGlobalEnum.TIME_MODE.MAX;
		m_PassiveSwitchTimeParameter = 3;
		
		// Creates the HP, ATK and ACT_ROUND properties; it reads m_Member and m_RoleData, so it
		// must come after they are assigned above.
		BaseValuePlus();

		m_DefProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_DefProperty.SetValue(0);
		m_DefProperty.m_Role = m_Role;
		m_DefProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DEF;

		m_CriticalProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// Critical starts from the shared TFormula base, while defence, damaged and damage start
		// at 0 and change only through buffs.
		m_CriticalProperty.SetValue(TFormula.Instance.m_CriticalBase);
		m_CriticalProperty.m_Role = m_Role;
		m_CriticalProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CRITICAL;

		m_BeDamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_BeDamageProperty.SetValue(0);
		m_BeDamageProperty.m_Role = m_Role;
		m_BeDamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DAMAGED;

		m_DamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_DamageProperty.SetValue(0);
		m_DamageProperty.m_Role = m_Role;
		m_DamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DAMAGE;

		// Skill cooldown drops by LVMode for each skill level above 1. For example, InitialCD 10,
		// skill level 3 and LVMode 2 give 10 - (3-1)*2 = 6.
		TSkillDataCenter.TSkillData tSkill1 = TSkillDataCenter.Instance.GetData(m_RoleData.ActiveSkillID);
		m_SkillCDProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		TBattleMember tMe = m_Role as TBattleMember;
		// With no skill data for the role's active skill ID, the cooldown is set to -1.
		if (tSkill1 == null) {
			m_SkillCDProperty.SetValue(-1);
		} else if (tMe.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND) {
			// A friend member takes its skill level from the globally selected battle friend
			// rather than from iMember.
			m_SkillCDProperty.SetValue(tSkill1.InitialCD - (TGlobal.s_SelectBattleFriend.m_SkillLevel - 1) * tSkill1.LVMode);
		} else {
			m_SkillCDProperty.SetValue(tSkill1.InitialCD - (iMember.m_SkillLevel - 1) * tSkill1.LVMode);
		}
		m_SkillCDProperty.m_Role = m_Role;
		m_SkillCDProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD;

		m_DynamicAtkAmpProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// This property starts at 1000, unlike the neighbouring zero-based properties.
		m_DynamicAtkAmpProperty.SetValue(1000);
		m_DynamicAtkAmpProperty.m_Role = m_Role;
		m_DynamicAtkAmpProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DYNAMIC_ATK_AMP;

		m_TargetNumberTypeProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_TargetNumberTypeProperty.SetValue(0);
		m_TargetNumberTypeProperty.m_Role = m_Role;
		m_TargetNumberTypeProperty.Type = TGlobalEnum.BATTLE_PROPERTY.TARGET_NUMBER_TYPE;

		m_BaseAtkProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// Base attack comes straight from the member record, with none of the compete-mode scaling
		// applied to ATK in BaseValuePlus.
		m_BaseAtkProperty.SetValue(m_Member.m_BaseAtk);
		m_BaseAtkProperty.m_Role = m_Role;
		m_BaseAtkProperty.Type = TGlobalEnum.BATTLE_PROPERTY.BASE_ATK;

		m_CriticalDamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_CriticalDamageProperty.SetValue(0);
		m_CriticalDamageProperty.m_Role = m_Role;
		m_CriticalDamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE;

		m_SingleComboProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// The TFormula combo factors are cast to int, so any fractional part is truncated before
		// it is stored.
		m_SingleComboProperty.SetValue((int)TFormula.Instance.m_ComboFactor);
		m_SingleComboProperty.m_Role = m_Role;
		m_SingleComboProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO;

		m_AllComboProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_AllComboProperty.SetValue((int)TFormula.Instance.m_TotalComboFactor);
		m_AllComboProperty.m_Role = m_Role;
		m_AllComboProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO;

		m_AtkTransferProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_AtkTransferProperty.SetValue(0);
		m_AtkTransferProperty.m_Role = m_Role;
		m_AtkTransferProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER;

		m_ExtraRecorverProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_ExtraRecorverProperty.SetValue(0);
		m_ExtraRecorverProperty.m_Role = m_Role;
		m_ExtraRecorverProperty.Type = TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER;

		m_NormalAttackTimesProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// Both cast-count properties start at 1.
		m_NormalAttackTimesProperty.SetValue(1);
		m_NormalAttackTimesProperty.m_Role = m_Role;
		m_NormalAttackTimesProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK;

		m_SkillCastTimesProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_SkillCastTimesProperty.SetValue(1);
		m_SkillCastTimesProperty.m_Role = m_Role;
		m_SkillCastTimesProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL;
	}

	/// <summary>
	/// Builds HP, ATK and ACT_ROUND from the member and role data, applying the compete-mode rules
	/// first. Integer division is used throughout, so odd values round down.
	/// </summary>
	protected void BaseValuePlus() {
		int iHP = m_Member.m_HP;
		int iAtk = m_Member.m_Atk;
		int iRound = m_RoleData.ActionRound;

		bool tIsLucky = false;
		// The lucky check is made only outside normal mode, so in normal mode neither stat gets
		// the 1.5x bonus.
		if (TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL) {
			tIsLucky = TFormula.CompeteWeekPlus(e_Attribute);
		}
		// Lucky adds half again, rounded down. For example, HP 7 becomes 7 + 3 = 10 and attack
		// 1000 becomes 1500.
		if (tIsLucky) {
			iHP = iHP + iHP/2;
			iAtk = iAtk + iAtk/2;
		}

		// Compete Mode be here.
		if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.HOLD) {
			// These mode adjustments apply on top of the lucky bonus. A lucky member in HOLD with
			// HP 1000 ends with (1000 + 500) * 2 = 3000.
			iHP *= 2;
		} else if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.WISDOM) {
			iAtk *= 2;
		} else if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.STORM) {
			iAtk *= 2;
			// STORM fixes the action round count at 1, whatever ActionRound the role data holds.
			iRound = 1;
		} else if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT) {
			// SURMOUNT uses the already-adjusted HP. For example, lucky HP 1500 and attack 1500
			// give an attack of 1500 + 750 = 2250.
			iAtk += iHP/2;
		}

		m_HPProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_HPProperty.SetValue(iHP);
		m_HPProperty.m_Role = m_Role;
		m_HPProperty.Type = TGlobalEnum.BATTLE_PROPERTY.HP;

		m_AtkProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_AtkProperty.SetValue(iAtk);
		m_AtkProperty.m_Role = m_Role;
		m_AtkProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ATK;

		m_CDProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_CDProperty.SetValue(iRound);
		m_CDProperty.m_Role = m_Role;
		m_CDProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND;
	}

	/// <summary>
	/// A null buff is ignored, and a type with no case below is dropped without effect.
	/// </summary>
	public override void AddBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPropertyBase iBuff) {
		if(iBuff == null) {
			return;
		}
		
		switch(iType) {
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			m_HPProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ATK:
			m_AtkProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.BASE_ATK:
			m_BaseAtkProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
			m_CDProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
			m_SkillCDProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DEF:
			m_DefProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			m_BeDamageProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGE:
			m_DamageProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL:
			m_CriticalProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DYNAMIC_ATK_AMP:
			m_DynamicAtkAmpProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.TARGET_NUMBER_TYPE:
			m_TargetNumberTypeProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE:
			m_CriticalDamageProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO:
			m_SingleComboProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO:
			m_AllComboProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
			m_AtkTransferProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			m_ExtraRecorverProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK:
			m_NormalAttackTimesProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
			m_SkillCastTimesProperty.AddBuff(iBuff);
			break;
		}
	}
	
	/// <summary>
	/// Removes the buffs linked to iOwner from one property only. A null owner or a type without a
	/// case here does nothing.
	/// </summary>
	public override void RemoveBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPassiveBase iOwner) {
		if(iOwner == null) {
			return;
		}
		
		switch(iType) {
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			m_HPProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ATK:
			m_AtkProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
			m_CDProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
			m_SkillCDProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DEF:
			m_DefProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			m_BeDamageProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGE:
			m_DamageProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL:
			m_CriticalProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE:
			m_CriticalDamageProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO:
			m_SingleComboProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO:
			m_AllComboProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
			m_AtkTransferProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			m_ExtraRecorverProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK:
			m_NormalAttackTimesProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
			m_SkillCastTimesProperty.RemoveBuff(iOwner);
			break;
		}
	}
	
	/// <summary>
	/// Removes iOwner's buffs from the properties listed below in a single call, so a passive can
	/// be cleared without naming each stat.
	/// </summary>
	public override void RemoveBuff(TPassiveBase iOwner) {
		if(iOwner == null) {
			return;
		}
		
		m_HPProperty.RemoveBuff(iOwner);
		m_AtkProperty.RemoveBuff(iOwner);
		m_CDProperty.RemoveBuff(iOwner);
		m_SkillCDProperty.RemoveBuff(iOwner);
		m_DefProperty.RemoveBuff(iOwner);
		m_BeDamageProperty.RemoveBuff(iOwner);
		m_DamageProperty.RemoveBuff(iOwner);
		m_CriticalProperty.RemoveBuff(iOwner);
		m_AtkTransferProperty.RemoveBuff(iOwner);
		m_ExtraRecorverProperty.RemoveBuff(iOwner);
		m_NormalAttackTimesProperty.RemoveBuff(iOwner);
		m_SkillCastTimesProperty.RemoveBuff(iOwner);
	}
	
	/// <summary>
	/// Returns the property's current value after its own buffs are applied.
	/// </summary>
	public override int GetValue(TGlobalEnum.BATTLE_PROPERTY iType) {
		switch(iType) {
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			return m_HPProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.BASE_ATK:
			return m_BaseAtkProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.ATK:
			return m_AtkProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
			return m_CDProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
			return m_SkillCDProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.DEF:
			return m_DefProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			return m_BeDamageProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGE:
			return m_DamageProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL:
			return m_CriticalProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.DYNAMIC_ATK_AMP:
			return m_DynamicAtkAmpProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.TARGET_NUMBER_TYPE:
			return m_TargetNumberTypeProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE:
			return m_CriticalDamageProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO:
			return m_SingleComboProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO:
			return m_AllComboProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
			return m_AtkTransferProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			return m_ExtraRecorverProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK:
			return m_NormalAttackTimesProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
			return m_SkillCastTimesProperty.GetValue();
		// Types without a property here read as 0, which callers cannot tell apart from a real
		// zero value.
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Returns the live property object, so changes made through it affect this member directly.
	/// </summary>
	public override TBattleProperty GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY iType) {
		switch(iType) {
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			return m_HPProperty;
		case TGlobalEnum.BATTLE_PROPERTY.ATK:
			return m_AtkProperty;
		case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
			return m_CDProperty;
		case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
			return m_SkillCDProperty;
		case TGlobalEnum.BATTLE_PROPERTY.DEF:
			return m_DefProperty;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			return m_BeDamageProperty;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGE:
			return m_DamageProperty;
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL:
			return m_CriticalProperty;
		case TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE:
			return m_CriticalDamageProperty;
		case TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO:
			return m_SingleComboProperty;
		case TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO:
			return m_AllComboProperty;
		case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
			return m_AtkTransferProperty;
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			return m_ExtraRecorverProperty;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK:
			return m_NormalAttackTimesProperty;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
			return m_SkillCastTimesProperty;
		}
		// Any type without a case above yields null, so callers must check the result before using
		// it.
		return null;
	}
	
	/// <summary>
	/// Only these five properties are advanced by time here; buffs on the other properties are not
	/// aged by this call.
	/// </summary>
	public override void CheckBuff(TGlobalEnum.TIME_MODE iTimeMode) {
		m_AtkProperty.TimePassed(iTimeMode);
		m_BaseAtkProperty.TimePassed(iTimeMode);
		m_DynamicAtkAmpProperty.TimePassed(iTimeMode);
		m_TargetNumberTypeProperty.TimePassed(iTimeMode);
		m_AtkTransferProperty.TimePassed(iTimeMode);
	}

	/// <summary>
	/// Passes the switch-close event with its member type and timing on to the listed properties.
	/// </summary>
	public override void SwitchClose(TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, int iTimeParameter) {
		m_AtkProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_BaseAtkProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_DynamicAtkAmpProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_TargetNumberTypeProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_CriticalDamageProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_ExtraRecorverProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_NormalAttackTimesProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_SkillCastTimesProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		// The attack-transfer check also receives the owning role, which the other calls here do
		// not get.
		m_AtkTransferProperty.CheckAttackDamageTransfer(iMemberType, iTimeMode, iTimeParameter, m_Role);
		m_ExtraRecorverProperty.CheckExtraRecoverTransfer(iMemberType, iTimeMode, iTimeParameter);
	}

	/// <summary>
	/// Returns the raw member attack. Neither the lucky and compete-mode scaling nor any ATK buff
	/// is included, so it can differ from GetValue(ATK).
	/// </summary>
	public override int GetAtkValue() {
		return m_Member.m_Atk;
	}

	/// <summary>
	/// Writes the member record fields in a fixed order and with fixed types, which any reader of
	/// this block has to follow exactly.
	/// </summary>
	public override void GatherBaseDataForSnapshot(BinaryWriter iBW) {
		iBW.Write(m_Member.m_RoleID);
		iBW.Write(m_Member.m_DataIndex);
		iBW.Write(m_Member.m_Level);
		iBW.Write(m_Member.m_HP);
		iBW.Write(m_Member.m_Atk);
		iBW.Write(m_Member.m_BaseAtk);
		iBW.Write(m_Member.m_EXP);
		// The status is narrowed to one byte, so only one byte is written for it.
		iBW.Write((byte) m_Member.e_Status);
		iBW.Write(m_Member.m_SerialNumber);
		iBW.Write(m_Member.m_SkillLevel);
	}

	// Temporary value snapshot.
	public override void GatherDataForSnapshot(BinaryWriter iBW) {
		// Each property writes in this order, and RestoreDataFromSnapshot reads back in the same
		// sequence. Reordering or adding an entry on one side only would misalign the stream.
		m_HPProperty.GatherDataForSnapshot(iBW);
		m_AtkProperty.GatherDataForSnapshot(iBW);
		m_DefProperty.GatherDataForSnapshot(iBW);
		m_CriticalProperty.GatherDataForSnapshot(iBW);
		m_BeDamageProperty.GatherDataForSnapshot(iBW);
		m_DamageProperty.GatherDataForSnapshot(iBW);
		m_SkillCDProperty.GatherDataForSnapshot(iBW);
		m_CDProperty.GatherDataForSnapshot(iBW);
		m_DynamicAtkAmpProperty.GatherDataForSnapshot(iBW);
		m_TargetNumberTypeProperty.GatherDataForSnapshot(iBW);
		m_BaseAtkProperty.GatherDataForSnapshot(iBW);
		// The two cooldown counters follow the property data and are read back with ReadInt32 on
		// restore.
		iBW.Write(m_ColdDownValue);
		iBW.Write(m_SkillOneCDValue);
		// MAX marks a role that is not a TBattleMember; in that case the PlayerPrefs part below is
		// skipped.
		TGlobalEnum.MEMBER_TYPE tMemberType = TGlobalEnum.MEMBER_TYPE.MAX;
		TBattleMember tMe = m_Role as TBattleMember;
		if (tMe != null) {
			tMemberType = tMe.e_Member;
		}
		
		// Looks like no use for normal member.
		if(tMemberType == TGlobalEnum.MEMBER_TYPE.MAX) {
			return;
		}

		// Keys are suffixed with the member type's enum name, so with a type of MEMBER_FRIEND the
		// switch flag is stored under "SkillSwitch_MEMBER_FRIEND".
		PlayerPrefs.SetInt("AttackDamageTransform_" + tMemberType.ToString(), (int) e_Attack_Damage_Type);
		PlayerPrefs.SetInt("AttackDamageUseMember_" + tMemberType.ToString(), (int) e_Attack_Damage_Use_Member);
		PlayerPrefs.SetInt("ExtraRecorverType_" + tMemberType.ToString(), (int) e_Extra_Recorver_Type);
		m_CriticalDamageProperty.GatherDataForSnapshot(tMemberType.ToString());
		m_SingleComboProperty.GatherDataForSnapshot(tMemberType.ToString());
		m_AllComboProperty.GatherDataForSnapshot(tMemberType.ToString());
		m_AtkTransferProperty.GatherDataForSnapshot(tMemberType.ToString());
		m_ExtraRecorverProperty.GatherDataForSnapshot(tMemberType.ToString());
		m_NormalAttackTimesProperty.GatherDataForSnapshot(tMemberType.ToString());
		m_SkillCastTimesProperty.GatherDataForSnapshot(tMemberType.ToString());
		// The boolean is stored as 1 or 0, because PlayerPrefs keeps ints here.
		if (m_SkillSwitch) {
			PlayerPrefs.SetInt("SkillSwitch_" + tMemberType.ToString(), 1);
		} else {
			PlayerPrefs.SetInt("SkillSwitch_" + tMemberType.ToString(), 0);
		}
		PlayerPrefs.SetInt("CloseSwitchRound_" + tMemberType.ToString(), m_CloseSwitchRound);
		PlayerPrefs.SetInt("PassiveSwitchTimeMode_" + tMemberType.ToString(), (int)m_PassiveSwitchTimeMode);
		PlayerPrefs.SetInt("PassiveSwitchTimeParameter_" + tMemberType.ToString(), m_PassiveSwitchTimeParameter);
	}
	
	/// <summary>
	/// Reads the binary stream in exactly the order GatherDataForSnapshot wrote it, then reloads
	/// the member-type keyed values from PlayerPrefs.
	/// </summary>
	public override void RestoreDataFromSnapshot(BinaryReader iBR) {
		m_HPProperty.RestoreDataFromSnapshot(iBR);
		m_AtkProperty.RestoreDataFromSnapshot(iBR);
		m_DefProperty.RestoreDataFromSnapshot(iBR);
		m_CriticalProperty.RestoreDataFromSnapshot(iBR);
		m_BeDamageProperty.RestoreDataFromSnapshot(iBR);
		m_DamageProperty.RestoreDataFromSnapshot(iBR);
		m_SkillCDProperty.RestoreDataFromSnapshot(iBR);
		m_CDProperty.RestoreDataFromSnapshot(iBR);
		m_DynamicAtkAmpProperty.RestoreDataFromSnapshot(iBR);
		m_TargetNumberTypeProperty.RestoreDataFromSnapshot(iBR);
		m_BaseAtkProperty.RestoreDataFromSnapshot(iBR);
		// These two reads must stay last among the stream reads, matching the two writes that
		// follow the properties in GatherDataForSnapshot.
		m_ColdDownValue = iBR.ReadInt32();
		m_SkillOneCDValue = iBR.ReadInt32();

		TGlobalEnum.MEMBER_TYPE tMemberType = TGlobalEnum.MEMBER_TYPE.MAX;
		TBattleMember tMe = m_Role as TBattleMember;
		if (tMe != null) {
			tMemberType = tMe.e_Member;
		}
		
		// Looks like no use for normal member.
		if(tMemberType == TGlobalEnum.MEMBER_TYPE.MAX) {
			return;
		}

		// PlayerPrefs.GetInt returns 0 for a key that was never set. Restoring without an earlier
		// save therefore gives enum value 0 here rather than the values Initialize assigned.
		e_Attack_Damage_Type = (TGlobalEnum.ATTACK_DAMAGE_TRANSFORM) PlayerPrefs.GetInt("AttackDamageTransform_" + tMemberType.ToString());
		e_Attack_Damage_Use_Member = (TGlobalEnum.MEMBER_TYPE) PlayerPrefs.GetInt("AttackDamageUseMember_" + tMemberType.ToString());
		e_Extra_Recorver_Type = (TGlobalEnum.EXTRA_RECORVER_TYPE) PlayerPrefs.GetInt("ExtraRecorverType_" + tMemberType.ToString());
		m_CriticalDamageProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.CRITICAL_DAMAGE, tMemberType.ToString());
		m_SingleComboProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.SINGLE_COMBO, tMemberType.ToString());
		m_AllComboProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.ALL_COMBO, tMemberType.ToString());
		m_AtkTransferProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER, tMemberType.ToString());
		m_ExtraRecorverProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER, tMemberType.ToString());
		m_NormalAttackTimesProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK, tMemberType.ToString());
		m_SkillCastTimesProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL, tMemberType.ToString());
		// Only a stored 1 turns the switch on; 0, a missing key or any other value leaves it off.
		int tDataInt = PlayerPrefs.GetInt("SkillSwitch_" + tMemberType.ToString());
		if (tDataInt == 1) {
			m_SkillSwitch = true;
		} else {
			m_SkillSwitch = false;
		}
		// A missing key restores 0 here, not the -1 that Initialize sets.
		m_CloseSwitchRound = PlayerPrefs.GetInt("CloseSwitchRound_" + tMemberType.ToString());
		m_PassiveSwitchTimeMode = (TGlobalEnum.TIME_MODE) PlayerPrefs.GetInt("PassiveSwitchTimeMode_" + tMemberType.ToString());
		m_PassiveSwitchTimeParameter = PlayerPrefs.GetInt("PassiveSwitchTimeParameter_" + tMemberType.ToString());
	}
}
