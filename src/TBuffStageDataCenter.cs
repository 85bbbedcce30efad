/*
 * Loads the stage buff table into a static single instance and looks rows up by position or by
 * BuffID. Initial reads the file once through TXMLLoader and builds m_DataMap from the loader's
 * list. Later calls are ignored until Release clears the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TBuffStageDataCenter {
    public class TBuffStageData
    {
        public int           Number;
        public string        BuffID;
        public int           Target;
        public string        TargetParameter;
        public int           BuffType1;
        public int           Effect1;
        public int           BuffType2;
        public int           Effect2;        
    }

    protected static TBuffStageDataCenter s_Instance;

    protected TXMLLoader<TBuffStageData> m_DataLoader;
    protected Dictionary<string, TBuffStageData> m_DataMap;

    protected TBuffStageDataCenter() {
        m_DataLoader = new TXMLLoader<TBuffStageData>();
    }

    public static TBuffStageDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TBuffStageData>  DataMap
    {
        get { return m_DataMap; }
    }

    /// <summary>
    /// The finalizer only clears and drops references; it runs whenever the collector reclaims an
    /// instance, such as after Release.
    /// </summary>
    ~TBuffStageDataCenter() {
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

        s_Instance = new TBuffStageDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TBuffStageData>();
        foreach( TBuffStageData data in s_Instance.m_DataLoader.DataList ) {
            // A null or duplicate BuffID makes Dictionary.Add throw here, leaving the instance set
            // but its map incomplete.
            s_Instance.m_DataMap.Add( data.BuffID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TBuffStageData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    public TBuffStageData GetData( string iID ) {
        if( IsInitial() == false ) {
            return null;
        }

        // Checked before the lookup because ContainsKey throws on a null key.
        if( string.IsNullOrEmpty( iID ) == true ) {
            return null;
        }

        if( m_DataMap.ContainsKey( iID ) == false ) {
            return null;
        }

        return m_DataMap[ iID ];
    }    
}
