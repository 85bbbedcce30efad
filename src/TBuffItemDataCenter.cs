/*
 * Keeps the buff item table in a single static instance that Initial loads once through a
 * TXMLLoader and indexes by BuffID. Rows can be read by position via the loader or by ID via
 * m_DataMap. For the ID lookup, an unloaded table, an empty ID or an unknown ID all give null.
 * Release drops the instance so Initial can load again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TBuffItemDataCenter {
    public class TBuffItemData
    {
        public int           Number;
        public string        BuffID;
        public int           ItemType;
        public int           Target1Effect;
        public int           Target2Effect;
        public int           Target3Effect;
        public int           Target4Effect;
        public int           Target5Effect;
        public int           Target6Effect;
        public int           Target7Effect;
        public int           Target8Effect;
        public int           Target9Effect;
    }

    protected static TBuffItemDataCenter s_Instance;

    protected TXMLLoader<TBuffItemData> m_DataLoader;
    protected Dictionary<string, TBuffItemData> m_DataMap;

    protected TBuffItemDataCenter() {
        m_DataLoader = new TXMLLoader<TBuffItemData>();
    }

    public static TBuffItemDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TBuffItemData> DataMap
    {
        get { return m_DataMap; }
    }

    ~TBuffItemDataCenter() {
        if( m_DataMap != null ) {
            m_DataMap.Clear();
            m_DataMap = null;
        }
        m_DataLoader = null;
    }

    /// <summary>
    /// Returns at once if already loaded; call Release first to load a different file.
    /// </summary>
    public static void Initial( string iFilePath, bool iIsContent = false ) {
        if( s_Instance != null ) {
            return;
        }

        s_Instance = new TBuffItemDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TBuffItemData>();
        foreach( TBuffItemData data in s_Instance.m_DataLoader.DataList ) {
            // BuffID must be non-null and unique per row, or Dictionary.Add throws and the map is
            // left partly filled.
            s_Instance.m_DataMap.Add( data.BuffID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TBuffItemData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    public TBuffItemData GetData( string iID ) {
        // IsInitial asks the loader, not the map, whether data is ready.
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
