/*
 * Shows a live debug readout for one enemy in an NGUI label. Initial stores the enemy, moves this
 * object to the enemy's position and starts a coroutine. The coroutine rebuilds the text once per
 * second from the enemy's HP, attack, defense and critical properties plus its attribute, with
 * UpdatInfo formatting each property.
 */
using UnityEngine;
using System.Collections;

public class TBattleEnemyDebugInfo : MonoBehaviour
{
	public UILabel m_InfoText;
	
	protected TEnemyMonster m_Enemy;
	
	void OnDestroy()
	{
		StopAllCoroutines();
		
		m_Enemy = null;
		m_InfoText = null;
	}
	
	public void Initial(TEnemyMonster iEnemy)
	{
		if(iEnemy == null)
		{ 
			// A null enemy leaves the panel idle: no position change and no refresh coroutine.
			return;
		}
		
		m_Enemy = iEnemy;

		transform.localPosition = m_Enemy.GetPositionVP();

		StartCoroutine(UpdateDebugInfo());
	}
	
	IEnumerator UpdateDebugInfo()
	{
		// Runs until the label reference is gone; OnDestroy stops coroutines and then clears it.
		while(true)
		{
			if(m_InfoText == null)
			{
				break;
			}
			
			// The text is rebuilt from empty on each pass, so the UpdatInfo calls below append to
			// a fresh string instead of growing the old one.
			m_InfoText.text = string.Empty;
			
			TBattleProperty _HP    = m_Enemy.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.HP);
			UpdatInfo("[F0000F]", "基本HP", _HP);
			m_InfoText.text += "\n";
			
			TBattleProperty _Atk   = m_Enemy.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.ATK);
			UpdatInfo("[FF0000]", "基本攻擊", _Atk);	
			m_InfoText.text += "\n";
			
			TBattleProperty _Def   = m_Enemy.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.DEF);
			UpdatInfo("[00FF00]", "基本防禦", _Def);	
			m_InfoText.text += "\n";
			
			TBattleProperty _Critical = m_Enemy.BattleRoleData.GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY.CRITICAL);
			UpdatInfo("[0000FF]", "基本爆擊", _Critical);
			m_InfoText.text += "\n";
			
			m_InfoText.text += "角色屬性：" + ((TGlobalEnum.ATTRIBUTE_TYPE)m_Enemy.EnemyData.Property);
			
			yield return new WaitForSeconds(1.0f);
		}	
	}
	
	/// <summary>
	/// Appends one property as an NGUI colored block that ends in [-]. With original 100, one
	/// additive buff of 20, one multiplier of 1.5 and GetValue returning 150, the block reads "name
	/// : 100", then a newline, then " ( + 20 )  ( x 1.5 )  = 150". A null property appends nothing.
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
