/*
 * Shows one enemy debug panel per current enemy while this panel is enabled, and hides all of them
 * on wake and on disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class TBattleMSGPanel : MonoBehaviour
{
	public GameObject[] m_EnemyInfos;
	
	protected List<GameObject> m_EnemyList = new List<GameObject>();
	
	void Awake()
	{
		foreach(var _Info in m_EnemyInfos)
		{
			_Info.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		m_EnemyList.Clear();
		m_EnemyList = null;
	}
	
	void OnEnable()
	{
		if(m_EnemyInfos != null)
		{
			// Slots are filled in enemy order, so m_EnemyInfos needs at least as many entries as
			// TEnemyManager reports enemies; slots past that count stay hidden.
			for(int _Inc = 0; _Inc < TEnemyManager.Instance.GetEnemyCount(); _Inc++)
			{
				m_EnemyInfos[_Inc].SetActive(true);
				
				TBattleEnemyDebugInfo _EnemyInfo = m_EnemyInfos[_Inc].GetComponent<TBattleEnemyDebugInfo>();
				if(_EnemyInfo != null)
				{
					_EnemyInfo.Initial(TEnemyManager.Instance.GetEnemy(_Inc) as TEnemyMonster);
				}
			}
		}
	}
	
	void OnDisable()
	{
		foreach(var _Info in m_EnemyInfos)
		{
			_Info.SetActive(false);
		}
	}
}
