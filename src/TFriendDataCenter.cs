/// <summary>
/// Loads friend records from XML through a TXMLLoader into one shared instance and indexes them by
/// Name for lookup. Initial must run before Instance returns anything, and Release drops that
/// instance so a later Initial can load again.
/// </summary>
public class TFriendDataCenter
{
    public class TFriendData
    {
        public string               Name;
        public int                  Rank;
        public int                  FriendType;
        public string               RoleID;
        public int                  RoleLV;
    }

    protected static TFriendDataCenter                      s_Instance = null;

    protected TXMLLoader<TFriendData>                       m_DataLoader;
    protected System.Collections.Generic.Dictionary<string, TFriendData>           m_DataMap;

    protected TFriendDataCenter()
    {
        m_DataLoader = new TXMLLoader<TFriendData>();
    }

    public static TFriendDataCenter Instance
    {
        get { return s_Instance; }
    }

    public System.Collections.Generic.Dictionary<string, TFriendData> DataMap
    {
        get { return m_DataMap; }
    }

    ~TFriendDataCenter()
    {
        if (m_DataMap != null)
        {
            m_DataMap.Clear();
            m_DataMap = null;
        }
    }

    public static void Initial(string iFilePath, bool iIsContent = false)
    {
        // A repeat call returns here even with a different path, so call Release first to load
        // another file.
        if (s_Instance != null)
        {
            return;
        }

        s_Instance = new TFriendDataCenter();
        s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);

        s_Instance.m_DataMap = new System.Collections.Generic.Dictionary<string, TFriendData>();
        foreach (TFriendData data in s_Instance.m_DataLoader.DataList)
        {
            // Dictionary.Add throws on a repeated key, so each Name in the data must be unique.
            s_Instance.m_DataMap.Add(data.Name, data);
        }
    }

    public static void Release()
    {
        // Only the reference is cleared; objects still holding the old instance keep their data.
        s_Instance = null;
    }

    public bool IsInitial()
    {
        return m_DataLoader.IsInitial();
    }

    public TFriendData GetData(int iIndex)
    {
        return m_DataLoader.GetData(iIndex);
    }

    public TFriendData GetData(string iID)
    {
        // Returns null before loading finishes, for a null or empty ID, or when no record has that
        // Name.
        if (!IsInitial())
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

    public System.Collections.Generic.List<TFriendData> GetFriendList()
    {
        if (m_DataLoader.IsInitial())
        {
            return m_DataLoader.DataList;
        }

        return null;
    }
}
