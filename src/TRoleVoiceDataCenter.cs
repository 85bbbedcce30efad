/*
 * Loads role voice rows once into a shared instance and indexes them by RoleID, so a role's voice
 * entry can be found from its ID. Instance returns nothing until Initial has run. GetDataList and
 * GetData(int) use the loader's list order, while GetData(string) reads the map.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TRoleVoiceDataCenter
{
	protected static TRoleVoiceDataCenter s_Instance;
	protected TXMLLoader<TRoleVoiceData> m_DataLoader;
	protected Dictionary<string, TRoleVoiceData> m_DataMap;

	protected TRoleVoiceDataCenter()
	{
		m_DataLoader = new TXMLLoader<TRoleVoiceData>();
	}

	public static TRoleVoiceDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, TRoleVoiceData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TRoleVoiceDataCenter()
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

		s_Instance = new TRoleVoiceDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TRoleVoiceData>();
		foreach (TRoleVoiceData data in s_Instance.m_DataLoader.DataList)
		{
			// Keyed by RoleID, so each role may have only one voice row; a repeated RoleID makes
			// Add throw partway through the load.
			s_Instance.m_DataMap.Add(data.RoleID, data);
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

	public TRoleVoiceData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	/// <summary>
	/// iLV is matched against the RoleID keys of the map. The method returns null before loading,
	/// for a null or empty argument, or for a role with no row.
	/// </summary>
	public TRoleVoiceData GetData(string iLV)
	{
		if (IsInitial() == false)
		{
			return null;
		}
		if (string.IsNullOrEmpty(iLV))
		{
			return null;
		}
		if (m_DataMap.ContainsKey(iLV) == false)
		{
			return null;
		}
		return m_DataMap[iLV];
	}

	public List<TRoleVoiceData> GetDataList() {
		return m_DataLoader.DataList;
	}

	public class TRoleVoiceData
	{
		public int Number;
		public string RoleID; // 角色ID
		public string FirstVoice; // 10 觸控
		public string SkillVoice;//35 遊戲中
		public int Backup1;
		public int Backup2;
		public int Backup3;
		public int Backup4;
		public int Backup5;
	}
}
