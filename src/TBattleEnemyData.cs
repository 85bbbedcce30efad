/*
 * Holds an enemy's battle stats as buffable TBattleProperty objects built from a monster table row
 * and a level. The empty constructor leaves the property fields declared here null, so Initialize
 * has to run before any other member. AddBuff, both RemoveBuff overloads, GetValue and
 * GetBattleProperty map a BATTLE_PROPERTY key to its property through parallel switches, so a new
 * property must be added to each switch. CheckBuff and FindBuffOwner forward to a subset of the
 * properties, and the snapshot pair saves state to a binary stream plus PlayerPrefs entries keyed
 * by monster ID.
 */
using UnityEngine;
using System.IO;

public class TBattleEnemyData : TBattleRoleData 
{
    #region constant
    #endregion

    #region enum
    #endregion

    #region constructor
    #endregion

    #region variable
    /// <summary>
    /// Cooldown and rate for the monster's first skill; both hold -1 when the skill ID has no entry
    /// in TSkillDataCenter.
    /// </summary>
    protected TBattleProperty m_SkillOneCDProperty;
    protected TBattleProperty m_SkillOneRateProperty;
    /// <summary>
    /// Same pair for the second skill, with the same -1 rule.
    /// </summary>
    protected TBattleProperty m_SkillTwoCDProperty;
    protected TBattleProperty m_SkillTwoRateProperty;
    /// <summary>
    /// Starts at 1 in Initialize and can be shifted by buffs like any other property.
    /// </summary>
    protected TBattleProperty m_TargetSideProperty;
    /// <summary>
    /// Table row the stats are built from; its MonsterID also keys the PlayerPrefs entries written
    /// during snapshots.
    /// </summary>
    protected TBattleMonsterDataCenter.TBattleMonsterData m_BattleMonsterData;
    /// <summary>
    /// Plain int rather than a property, so buffs never change it and GetValue returns it directly.
    /// </summary>
    protected int m_Level;
    #endregion

    #region function
    public TBattleEnemyData()
    {

    }

	/// <summary>
	/// Builds every stat property from iData at level iLV and ties each to iRole. Each property
	/// gets its value, its owning role and its BATTLE_PROPERTY tag, and that tag is what buff code
	/// sees when it works on the object.
	/// </summary>
	public void Initialize(TBattleRoleBase iRole, TBattleMonsterDataCenter.TBattleMonsterData iData, int iLV)
    {
        m_Role = iRole;
        m_BattleMonsterData = iData;
        m_Level = iLV;

        // The table's Property number is cast straight to the attribute enum, so it has to match
        // the enum's numbering.
        e_Attribute = (TGlobalEnum.ATTRIBUTE_TYPE)(m_BattleMonsterData.Property);
        e_Symbol = TGlobalEnum.SYMBOL_TYPE.MAX;
        e_AttackSide = TGlobalEnum.ATTACK_SIDE.ENEMY;
        e_Attack_Damage_Type = TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.NONE;

       // Only HP and ATK depend on the level: the base and max table values go to
       // TFormula.LinearInterpolation with level bounds 1 and 99, and the result is floored, so a
       // result of 123.7 becomes 123.
       int Value = Mathf.FloorToInt(TFormula.LinearInterpolation(m_BattleMonsterData.HP, m_BattleMonsterData.MaxHP, 1, 99, iLV));
       m_HPProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_HPProperty.SetValue(Value);
       m_HPProperty.m_Role = m_Role;
       m_HPProperty.Type = TGlobalEnum.BATTLE_PROPERTY.HP;

       Value = Mathf.FloorToInt(TFormula.LinearInterpolation(m_BattleMonsterData.ATK, m_BattleMonsterData.MaxATK, 1, 99, iLV));
       m_AtkProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_AtkProperty.SetValue(Value);
       m_AtkProperty.m_Role = m_Role;
       m_AtkProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ATK;

       // DEF is taken from the table as is, with no level scaling.
       m_DefProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_DefProperty.SetValue(m_BattleMonsterData.DEF);
       m_DefProperty.m_Role = m_Role;
       m_DefProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DEF;

       // Damage taken, damage dealt and recovery start at 0 and change only through buffs.
       m_BeDamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_BeDamageProperty.SetValue(0);
       m_BeDamageProperty.m_Role = m_Role;
       m_BeDamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DAMAGED;

       m_DamageProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_DamageProperty.SetValue(0);
       m_DamageProperty.m_Role = m_Role;
       m_DamageProperty.Type = TGlobalEnum.BATTLE_PROPERTY.DAMAGE;

       m_RecoverProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_RecoverProperty.SetValue(0);
       m_RecoverProperty.m_Role = m_Role;
       m_RecoverProperty.Type = TGlobalEnum.BATTLE_PROPERTY.RECOVER;

       // Each skill lookup only decides between the table's CD and rate and the -1 marker; the
       // skill data itself is not kept.
       TSkillDataCenter.TSkillData SkillData = TSkillDataCenter.Instance.GetData(m_BattleMonsterData.Skill1ID);

       // Both skill-one properties are created even when the lookup fails, so the switches below
       // can still reach them without a null check.
       m_SkillOneCDProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_SkillOneRateProperty = ScriptableObject.CreateInstance<TBattleProperty>();

       if (SkillData == null)         
       {
           m_SkillOneCDProperty.SetValue(-1);
           m_SkillOneRateProperty.SetValue(-1);
       }
       else         
       {
           m_SkillOneCDProperty.SetValue(m_BattleMonsterData.Skill1CD);
           m_SkillOneRateProperty.SetValue(m_BattleMonsterData.Skill1Rate);
       }

       m_SkillOneCDProperty.m_Role = m_Role;
       m_SkillOneRateProperty.m_Role = m_Role;

       m_SkillOneCDProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD;
       m_SkillOneRateProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SKILL_1_RATE;

        // Reuses SkillData for the second skill, which repeats the same create-then-fill pattern.
        SkillData = TSkillDataCenter.Instance.GetData(m_BattleMonsterData.Skill2ID);

       m_SkillTwoCDProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_SkillTwoRateProperty = ScriptableObject.CreateInstance<TBattleProperty>();

       if (SkillData == null)         
       {
           m_SkillTwoCDProperty.SetValue(-1);
           m_SkillTwoRateProperty.SetValue(-1);
       }
       else         
       {
           m_SkillTwoCDProperty.SetValue(m_BattleMonsterData.Skill2CD);
           m_SkillTwoRateProperty.SetValue(m_BattleMonsterData.Skill2Rate);
       }

       m_SkillTwoCDProperty.m_Role = m_Role;
       m_SkillTwoRateProperty.m_Role = m_Role;

       m_SkillTwoCDProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SKILL_2_CD;
       m_SkillTwoRateProperty.Type = TGlobalEnum.BATTLE_PROPERTY.SKILL_2_RATE;

       // The regular action cooldown from the table is stored under the ACT_ROUND key; every
       // switch below maps that key to m_CDProperty.
       m_CDProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_CDProperty.SetValue(m_BattleMonsterData.RegularCD);
       m_CDProperty.m_Role = m_Role;
       m_CDProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND;

       m_TargetSideProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_TargetSideProperty.SetValue(1);
       m_TargetSideProperty.m_Role = m_Role;
       m_TargetSideProperty.Type = TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE;

       // ATK transfer starts at 0, and both cast-count properties start at 1.
       m_AtkTransferProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_AtkTransferProperty.SetValue(0);
       m_AtkTransferProperty.m_Role = m_Role;
       m_AtkTransferProperty.Type = TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER;

       m_NormalAttackTimesProperty = ScriptableObject.CreateInstance<TBattleProperty>();
       m_NormalAttackTimesProperty.SetValue(1);
       m_NormalAttackTimesProperty.m_Role = m_Role;
       m_NormalAttackTimesProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK;

        m_SkillCastTimesProperty = ScriptableObject.CreateInstance<TBattleProperty>();
        m_SkillCastTimesProperty.SetValue(1);
        m_SkillCastTimesProperty.m_Role = m_Role;
        m_SkillCastTimesProperty.Type = TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL;
    }

    /// <summary>
    /// Attaches iBuff to the property that matches iType. A null buff is ignored, and so is any key
    /// without a case (LEVEL, for example), with no error.
    /// </summary>
    public override void AddBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPropertyBase iBuff)
    {
        if (iBuff == null)
            return;

        switch (iType)
        {
            case TGlobalEnum.BATTLE_PROPERTY.HP:
                m_HPProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.ATK:
                m_AtkProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
                m_CDProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
                m_SkillOneCDProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_CD:
                m_SkillTwoCDProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_RATE:
                m_SkillOneRateProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_RATE:
                m_SkillTwoRateProperty.AddBuff(iBuff);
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
            case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
                m_RecoverProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE:
                m_TargetSideProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
                m_AtkTransferProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK :
                m_NormalAttackTimesProperty.AddBuff(iBuff);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
                m_SkillCastTimesProperty.AddBuff(iBuff);
                break;
        }
    }
    /// <summary>
    /// Takes off the buffs tied to iOwner from the one property that matches iType, using the same
    /// key-to-property routing as AddBuff. A null owner or a key without a case does nothing.
    /// </summary>
    public override void RemoveBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPassiveBase iOwner)
    {
        if (iOwner == null)
            return;

        switch (iType)
        {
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
                m_SkillOneCDProperty.RemoveBuff(iOwner);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_CD:
                m_SkillTwoCDProperty.RemoveBuff(iOwner);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_RATE:
                m_SkillOneRateProperty.RemoveBuff(iOwner);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_RATE:
                m_SkillTwoRateProperty.RemoveBuff(iOwner);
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
            case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
                m_RecoverProperty.RemoveBuff(iOwner);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE:
                m_TargetSideProperty.RemoveBuff(iOwner);
                break;
            case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
                m_AtkTransferProperty.RemoveBuff(iOwner);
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
    /// Takes off iOwner's buffs from all fifteen properties, whatever their type, for example when
    /// a passive ends.
    /// </summary>
    public override void RemoveBuff(TPassiveBase iOwner)
    {
        if (iOwner == null)
            return;

        m_HPProperty.RemoveBuff(iOwner);
        m_AtkProperty.RemoveBuff(iOwner);
        m_CDProperty.RemoveBuff(iOwner);
        m_SkillOneCDProperty.RemoveBuff(iOwner);
        m_SkillTwoCDProperty.RemoveBuff(iOwner);
        m_SkillOneRateProperty.RemoveBuff(iOwner);
        m_SkillTwoRateProperty.RemoveBuff(iOwner);
        m_DefProperty.RemoveBuff(iOwner);
        m_BeDamageProperty.RemoveBuff(iOwner);
        m_DamageProperty.RemoveBuff(iOwner);
        m_RecoverProperty.RemoveBuff(iOwner);
        m_TargetSideProperty.RemoveBuff(iOwner);
        m_AtkTransferProperty.RemoveBuff(iOwner);
        m_NormalAttackTimesProperty.RemoveBuff(iOwner);
        m_SkillCastTimesProperty.RemoveBuff(iOwner);
    }
    /// <summary>
    /// Returns the buffed value of the property that matches iType. LEVEL is the one key answered
    /// from a plain field. Any key without a case returns 0, which looks the same as a property
    /// whose value is 0.
    /// </summary>
    public override int GetValue(TGlobalEnum.BATTLE_PROPERTY iType)
    {
        switch (iType)
        {
            case TGlobalEnum.BATTLE_PROPERTY.HP:
                return m_HPProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.ATK:
                return m_AtkProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
                return m_CDProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
                return m_SkillOneCDProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_CD:
                return m_SkillTwoCDProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_RATE:
                return m_SkillOneRateProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_RATE:
                return m_SkillTwoRateProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.DEF:
                return m_DefProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
                return m_BeDamageProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.DAMAGE:
                return m_DamageProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
                return m_RecoverProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE:
                return m_TargetSideProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.LEVEL:
                return m_Level;
            case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
                return m_AtkTransferProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK:
                return m_NormalAttackTimesProperty.GetValue();
            case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
                return m_SkillCastTimesProperty.GetValue();
        }

        return 0;
    }
    /// <summary>
    /// Returns the property object itself so callers can work on it directly. LEVEL and any other
    /// key without a case return null, so callers must check the result.
    /// </summary>
    public override TBattleProperty GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY iType)
    {
        switch (iType)
        {
            case TGlobalEnum.BATTLE_PROPERTY.HP:
                return m_HPProperty;
            case TGlobalEnum.BATTLE_PROPERTY.ATK:
                return m_AtkProperty;
            case TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND:
                return m_CDProperty;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD:
                return m_SkillOneCDProperty;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_CD:
                return m_SkillTwoCDProperty;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_1_RATE:
                return m_SkillOneRateProperty;
            case TGlobalEnum.BATTLE_PROPERTY.SKILL_2_RATE:
                return m_SkillTwoRateProperty;
            case TGlobalEnum.BATTLE_PROPERTY.DEF:
                return m_DefProperty;
            case TGlobalEnum.BATTLE_PROPERTY.DAMAGED:
                return m_BeDamageProperty;
            case TGlobalEnum.BATTLE_PROPERTY.DAMAGE:
                return m_DamageProperty;
            case TGlobalEnum.BATTLE_PROPERTY.RECOVER:
                return m_RecoverProperty;
            case TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE:
                return m_TargetSideProperty;
            case TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER:
                return m_AtkTransferProperty;
            case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_NORMAL_ATTACK:
                return m_NormalAttackTimesProperty;
            case TGlobalEnum.BATTLE_PROPERTY.CAST_TIMES_SKILL:
                return m_SkillCastTimesProperty;
        }

        return null;
    }

    /// <summary>
    /// Advances buff timers for the given time mode on eight properties only. HP, DAMAGE, ACT_ROUND
    /// and the four skill CD and rate properties are not advanced here.
    /// </summary>
    public override void CheckBuff(TGlobalEnum.TIME_MODE iTimeMode)
    {
        m_AtkProperty.TimePassed(iTimeMode);
        m_DefProperty.TimePassed(iTimeMode);
        m_BeDamageProperty.TimePassed(iTimeMode);
        m_RecoverProperty.TimePassed(iTimeMode);
        m_TargetSideProperty.TimePassed(iTimeMode);
        m_NormalAttackTimesProperty.TimePassed(iTimeMode);
        m_SkillCastTimesProperty.TimePassed(iTimeMode);
        m_AtkTransferProperty.TimePassed(iTimeMode);
    }

    /// <summary>
    /// Asks five properties (ATK, DEF, damage taken, recover and target side) to resolve the owners
    /// of their buffs. The other properties are not included.
    /// </summary>
    public override void FindBuffOwner()
    {
        m_AtkProperty.FindBuffOwner();
        m_DefProperty.FindBuffOwner();
        m_BeDamageProperty.FindBuffOwner();
        m_RecoverProperty.FindBuffOwner();
        m_TargetSideProperty.FindBuffOwner();
    }

    /// <summary>
    /// Writes the level, then twelve properties in a fixed order, then five counters as ints. The
    /// reading side must take the properties and counters back in the same sequence, or every later
    /// value is read into the wrong field.
    /// </summary>
    public override void GatherDataForSnapshot(BinaryWriter iBW)
    {
        iBW.Write(m_Level);

        m_HPProperty.GatherDataForSnapshot(iBW);
        m_AtkProperty.GatherDataForSnapshot(iBW);
        m_DefProperty.GatherDataForSnapshot(iBW);
        m_BeDamageProperty.GatherDataForSnapshot(iBW);
        m_DamageProperty.GatherDataForSnapshot(iBW);
        m_RecoverProperty.GatherDataForSnapshot(iBW);
        m_SkillOneCDProperty.GatherDataForSnapshot(iBW);
        m_SkillOneRateProperty.GatherDataForSnapshot(iBW);
        m_SkillTwoCDProperty.GatherDataForSnapshot(iBW);
        m_SkillTwoRateProperty.GatherDataForSnapshot(iBW);
        m_CDProperty.GatherDataForSnapshot(iBW);
        m_TargetSideProperty.GatherDataForSnapshot(iBW);

        // These fields come from TBattleRoleData; RestoreDataFromSnapshot reads them back as
        // 32-bit ints in this order.
        iBW.Write(m_HP);
        iBW.Write(m_MaxHP);
        iBW.Write(m_ColdDownValue);
        iBW.Write(m_SkillOneCDValue);
        iBW.Write(m_SkillTwoCDValue);
        // The damage-transform mode is stored in PlayerPrefs instead of the stream, under a key
        // built from MonsterID. Enemies that share a MonsterID share this entry, and the last one
        // written wins.
        PlayerPrefs.SetInt("AttackDamageTransform_" + m_BattleMonsterData.MonsterID, (int)e_Attack_Damage_Type);

        // ATK transfer is saved by monster ID instead of through the stream. The two cast-count
        // properties are not saved at all.
        m_AtkTransferProperty.GatherDataForSnapshot(m_BattleMonsterData.MonsterID);
    }
    /// <summary>
    /// Reads back twelve properties and then the five counters, in the same order
    /// GatherDataForSnapshot writes them. It needs m_BattleMonsterData to be set already, because
    /// the monster ID picks the PlayerPrefs entry and the ATK transfer data.
    /// </summary>
    public override void RestoreDataFromSnapshot(BinaryReader iBR)
    {
        m_HPProperty.RestoreDataFromSnapshot(iBR);
        m_AtkProperty.RestoreDataFromSnapshot(iBR);
        m_DefProperty.RestoreDataFromSnapshot(iBR);
        m_BeDamageProperty.RestoreDataFromSnapshot(iBR);
        m_DamageProperty.RestoreDataFromSnapshot(iBR);
        m_RecoverProperty.RestoreDataFromSnapshot(iBR);
        m_SkillOneCDProperty.RestoreDataFromSnapshot(iBR);
        m_SkillOneRateProperty.RestoreDataFromSnapshot(iBR);
        m_SkillTwoCDProperty.RestoreDataFromSnapshot(iBR);
        m_SkillTwoRateProperty.RestoreDataFromSnapshot(iBR);
        m_CDProperty.RestoreDataFromSnapshot(iBR);
        m_TargetSideProperty.RestoreDataFromSnapshot(iBR);

        // The counters are read after the properties, matching where they sit in the written
        // stream.
        m_HP = iBR.ReadInt32();
        m_MaxHP = iBR.ReadInt32();
        m_ColdDownValue = iBR.ReadInt32();
        m_SkillOneCDValue = iBR.ReadInt32();
        m_SkillTwoCDValue = iBR.ReadInt32();

        // If no entry exists for this MonsterID, PlayerPrefs.GetInt returns 0, and that 0 is cast
        // to the enum.
        e_Attack_Damage_Type = (TGlobalEnum.ATTACK_DAMAGE_TRANSFORM)PlayerPrefs.GetInt("AttackDamageTransform_" + m_BattleMonsterData.MonsterID);

        // ATK transfer is restored by its property type and monster ID, mirroring the keyed save
        // in GatherDataForSnapshot.
        m_AtkTransferProperty.RestoreDataFromSnapshot(TGlobalEnum.BATTLE_PROPERTY.ATK_TRANSFER, m_BattleMonsterData.MonsterID);
    }   
    #endregion
   
}
