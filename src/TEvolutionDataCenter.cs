using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 可以取得進化的資料
/// </summary>
public class TEvolutionDataCenter {
    public class TEvolutionData
    {
        public int           Number;
        public string        EvolutionID;
        public int           Spend;
        public string        RoleID1;
        public string        RoleID2;
        public string        RoleID3;
        public string        RoleID4;
        public string        RoleID5;
    }

    protected static TEvolutionDataCenter s_Instance;

    protected TXMLLoader<TEvolutionData> m_DataLoader;
    protected Dictionary<string, TEvolutionData> m_DataMap;

    protected TEvolutionDataCenter() {
        m_DataLoader = new TXMLLoader<TEvolutionData>();
    }

    public static TEvolutionDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TEvolutionData>  DataMap
    {
        get { return m_DataMap; }
    }

    ~TEvolutionDataCenter() {
        if( m_DataMap != null ) {
            m_DataMap.Clear();
            m_DataMap = null;
        }
        m_DataLoader = null;
    }

    public static void Initial( string iFilePath, bool iIsContent = false ) {
        if( s_Instance != null ) {
            return;
        }
        
        s_Instance = new TEvolutionDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TEvolutionData>();
        foreach( TEvolutionData data in s_Instance.m_DataLoader.DataList ) {
            // EvolutionID must be unique, because Add throws on a duplicate.
            s_Instance.m_DataMap.Add( data.EvolutionID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TEvolutionData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    /// <summary>
    /// Returns null when the table is not loaded, the ID is empty or the ID is unknown.
    /// </summary>
    public TEvolutionData GetData( string iID ) {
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
