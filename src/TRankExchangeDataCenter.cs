/*
 * Loads rank exchange rows through a TXMLLoader and copies them into a list held by one static
 * instance. Lookups go by ExchaID alone or by ExchaID together with Number. Initial builds the
 * instance and the list once, and Release clears the instance so the data can be loaded again.
 */
using UnityEngine;

public class TRankExchangeDataCenter
{

	public class TRankExchangeData
	{ 
		//必須項目
		public int Number;
		public string ExchaID;
        public int Price;
        public int ExchaType;
        public string ExchaParameter1;
        public int ExchaParameter2;
        public int ExchaParameter3;
    }


	protected static TRankExchangeDataCenter s_Instance;

	protected TXMLLoader<TRankExchangeDataCenter.TRankExchangeData> m_DataLoader;

    /// <summary>
    /// A new list with the loader's rows in load order. The row objects are shared with the loader.
    /// </summary>
    protected System.Collections.Generic.List<TRankExchangeDataCenter.TRankExchangeData> m_DataList;
	
	
	protected TRankExchangeDataCenter()
	{
		m_DataLoader = new TXMLLoader<TRankExchangeDataCenter.TRankExchangeData>();
	}


	public static TRankExchangeDataCenter Instance
	{
		get {
			return s_Instance;
		}
	}

    public System.Collections.Generic.List<TRankExchangeDataCenter.TRankExchangeData> DataList
    {
        get
        {
            return m_DataList;
        }
    }

	~TRankExchangeDataCenter()
	{
		m_DataLoader = null;
	}

	
	/// <summary>
	/// Returns at once when an instance already exists.
	/// </summary>
	public static void Initial(string iFilePath, bool iIsContent = false)
	{
		if(s_Instance != null)
		{
			return;
		}
		
		// create instance
		s_Instance = new TRankExchangeDataCenter();
		
		s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
        s_Instance.m_DataList = new System.Collections.Generic.List<TRankExchangeDataCenter.TRankExchangeData>();
        foreach (TRankExchangeDataCenter.TRankExchangeData data in s_Instance.m_DataLoader.DataList)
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
    /// Returns the first row, in load order, whose ExchaID and Number both match. Returns null
    /// before loading, for a null or empty ID, or when nothing matches.
    /// </summary>
    public TRankExchangeDataCenter.TRankExchangeData GetData(string iID, int iNumber)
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
            if (m_DataList[i].ExchaID == iID && m_DataList[i].Number == iNumber)
            {
                return m_DataList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a new list of every row with that ExchaID, in load order, or an empty list when none
    /// match. Returns null before loading or for a null or empty ID.
    /// </summary>
    public System.Collections.Generic.List<TRankExchangeDataCenter.TRankExchangeData> GetData(string iID)
    {
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iID))
        {
            return null;
        }

        System.Collections.Generic.List<TRankExchangeDataCenter.TRankExchangeData> dataList = new System.Collections.Generic.List<TRankExchangeData>();
        
        for (int i = 0; i < m_DataList.Count; ++i)
        {
            if (m_DataList[i].ExchaID == iID)
            {
                dataList.Add(m_DataList[i]);
            }
        }

        return dataList;
    }
}
