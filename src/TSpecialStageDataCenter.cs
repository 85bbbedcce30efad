/*
 * Loads stage rows into a shared instance and groups them by IslandID, so each island maps to the
 * list of its stages in load order. GetData(string) scans the full list for a stage number instead
 * of using the map, and GetIslandStage returns one island's group. Initial must run first, because
 * Instance is null before it and after Release.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class TSpecialStageDataCenter
{
	protected static TSpecialStageDataCenter s_Instance;
	protected TXMLLoader<TStageData> m_DataLoader;
	protected Dictionary<string, List<TStageData>> m_DataMap;

	protected TSpecialStageDataCenter()
	{
		m_DataLoader = new TXMLLoader<TStageData>();
	}

	public static TSpecialStageDataCenter Instance
	{
		get
		{
			return s_Instance;
		}
	}

	public Dictionary<string, List<TStageData>> DataMap
	{
		get
		{
			return m_DataMap;
		}
	}

	~TSpecialStageDataCenter()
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

		s_Instance = new TSpecialStageDataCenter();
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
		s_Instance.m_DataMap = new Dictionary<string, List<TStageData>>();
		// The first row for an island creates that island's list, and later rows are appended to
		// it. Rows A (island I1), B (I2), C (I1) give I1 mapped to [A, C] and I2 mapped to [B].
		foreach (TStageData data in s_Instance.m_DataLoader.DataList)
		{
			if (s_Instance.m_DataMap.IsContainsKey(data.IslandID))
			{
				s_Instance.m_DataMap[data.IslandID].Add(data);
			}
			else
			{
				var list = new List<TStageData>();
				if (list != null)
				{
					list.Add(data);
					s_Instance.m_DataMap.Add(data.IslandID, list);
				}
			}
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

	public TStageData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}

	/// <summary>
	/// Compares the decimal text of each StageNumber with iNumber and returns the first match, so
	/// "12" finds StageNumber 12 but "012" finds nothing, and a null iNumber matches nothing.
	/// Unlike the ID lookups, it does not check IsInitial first.
	/// </summary>
	public TStageData GetData(string iNumber)
	{
		foreach (var data in m_DataLoader.DataList)
		{
			if (data.StageNumber.ToString().Equals(iNumber))
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the list stored in the map itself, so a caller that adds to or removes from it
	/// changes what later calls return.
	/// </summary>
	public List<TStageData> GetIslandStage(string iID)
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

	public class TStageData
	{
		public int StageNumber;
		public string IslandID;
		public int StageType;
		public string StageSceneID;
		public string StageStrID;
		public int StageLvID;
		public int RequireStage;
		public string RequireMonster;
		public int RequireMonsterLv;
		public int MultiMissionID;
		public int Property;
		public int Stamina;
		public int Steps;
		public string MonsterGroupID;
		public string BossId;
		public int DropCoin;
		public int DropExp;
		public int DropDiamond;
		public string DropMonster;
		public int LimitProperty;
		public string TalkId1;
		public string TalkId2;
		public int Open;
	}
}
