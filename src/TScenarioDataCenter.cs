/*
 * Keeps scenario title rows in a shared instance, loading them once through TXMLLoader and
 * indexing them by ID for GetData(string). Instance is null until Initial runs, and Release clears
 * it so the next Initial reloads.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TScenarioDataCenter
{
	protected static TScenarioDataCenter s_Instance;
	protected TXMLLoader<TScenarioData> m_DataLoader;
	protected Dictionary<string, TScenarioData> m_DataMap;

	protected TScenarioDataCenter()
	{
		m_DataLoader = new TXMLLoader<TScenarioData>();
	}

	public static TScenarioDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, TScenarioData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TScenarioDataCenter()
	{
		if (m_DataMap != null)
		{
			m_DataMap.Clear();
			m_DataMap = null;
		}
		m_DataLoader = null;
	}

	/// <summary>
	/// Only the first call loads. A repeated or null ID in the data makes Dictionary.Add throw
	/// after s_Instance has already been assigned.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if (s_Instance != null)
		{
			return;
		}

		s_Instance = new TScenarioDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TScenarioData>();
		foreach (TScenarioData data in s_Instance.m_DataLoader.DataList)
		{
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

	public TScenarioData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	/// <summary>
	/// Returns null instead of throwing when nothing is loaded, when the ID is null or empty, or
	/// when the ID is not in the map.
	/// </summary>
	public TScenarioData GetData(string iID)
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

	public class TScenarioData
	{
		public string ID;
		public string MainTitle;
		public string SubTitle;
	}
}
