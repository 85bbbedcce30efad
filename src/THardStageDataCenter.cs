/*
 * Loads stage rows from an XML source through a TXMLLoader and groups them by IslandID into lists,
 * all held by one static instance. Initial must run before Instance is non-null. It builds the
 * instance, fills the loader, then walks the loader's rows in order to build the island map.
 * Lookups go either to the loader's rows, by position or by stage number, or to the island map.
 * Release drops the instance so Initial can run again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;		//Dictionary

public class THardStageDataCenter
{
	public class TStageData
	{
		//必須項目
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

	/// <summary>
	/// Shared instance. It stays null until Initial runs and goes back to null on Release.
	/// </summary>
	protected static THardStageDataCenter s_Instance;

	protected TXMLLoader<TStageDataCenter.TStageData> m_DataLoader;

    /// <summary>
    /// Maps an island ID to that island's rows, in the loader's row order. It is built only in
    /// Initial.
    /// </summary>
    protected Dictionary<string, List<TStageDataCenter.TStageData>> m_DataMap;

    protected THardStageDataCenter()
    {
		m_DataLoader = new TXMLLoader<TStageDataCenter.TStageData>();
	}


    public static THardStageDataCenter Instance
	{
		get {
			return s_Instance;
		}
	}

    public Dictionary<string, List<TStageDataCenter.TStageData>> DataMap
	{
		get {
            return m_DataMap;
		}
	}

    ~THardStageDataCenter()
    {
        if (m_DataMap != null)
        {
            m_DataMap.Clear();
            m_DataMap = null;
        }

		m_DataLoader = null;
	}


	/// <summary>
	/// Returns at once when an instance already exists, so a later call with another path is
	/// ignored until Release runs.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if(s_Instance != null)
		{
			return;
		}

        // create instance
        s_Instance = new THardStageDataCenter();

        s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
        s_Instance.m_DataMap = new Dictionary<string, List<TStageDataCenter.TStageData>>();
        foreach (var data in s_Instance.m_DataLoader.DataList)
        {
            // The first row of an island creates its list, and later rows with the same IslandID
            // append to it.
            if (s_Instance.m_DataMap.IsContainsKey(data.IslandID))
            {
                s_Instance.m_DataMap[data.IslandID].Add(data);
            }
            else
            {
                List<TStageDataCenter.TStageData> list = new List<TStageDataCenter.TStageData>();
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
	
	public TStageDataCenter.TStageData GetData(int iIndex)
	{
		return m_DataLoader.GetData(iIndex);
	}
	
	/// <summary>
	/// Scans the rows in order, matching the decimal text of StageNumber against iNumber; for
	/// example "12" matches 12 but "012" does not. Returns the first match, or null when none
	/// match.
	/// </summary>
	public TStageDataCenter.TStageData GetData(string iNumber)
	{
		foreach(TStageDataCenter.TStageData t in m_DataLoader.DataList)
		{
			if(t.StageNumber.ToString().Equals(iNumber))
			{
				return t;
			}
		}
		
		return null;
	}


    /// <summary>
    /// Returns null before loading, for a null or empty ID, or for an unknown island. Otherwise
    /// returns the map's own list, so changes the caller makes show up in later lookups.
    /// </summary>
    public List<TStageDataCenter.TStageData> GetIslandStage(string iID)
    {
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iID))
        {
            return null;
        }

        if (!m_DataMap.ContainsKey(iID))
        {
            return null;
        }

        return m_DataMap[iID];
    }
}
