/*
 * Loads skill compatibility rows into a shared instance keyed by SkillID and decides whether one
 * skill can level up another. Each row names up to five compatible skill IDs. IsCanLevelUp fetches
 * the target's row through GetData(string) and compares the source against those slots. Before
 * Initial, Instance is null; after it, an unknown target yields no row, which IsCanLevelUp treats
 * as incompatible.
 */
using System.Collections.Generic;

public class TSkillCompatibilityDataCenter
{
	protected static TSkillCompatibilityDataCenter s_Instance;
	protected TXMLLoader<TSkillCompatibilityData> m_DataLoader;
	protected Dictionary<string, TSkillCompatibilityData> m_DataMap;

	protected TSkillCompatibilityDataCenter()
	{
		m_DataLoader = new TXMLLoader<TSkillCompatibilityData>();
	}

	public static TSkillCompatibilityDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, TSkillCompatibilityData> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TSkillCompatibilityDataCenter()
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

		s_Instance = new TSkillCompatibilityDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, TSkillCompatibilityData>();
		foreach (TSkillCompatibilityData data in s_Instance.m_DataLoader.DataList)
		{
			// A repeated SkillID is skipped without notice, so the first row for a skill is the
			// one kept.
			if (s_Instance.DataMap.ContainsKey(data.SkillID) == true)
			{
				continue;
			}
			s_Instance.m_DataMap.Add(data.SkillID, data);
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

	public TSkillCompatibilityData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	public TSkillCompatibilityData GetData(string iID)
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

	/// <summary>
	/// A skill can always level up itself; otherwise the source must equal one of CompatSk1 to
	/// CompatSk5 in the target's row. For example, if target S1 has CompatSk2 = S7, source S7 gives
	/// true, S8 gives false, and a target with no row gives false. iTargetID must be non-null, and
	/// each slot checked before a match is called with Equals, so those slots must be non-null too.
	/// </summary>
	public bool IsCanLevelUp(string iTargetID, string iSourceID)
	{
		if (iTargetID.Equals(iSourceID) == true)
		{
			return true;
		}
		TSkillCompatibilityData tmpSkCompatData = GetData(iTargetID);
		if (tmpSkCompatData == null)
		{
			return false;
		}
		if (tmpSkCompatData.CompatSk1.Equals(iSourceID) == true)
		{
			return true;
		}
		if (tmpSkCompatData.CompatSk2.Equals(iSourceID) == true)
		{
			return true;
		}
		if (tmpSkCompatData.CompatSk3.Equals(iSourceID) == true)
		{
			return true;
		}
		if (tmpSkCompatData.CompatSk4.Equals(iSourceID) == true)
		{
			return true;
		}
		if (tmpSkCompatData.CompatSk5.Equals(iSourceID) == true)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Row keyed by SkillID; only the CompatSk1 to CompatSk5 slots are read by IsCanLevelUp.
	/// </summary>
	public class TSkillCompatibilityData
	{
		public int Number;
		public string SkillID;
		public string CompatSk1;
		public string Backup1;
		public string CompatSk2;
		public string Backup2;
		public string CompatSk3;
		public string Backup3;
		public string CompatSk4;
		public string Backup4;
		public string CompatSk5;
		public string Backup5;
	}
}
