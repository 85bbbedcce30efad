/*
 * Additive buff, created with its owning skill and a buff type.
 */
using UnityEngine;

public class TAddSubProperty : TPropertyBase
{
	public TAddSubProperty (TSkillBase iOwner, BUFF_TYPE iType) : base()
	{
		e_Type = iType;
		m_Owner = iOwner;
	}
}
