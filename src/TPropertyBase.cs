/*
 * Holds one buff's value, type, time mode and remaining count, along with the skill it belongs to
 * and the battle role it is on. GetValue and SetValue are virtual, so derived buffs can change the
 * value seen by callers, while GetOriginalValue always returns the stored value. State can be
 * saved in two ways: as PlayerPrefs keys built from a name prefix, or in fixed order to a binary
 * stream. Each restore must read exactly what its matching gather wrote.
 */
using UnityEngine;
using System;
using System.IO;


public class TPropertyBase : ScriptableObject
{
    public BUFF_TYPE e_Type = BUFF_TYPE.RESIDENT;
    protected int m_Value = 0;

    protected TSkillBase m_Owner = null;
    protected TBattleRoleBase m_BuffOwner = null;


    protected TGlobalEnum.TIME_MODE m_TimeMode = TGlobalEnum.TIME_MODE.ALL_LEVEL;
    /// <summary>
    /// Stored and restored with the rest of the state; this class does not count it down.
    /// </summary>
    protected int m_TimesLeft = 0;                                 // max turn to effect

    public TSkillBase Owner
    {
        get { return m_Owner; }
        set { m_Owner = value; }
    }

    public TBattleRoleBase BuffOwner
    {
        get { return m_BuffOwner; }
        set { m_BuffOwner = value; }
    }

    public TGlobalEnum.TIME_MODE TimeMode
    {
        get { return m_TimeMode; }
        set { m_TimeMode = value; }
    }

    public int TimesLeft
    { 
        get { return m_TimesLeft; }
        set { m_TimesLeft = value; }
    }

    public int GetOriginalValue()
    {
        return m_Value;
    }

    public virtual int GetValue()
    {
        return m_Value;
    }
	
    public virtual void SetValue(int iValue)
    {
        m_Value = iValue;
    }
	
	public virtual void GatherDataForSnapshot(string iName)
    {
        // Every key is iName plus a fixed suffix, so the restore must be called with the same
        // iName.
        PlayerPrefs.SetInt(iName + "_Type", (int)e_Type);
        PlayerPrefs.SetInt(iName + "_Value", m_Value);
        PlayerPrefs.SetInt(iName + "_TimeMode", (int)m_TimeMode);
        PlayerPrefs.SetInt(iName + "_TimesLeft", m_TimesLeft);
        // An owner is saved only when it is a TBattleMember, stored as its member type. Any other
        // owner, or none, deletes the key, so an owner saved earlier under the same name is not
        // restored by mistake.
        TGlobalEnum.MEMBER_TYPE lType = TGlobalEnum.MEMBER_TYPE.MAX;
        TBattleMember lBattleMember = m_BuffOwner as TBattleMember;
        if (lBattleMember != null)
            lType = lBattleMember.e_Member;

        if (lType == TGlobalEnum.MEMBER_TYPE.MAX) { PlayerPrefs.DeleteKey(iName + "_BuffOwner"); return; }
        PlayerPrefs.SetInt(iName + "_BuffOwner", (int)lType);
    }
	
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key that is absent, so each field other than the owner
    /// restores as 0 when its key is missing; a missing owner key restores no owner.
    /// </summary>
    public virtual void RestoreDataFromSnapshot(string iName)
    {
        e_Type = (TPropertyBase.BUFF_TYPE)PlayerPrefs.GetInt(iName + "_Type");
        m_Value = PlayerPrefs.GetInt(iName + "_Value");
        m_TimeMode = (TGlobalEnum.TIME_MODE)PlayerPrefs.GetInt(iName + "_TimeMode");
        m_TimesLeft = PlayerPrefs.GetInt(iName + "_TimesLeft");
        // A present owner key is resolved through TBattle.Instance.GetMember, so the battle must
        // exist before restoring.
        int lID = PlayerPrefs.GetInt(iName + "_BuffOwner", (int)TGlobalEnum.MEMBER_TYPE.MAX);
        m_BuffOwner = lID == (int)TGlobalEnum.MEMBER_TYPE.MAX ? null : TBattle.Instance.GetMember((TGlobalEnum.MEMBER_TYPE)lID);
    }
	
    public virtual void GatherDataForSnapshot(BinaryWriter iBW)
    {
        // The type and time mode are written as one byte each and the value and count as 4-byte
        // ints, 10 bytes in total. The owners are not written.
        iBW.Write((byte)e_Type);
        iBW.Write(m_Value);
        iBW.Write((byte)m_TimeMode);
        iBW.Write(m_TimesLeft);
    }

    public virtual void RestoreDataFromSnapshot(BinaryReader iBR)
    {
        // Reads in the same order and widths as the binary gather. The owner fields are left as
        // they were.
        e_Type = (BUFF_TYPE)iBR.ReadByte();
        m_Value = iBR.ReadInt32();
        m_TimeMode = (TGlobalEnum.TIME_MODE)iBR.ReadByte();
        m_TimesLeft = iBR.ReadInt32();
    }

    //--------------------------------------------------------------------------
    #region Enum (enum)
    public enum BUFF_TYPE
    {
        /// <summary>
        /// buff effect once
        /// </summary>
        ONCE = 0,
        /// <summary>
        /// buff always effect
        /// </summary>
        RESIDENT,
        COUNT,
        MAX,
    }

    #endregion
}
