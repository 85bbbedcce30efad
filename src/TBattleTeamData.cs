//
// TBattleTeamData.cs
// 味方パーティの戦闘参加者データクラス
//
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Party-wide participant data. It holds one HP pool summed from the members, plus party-level
/// properties that buffs are routed to by BATTLE_PROPERTY type. Most of them are created in
/// Initialize, are aged by CheckBuff, CheckSpecifiedBuff and SwitchClose, and are saved in a fixed
/// order by the snapshot methods.
/// </summary>
public class TBattleTeamData : TBattleRoleData
{

	//--- Variables ---
	protected TBattleProperty m_SuckingBloodProperty;			// 吸血用プロパティ
	protected TBattleProperty m_SacrificeProperty;				// 生贄用プロパティ

	//--- Functions ---
	// --------------------------------------------------
	// 初期化処理(味方パーティ)
	// --------------------------------------------------
	public void Initialize(TBattleRoleBase iRole)
	{
		// Call this before AddBuff, GetValue, CheckBuff, SwitchClose or the snapshot methods,
		// since they call into the property objects created here.
		m_Role = iRole;
		
		e_Attribute = TGlobalEnum.ATTRIBUTE_TYPE.NONE;
		e_Symbol = TGlobalEnum.SYMBOL_TYPE.MAX;
		e_AttackSide = TGlobalEnum.ATTACK_SIDE.PLAYER;
		e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.NONE;
		e_Extra_Recorver_Type = TGlobalEnum.EXTRA_RECORVER_TYPE.NONE;
		
		// Both transfer lists start empty but non-null, so they can be iterated or appended to
		// without a null check.
		m_RoleAttackDamageTransfer = new System.Collections.Generic.List<TRoleAttackDamageTransfer>();
		m_EnemyAttackDamageTransfer = new System.Collections.Generic.List<TRoleAttackDamageTransfer>();
		
		// Each property is built the same way: create it with CreateInstance, set its base value,
		// attach this role, then tag its BATTLE_PROPERTY type.
		m_RecoverProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_RecoverProperty.SetValue(0);
		m_RecoverProperty.m_Role = m_Role;
		m_RecoverProperty.Type = TGlobalEnum.BATTLE_PROPERTY.RECOVER;
		
		m_BeDamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_BeDamageProperty.SetValue(0);
		m_BeDamageProperty.m_Role = m_Role;
		m_BeDamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DAMAGED;
		
		m_FixedDamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_FixedDamageProperty.SetValue(0);
		m_FixedDamageProperty.m_Role = m_Role;
		m_FixedDamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.FIXED_DAMAGE;
		
		m_SuckingBloodProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_SuckingBloodProperty.SetValue(0);
		m_SuckingBloodProperty.m_Role = m_Role;
		m_SuckingBloodProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD;
		
		// 生贄
		m_SacrificeProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_SacrificeProperty.SetValue(0);
		m_SacrificeProperty.m_Role = m_Role;
		m_SacrificeProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SACRIFICE;
		
		// スーパーミラクル最大数上昇
		m_MaxSupremeLimitProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// This base value is 5, unlike the 0 used for most of the other properties here.
		m_MaxSupremeLimitProperty.SetValue(5);
		m_MaxSupremeLimitProperty.m_Role = m_Role;
		m_MaxSupremeLimitProperty.Type = TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT;
		
		// 追加回復
		m_ExtraRecorverProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_ExtraRecorverProperty.SetValue(0);
		m_ExtraRecorverProperty.m_Role = m_Role;
		m_ExtraRecorverProperty.Type = TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER;
		
		// 移動可能回数
		m_MoveRoundTimesProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		// Base value 1. Apart from the previous property, it is the only one here that does not
		// start at 0.
		m_MoveRoundTimesProperty.SetValue(1);
		m_MoveRoundTimesProperty.m_Role = m_Role;
		m_MoveRoundTimesProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_MOVE_ROUND;
		
		// 攻撃転移
		m_AtkTransferProperty = ScriptableObject.CreateInstance<TBattleProperty>();
		m_AtkTransferProperty.SetValue(0);
		m_AtkTransferProperty.m_Role = m_Role;
		m_AtkTransferProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER;
		
		// HP stays 0 until Refresh sums the members' HP into it.
		m_MaxHP = 0;				// 仮。
		m_HP = m_MaxHP;			// 仮。
	}

	// --------------------------------------------------
	// バフ追加
	// --------------------------------------------------
	public override void AddBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPropertyBase iBuff) 
	{
		// A null buff is ignored. So is any type without a case here, such as ATK_TRANSFER, for
		// which no error is raised.
		if( null == iBuff ) {
			return;
		}

		switch( iType )
		{
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			m_HPProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
			m_RecoverProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			m_BeDamageProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.FIXED_DAMAGE:
			m_FixedDamageProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD:
			m_SuckingBloodProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SACRIFICE:
			m_SacrificeProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT:
			m_MaxSupremeLimitProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			m_ExtraRecorverProperty.AddBuff(iBuff);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_MOVE_ROUND:
			m_MoveRoundTimesProperty.AddBuff(iBuff);
			break;
		}
	}

	// -------------------------------------------------
	// バフ削除1
	// -------------------------------------------------
	public override void RemoveBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPassiveBase iOwner)
	{
		// Removes only the buffs owned by iOwner from the single property chosen by iType. A null
		// owner or an unmatched type does nothing.
		if (null == iOwner) {
			return;
		}

		switch(iType) 
		{
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			m_HPProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
			m_RecoverProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			m_BeDamageProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD:
			m_SuckingBloodProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.SACRIFICE:
			m_SacrificeProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT:
			m_MaxSupremeLimitProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			m_ExtraRecorverProperty.RemoveBuff(iOwner);
			break;
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_MOVE_ROUND:
			m_MoveRoundTimesProperty.RemoveBuff(iOwner);
			break;
		}
	}

	// -------------------------------------------------
	// バフ削除2
	// -------------------------------------------------
	public override void RemoveBuff(TPassiveBase iOwner)
	{
		// Use this when the caller does not know which property iOwner buffed. The fixed-damage
		// and attack-transfer properties are not visited by this overload.
		if( null == iOwner ) {
			return;
		}

		m_HPProperty.RemoveBuff(iOwner);
		m_RecoverProperty.RemoveBuff(iOwner);
		m_BeDamageProperty.RemoveBuff(iOwner);
		m_SuckingBloodProperty.RemoveBuff(iOwner);
		m_SacrificeProperty.RemoveBuff(iOwner);
		m_MaxSupremeLimitProperty.RemoveBuff(iOwner);
		m_ExtraRecorverProperty.RemoveBuff(iOwner);
		m_MoveRoundTimesProperty.RemoveBuff(iOwner);

	}

	// --------------------------------------------------
	// 値を取得
	// --------------------------------------------------
	public override int GetValue(TGlobalEnum.BATTLE_PROPERTY iType) {
		// Unhandled types, including ATK_TRANSFER, return 0, the same as the base class.
		switch (iType)
		{
		case TGlobalEnum.BATTLE_PROPERTY.HP:
			return m_HPProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
			return m_RecoverProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
			return m_BeDamageProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.FIXED_DAMAGE:
			return m_FixedDamageProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD:
			return m_SuckingBloodProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.SACRIFICE:
			return m_SacrificeProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT:
			return m_MaxSupremeLimitProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.EXTRA_RECORVER:
			return m_ExtraRecorverProperty.GetValue();
		case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_MOVE_ROUND:
			return m_MoveRoundTimesProperty.GetValue();
		}

		return 0;
	}
	
	// ---------------------------------------------------
	// 状態更新（各メンバーのHPを合計する）
	// ---------------------------------------------------
	public override void Refresh()
	{
		m_MaxHP = 0;
		// Enum.GetValues yields every MEMBER_TYPE value in declaration order, so each member slot
		// is asked once and MAX is skipped.
		System.Array types = System.Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE)); 
		foreach( TGlobalEnum.MEMBER_TYPE type in types) {
			if( TGlobalEnum.MEMBER_TYPE.MAX == type ) {
				continue;
			} 

			// Empty slots and members without role data add nothing. Example: members with HP 1200
			// and 900 plus one empty slot give m_MaxHP 2100.
			TBattleRoleBase member = TBattle.Instance.GetMember(type);
			if( null == member ||
			    null == member.BattleRoleData ) {
				continue;
			}
			
			// Adds each member's HP to m_MaxHP, which is reset to 0 at the start of Refresh.
			m_MaxHP += member.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP);
		}
		// Current HP is set back to the full total, so any HP lost before this call is overwritten
		// rather than carried over.
		m_HP = m_MaxHP;
	}


	// --------------------------------------------------
	// バフの継続時間チェック
	// --------------------------------------------------
	public override void CheckBuff(TGlobalEnum.TIME_MODE iTimeMode)
	{
		// 被ダメージスキルの時間経過処理
		m_BeDamageProperty.TimePassed(iTimeMode);
		
		// 回復の時間経過
		m_RecoverProperty.TimePassed(iTimeMode);
		
		// 固定ダメージの初期化
		m_FixedDamageProperty.SetValue(0);
		
		// 攻撃引渡しプロパティのチェック
		if( TBattle.Instance.BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE ) {
			// Run only when the battle-level damage type is ATTACK_MAX_DISTRIBUTE. MEMBER_TYPE.MAX
			// and a time parameter of 0 are passed instead of a specific member.
			m_AtkTransferProperty.CheckAttackDamageTransfer(TGlobalEnum.MEMBER_TYPE.MAX, iTimeMode, 0, TBattle.Instance);
		}
	}

	// --------------------------------------------------
	// 攻撃スイッチをクローズさせる
	// --------------------------------------------------
	public override void SwitchClose(TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, 
		                                    int iTimeParameter)
	{
		// Five properties get the switch close for this member and time point. Fixed damage,
		// SUCKING_BLOOD and SACRIFICE are not passed.
		m_BeDamageProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_RecoverProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_MaxSupremeLimitProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_ExtraRecorverProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		m_MoveRoundTimesProperty.SwitchClose(iMemberType, iTimeMode, iTimeParameter);
		
		// Same ATTACK_MAX_DISTRIBUTE test as CheckBuff, but here the real member type and time
		// parameter are forwarded.
		if( TBattle.Instance.BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE ) {
			m_AtkTransferProperty.CheckAttackDamageTransfer(iMemberType, iTimeMode, iTimeParameter, 
				                                                    TBattle.Instance);
		}
	}

	// --------------------------------------------------
	// 通常バフ以外のバフをチェック
	// --------------------------------------------------
	public override void CheckSpecifiedBuff(TGlobalEnum.BATTLE_PROPERTY iPropertyType, TGlobalEnum.TIME_MODE iTimeMode) 
	{
		// SUCKING_BLOOD and SACRIFICE age only through this method, not through CheckBuff. Any
		// other type is ignored.
		if( TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD == iPropertyType ) {
			m_SuckingBloodProperty.TimePassed(iTimeMode);
		} else if( TGlobalEnum.BATTLE_PROPERTY.SACRIFICE == iPropertyType ) {
			m_SacrificeProperty.TimePassed(iTimeMode);	
		}
	}

	// --------------------------------------------------
	// スナップショット用のデータを作る
	// --------------------------------------------------
	public override void GatherDataForSnapshot(BinaryWriter iBW) {

		// The order of these writes defines the binary layout: five properties, then m_HP, then
		// m_MaxHP. RestoreDataFromSnapshot must read in exactly the same order, or every later
		// value is misread.
		m_RecoverProperty.GatherDataForSnapshot(iBW);
		m_BeDamageProperty.GatherDataForSnapshot(iBW);
		m_FixedDamageProperty.GatherDataForSnapshot(iBW);
		m_SuckingBloodProperty.GatherDataForSnapshot(iBW);
		m_SacrificeProperty.GatherDataForSnapshot(iBW);

		iBW.Write(m_HP);
		iBW.Write(m_MaxHP);

		// These four values go to PlayerPrefs under keys ending in _Team instead of into the
		// stream, so they do not consume stream bytes on restore.
		UnityEngine.PlayerPrefs.SetInt("AttackDamageTransform_Team", (int)e_Attack_Damage_Type);
		UnityEngine.PlayerPrefs.SetInt("AttackDamageUseMember_Team", (int)e_Attack_Damage_Use_Member);
		UnityEngine.PlayerPrefs.SetInt("PassiveSwitchTimeMode_Team", (int)m_PassiveSwitchTimeMode);
		UnityEngine.PlayerPrefs.SetInt("PassiveSwitchTimeParameter_Team", m_PassiveSwitchTimeParameter);

		// These two properties are given the "Team" string instead of the writer, and the restore
		// side passes the same string.
		m_MaxSupremeLimitProperty.GatherDataForSnapshot("Team");
		m_MoveRoundTimesProperty.GatherDataForSnapshot("Team");

		// 追加回復の保存
		TExtraRecoverBank.Instance.GatherDataForSnapshot();
	}

	// --------------------------------------------------
	// スナップショットからデータを復帰
	// --------------------------------------------------
	public override void RestoreDataFromSnapshot(BinaryReader iBR) {

		// Same order as the writes in GatherDataForSnapshot; adding or moving a property here
		// requires the same change there.
		m_RecoverProperty.RestoreDataFromSnapshot(iBR);
		m_BeDamageProperty.RestoreDataFromSnapshot(iBR);
		m_FixedDamageProperty.RestoreDataFromSnapshot(iBR);
		m_SuckingBloodProperty.RestoreDataFromSnapshot(iBR);
		m_SacrificeProperty.RestoreDataFromSnapshot(iBR);

		// m_HP is read before m_MaxHP to match the write order; swapping the two lines would
		// exchange the values.
		m_HP = iBR.ReadInt32();
		m_MaxHP = iBR.ReadInt32();

		// PlayerPrefs.GetInt returns 0 for a missing key, so a restore without an earlier gather
		// sets each of these to the enum or int value 0.
		e_Attack_Damage_Type = (TGlobalEnum.ATTACK_DAMAGE_TRANSFORM)UnityEngine.PlayerPrefs.GetInt("AttackDamageTransform_Team");
		e_Attack_Damage_Use_Member = (TGlobalEnum.MEMBER_TYPE)UnityEngine.PlayerPrefs.GetInt("AttackDamageUseMember_Team");
		m_PassiveSwitchTimeMode = (TGlobalEnum.TIME_MODE)UnityEngine.PlayerPrefs.GetInt("PassiveSwitchTimeMode_Team");
		m_PassiveSwitchTimeParameter = UnityEngine.PlayerPrefs.GetInt("PassiveSwitchTimeParameter_Team");

		// Restoring passes the BATTLE_PROPERTY type along with "Team", while gathering passes only
		// the string.
		m_MaxSupremeLimitProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT, "Team");
		m_MoveRoundTimesProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_MOVE_ROUND, "Team");

		// 追加回復の取得
		TExtraRecoverBank.Instance.RestoreDataFromSnapshot();
	}
}
