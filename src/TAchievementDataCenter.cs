/*
 * Holds the Achievement table as one process-wide instance. Initial creates it once, has a
 * TXMLLoader read the rows from iFilePath (or from content when iIsContent is true), then indexes
 * every row by AchID in m_DataMap. Rows can be read by list position through the loader or by ID
 * through the map. Release only drops the static reference, so a later Initial loads again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 此資料管理員可以讀取Achievement表
/// </summary>
public class TAchievementDataCenter {
    /// <summary>
    /// One row of the table; AchID is the key used for m_DataMap.
    /// </summary>
    public class TAchievementData
    {
        public int           Number;
        public string        AchID;
        public string        RequireAchID;
        public int           Show;
        public int           AchType;
        public int           AchNumber;
        public int           RewardTypeA;
        public int           RewParameterA1;
        public int           RewParameterA2;
        public string        RewParameterA3;
        public int           RewardTypeB;
        public int           RewParameterB1;
        public int           RewParameterB2;
        public string        RewParameterB3;       
    }

    protected static TAchievementDataCenter s_Instance;

    protected TXMLLoader<TAchievementData> m_DataLoader;
    protected Dictionary<string, TAchievementData> m_DataMap;

    protected TAchievementDataCenter() {
        m_DataLoader = new TXMLLoader<TAchievementData>();
    }

    public static TAchievementDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TAchievementData>  DataMap
    {
        get { return m_DataMap; }
    }

    ~TAchievementDataCenter() {
        if( m_DataMap != null ) {
            m_DataMap.Clear();
            m_DataMap = null;
        }
        m_DataLoader = null;
    }

    /// <summary>
    /// Does nothing once an instance exists, so a second call with another path keeps the old data
    /// until Release is called.
    /// </summary>
    public static void Initial( string iFilePath, bool iIsContent = false ) {
        if( s_Instance != null ) {
            return;
        }

        s_Instance = new TAchievementDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TAchievementData>();
        foreach( TAchievementData data in s_Instance.m_DataLoader.DataList ) {
            // Dictionary.Add throws on a null or repeated AchID, so each row's ID must be present
            // and unique.
            s_Instance.m_DataMap.Add( data.AchID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TAchievementData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    public TAchievementData GetData( string iID ) {
        // Returns null instead of throwing for an unloaded table, an empty ID or an unknown ID.
        if( IsInitial() == false ) {
            return null;
        }

        if( string.IsNullOrEmpty( iID ) == true ) {
            return null;
        }

        if( m_DataMap.ContainsKey( iID ) == false ) {
            return null;
        }

        return m_DataMap[ iID ];
    }
}
