/*
 * Shows a live debug readout for one party member, chosen by e_Member, in an NGUI label. Start
 * looks the member up in TBattle once and starts a coroutine. The coroutine rebuilds the text each
 * second from the HP, attack, defense and critical properties and the role's first attribute, with
 * UpdatInfo formatting each property.
 */
using UnityEngine;
using System.Collections;

public class TBattleMemberDebugInfo : MonoBehaviour
{
	public TGlobalEnum.MEMBER_TYPE e_Member;
	public UILabel m_InfoText;
	
	protected TBattleMember m_BattleMember;
	
	void Start()
	{
		// The member is resolved only here, so this panel follows the same member for its whole
		// lifetime.
		m_BattleMember = TBattle.Instance.GetMember(e_Member) as TBattleMember;
		
		StartCoroutine(UpdateDebugInfo());
	}
	
	void OnDestroy()
	{
		StopAllCoroutines();
		
		m_BattleMember = null;
		m_InfoText = null;
	}
	
	IEnumerator UpdateDebugInfo()
	{
		// Stops once m_InfoText is null; OnDestroy also stops the coroutine directly.
		while(true)
		{
			if(m_InfoText == null)
			{
				break;
			}
			
			// Clearing first means the following appends build a fresh text each second rather
			// than adding to the previous one.
			m_InfoText.text = string.Empty;

			//HP
			TBattleProperty _HP    = m_BattleMember.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.HP);
			UpdatInfo("[F0000F]", "基本HP", _HP);
			m_InfoText.text += "\n";
			
			//Atk
			TBattleProperty _Atk   = m_BattleMember.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.ATK);
			UpdatInfo("[FF0000]", "基本攻擊", _Atk);
			m_InfoText.text += "\n";
			
			//Def
			TBattleProperty _Def   = m_BattleMember.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.DEF);
			UpdatInfo("[00FF00]", "基本防禦", _Def);
			m_InfoText.text += "\n";
			
			//Critical
			TBattleProperty _Critical = m_BattleMember.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.CRITICAL);
			UpdatInfo("[0000FF]", "基本爆擊", _Critical);
			m_InfoText.text += "\n";
			
			m_InfoText.text += "角色屬性：" + ((TGlobalEnum.ATTRIBUTE_TYPE)m_BattleMember.RoleData.Property1);

			yield return new WaitForSeconds(1.0f);
		}	
	}
	
	/// <summary>
	/// Appends one property as a colored NGUI block: the original value, then each additive buff as
	/// " + v" and each multiplier as " x v" in their own brackets, then " = " and the final value
	/// before the closing [-]. An empty buff list leaves out its bracket, and a null property adds
	/// nothing.
	/// </summary>
	protected void UpdatInfo(string iColor, string iName, TBattleProperty iProperty)
	{
		if(iProperty == null)
		{
			return;
		}
		
		string _Text = iColor;
		
		if(iProperty != null)
		{
			_Text += iName + " : " + iProperty.GetOriginalValue() + "\n";
			
			var _AddSubList = iProperty.AddSubBuffList;
			
			if(_AddSubList.Count > 0)
			{
				_Text += " (";
				foreach(var _Propert in _AddSubList)
				{
					_Text += " + " + _Propert.GetValue();
				}
				_Text += " ) ";
			}
			
			var _MultiList = iProperty.MultiBuffList;
			
			if(_MultiList.Count > 0)
			{
				_Text += " (";
				foreach(var _Propert in _MultiList)
				{
					_Text += " x " + _Propert.GetValue();
				}
				_Text += " ) ";
			}
			
			_Text += " = ";
			
			_Text += iProperty.GetValue() + "[-]\n";
		}
		
		m_InfoText.text += _Text;
	}
}
