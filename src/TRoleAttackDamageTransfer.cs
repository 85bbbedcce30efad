using UnityEngine;

/// <summary>
/// 角色攻擊力集中 : 無關怪物隊伍
/// </summary>
public class TRoleAttackDamageTransfer : ScriptableObject
{
    public TBattleRoleBase m_Role;//角色
    public TGlobalEnum.ATTACK_DAMAGE_TRANSFORM m_AttackDamageTransferType;//增益類型
    public string m_ConditionID;//條件ID
    public int m_Parameter1;//參數1
    public int m_Parameter2;//參數2
    public int m_Parameter3;//參數3
    public int m_Parameter4;//參數4
    /// <summary>
    /// Chooses how TTransferParameter calculates the moved amount: MULTIPLY or FIXEDVALUE.
    /// </summary>
    public int m_Parameter5;//參數5 增益類型
    public int m_Parameter6;//參數6
}
