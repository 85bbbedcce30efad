/*
 * Serves the condition table from one static instance. Initial creates it once, loads rows through
 * TXMLLoader and maps each by ConditionID, and GetData returns a row by list position or by ID.
 * The ID lookup returns null when the data is not loaded, the ID is empty or no row has it.
 * Release clears the instance for a later reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class TConditionDataCenter {
    /// <summary>
    /// One table row; ConditionID is the lookup key and the other fields are carried as loaded.
    /// </summary>
    public class TConditionData
    {
        public int           Number;
        public string        ConditionID;
        public int           ActionMode;
        public int           ConditionType;
        public int           Parameter1;
        public int           Parameter2;
        public int           Parameter3;
        public int           Parameter4;
        public int           Parameter5;
        public int           Parameter6;
    }

    protected static TConditionDataCenter s_Instance;

    protected TXMLLoader<TConditionData> m_DataLoader;
    protected Dictionary<string, TConditionData> m_DataMap;

    protected TConditionDataCenter() {
        m_DataLoader = new TXMLLoader<TConditionData>();
    }

    public static TConditionDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TConditionData>  DataMap
    {
        get { return m_DataMap; }
    }

    ~TConditionDataCenter() {
        if( m_DataMap != null ) {
            m_DataMap.Clear();
            m_DataMap = null;
        }
        m_DataLoader = null;
    }

    /// <summary>
    /// Later calls return at once, so the first path passed wins until Release runs.
    /// </summary>
    public static void Initial( string iFilePath, bool iIsContent = false ) {
        if( s_Instance != null ) {
            return;
        }

        s_Instance = new TConditionDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TConditionData>();
        foreach( TConditionData data in s_Instance.m_DataLoader.DataList ) {
            // Every ConditionID must be unique and non-null, since Dictionary.Add throws
            // otherwise.
            s_Instance.m_DataMap.Add( data.ConditionID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TConditionData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    public TConditionData GetData( string iID ) {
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
