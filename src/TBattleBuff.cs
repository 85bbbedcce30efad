/*
 * Data asset pairing a buff type with its remaining round count.
 */
using UnityEngine;

public class TBattleBuff : ScriptableObject
{
    public TGlobalEnum.BUFF_TYPE m_BuffType;
    public int m_RoundLeft; //buff持续回合



}
