/*
 * Loads rank reward rows through a TXMLLoader and copies them into a list held by one static
 * instance. Lookups go by RankID alone or by RankID together with Number. Each row carries five
 * reward slots, A to E, each with a type, one text parameter and one number parameter. Initial
 * builds the instance and the list once, and Release clears it so a later Initial loads again.
 */
using UnityEngine;

public class TRankRewardDataCenter
{
	/// <summary>
	/// One reward row. The A to E groups repeat the same three fields, so code reading rewards must
	/// pick each slot's fields by name.
	/// </summary>
	public class TRankRewardData
	{ 
		//必須項目
		public int Number;
        public string RankID;
        public string RankKey;
        public int Threshold;
        public int UpLimit;
        public int LowLimit;
        public int RewardTypeA;
        public string RewParameterA1;
        public int RewParameterA2;
        public int RewardTypeB;
        public string RewParameterB1;
        public int RewParameterB2;
        public int RewardTypeC;
        public string RewParameterC1;
        public int RewParameterC2;
        public int RewardTypeD;
        public string RewParameterD1;
        public int RewParameterD2;
        public int RewardTypeE;
        public string RewParameterE1;
        public int RewParameterE2;
    }

    protected static TRankRewardDataCenter s_Instance;

    protected TXMLLoader<TRankRewardDataCenter.TRankRewardData> m_DataLoader;

    /// <summary>
    /// A new list with the loader's rows in load order. The row objects are shared with the loader,
    /// so editing a row here also changes the loader's copy.
    /// </summary>
    protected System.Collections.Generic.List<TRankRewardDataCenter.TRankRewardData> m_DataList;
	
	
	protected TRankRewardDataCenter()
	{
		m_DataLoader = new TXMLLoader<TRankRewardDataCenter.TRankRewardData>();
	}


	public static TRankRewardDataCenter Instance
	{
		get {
			return s_Instance;
		}
	}

    public System.Collections.Generic.List<TRankRewardDataCenter.TRankRewardData> DataList
    {
        get
        {
            return m_DataList;
        }
    }

	~TRankRewardDataCenter()
	{
		m_DataLoader = null;
	}

	
	/// <summary>
	/// Returns at once when an instance already exists, so a call with another path has no effect
	/// until Release runs.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if(s_Instance != null)
		{
			return;
		}
		
		// create instance
		s_Instance = new TRankRewardDataCenter();
		
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
        s_Instance.m_DataList = new System.Collections.Generic.List<TRankRewardDataCenter.TRankRewardData>();
        foreach (TRankRewardDataCenter.TRankRewardData data in s_Instance.m_DataLoader.DataList)
        {
            s_Instance.m_DataList.Add(data);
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

	/// <summary>
	/// Returns the first row, in load order, whose RankID and Number both match. Returns null
	/// before loading, for a null or empty ID, or when nothing matches. The string == compares
	/// values, not references.
	/// </summary>
	public TRankRewardDataCenter.TRankRewardData GetData(string iID, int iNumber)
	{
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iID))
        {
            return null;
        }

        for (int i = 0; i < m_DataList.Count; ++i)
        {
            if (m_DataList[i].RankID == iID && m_DataList[i].Number == iNumber)
            {
                return m_DataList[i];
            }
        }
		
		return null;
	}

    /// <summary>
    /// Returns a new list of every row with that RankID, in load order, or an empty list when none
    /// match. Returns null before loading or for a null or empty ID. Adding to or removing from the
    /// result leaves the stored list unchanged.
    /// </summary>
    public System.Collections.Generic.List<TRankRewardDataCenter.TRankRewardData> GetData(string iID)
    {
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iID))
        {
            return null;
        }

        System.Collections.Generic.List<TRankRewardDataCenter.TRankRewardData> dataList = new System.Collections.Generic.List<TRankRewardData>();

        for (int i = 0; i < m_DataList.Count; ++i)
        {
            if (m_DataList[i].RankID == iID)
            {
                dataList.Add(m_DataList[i]);
            }
        }

        return dataList;
    }
}
