/*
 * Loads skill groups, each a GroupID with a list of skill IDs, into a shared instance and indexes
 * them by GroupID. DataList exposes the loader's list directly, and GetData(string) reads the map
 * built in Initial. Instance stays null until Initial runs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TSkillGroupDataCenter
{
	protected static TSkillGroupDataCenter s_Instance;
	protected TXMLLoader<TSkillGroup> m_DataLoader;
	/// <summary>
	/// Filled in Initial and read only by GetData(string); this class has no property that exposes
	/// it.
	/// </summary>
	protected Dictionary<string, TSkillGroup> m_DataMap;

	protected TSkillGroupDataCenter()
	{
		m_DataLoader = new TXMLLoader<TSkillGroup>();
	}

	public static TSkillGroupDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public List<TSkillGroup> DataList
	{
		get
		{
			return m_DataLoader.DataList;
		}
	}

	~TSkillGroupDataCenter()
	{
		m_DataLoader = null;
	}

	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if (s_Instance != null)
		{
			return;
		}

		s_Instance = new TSkillGroupDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TSkillGroup>();
		foreach (TSkillGroup data in s_Instance.m_DataLoader.DataList)
		{
			// A repeated or null GroupID makes Add throw during loading.
			s_Instance.m_DataMap.Add(data.GroupID, data);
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

	public TSkillGroup GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	public TSkillGroup GetData(string iID)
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

	public class TSkillGroup
	{
		public string GroupID;

		/// <summary>
		/// For XmlSerializer, this attribute means each entry of the list is read from a SkillID
		/// element inside the Skills element.
		/// </summary>
		[XmlArrayItem(ElementName = "SkillID")]
		public List<string> Skills;
	}
}
