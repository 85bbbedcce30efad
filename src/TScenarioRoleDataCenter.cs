/*
 * Loads scenario role rows into a shared instance and indexes them by ID, accepting repeated IDs
 * in the data. Instance stays null until Initial runs. Lookups by position go through the loader,
 * and lookups by ID go through the map.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TScenarioRoleDataCenter
{
	protected static TScenarioRoleDataCenter s_Instance;
	protected TXMLLoader<TScenarioRoleData> m_DataLoader;
	protected Dictionary<string, TScenarioRoleData> m_DataMap;

	protected TScenarioRoleDataCenter()
	{
		m_DataLoader = new TXMLLoader<TScenarioRoleData>();
	}

	public static TScenarioRoleDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, TScenarioRoleData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TScenarioRoleDataCenter()
	{
		if (m_DataMap != null)
		{
			m_DataMap.Clear();
			m_DataMap = null;
		}
		m_DataLoader = null;
	}

	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if (s_Instance != null)
		{
			return;
		}

		s_Instance = new TScenarioRoleDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TScenarioRoleData>();
		foreach (TScenarioRoleData data in s_Instance.m_DataLoader.DataList)
		{
			// On a repeated ID the first row is kept, a warning is logged and the later row is
			// skipped. The map can therefore hold fewer entries than the loader's list:
			// GetData(string) never returns a skipped row, but GetData(int) can still reach it by
			// position.
			if(s_Instance.m_DataMap.IsContainsKey(data.ID)) {
				TDebug.Warning("劇情角色資料有重複的ID");
				continue;
			}
			s_Instance.m_DataMap.Add(data.ID, data);
		}
	}

	public static void Release()
	{
		s_Instance = null;
	}

	public bool IsInitial()
	{
		return m_DataLoader.IsInitial();
	}

	public TScenarioRoleData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	public TScenarioRoleData GetData(string iID)
	{
		if (IsInitial() == false)
		{
			return null;
		}
		if (string.IsNullOrEmpty(iID))
		{
			return null;
		}
		if (m_DataMap.ContainsKey(iID) == false)
		{
			return null;
		}
		return m_DataMap[iID];
	}

	public class TScenarioRoleData
	{
		public string ID;
		public string Name;
		public string DataID;
	}
}
