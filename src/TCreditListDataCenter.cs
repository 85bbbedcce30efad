/*
 * Loads a list of title and name pairs once into a static instance and exposes it only by position
 * or as the loader's whole list, with no lookup by key. Initial is ignored after the first call
 * until Release clears the instance, and Instance is null before the first call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TCreditListDataCenter {

    public class TCreditList
    {
        public string        Title;
        public string        Name;
    }

    protected static TCreditListDataCenter s_Instance;

    protected TXMLLoader<TCreditList> m_DataLoader;

    protected TCreditListDataCenter() {
        m_DataLoader = new TXMLLoader<TCreditList>();
    }

    public static TCreditListDataCenter Instance {
        get { return s_Instance; }
    }

    public List<TCreditList> DataList
    {
        get { return m_DataLoader.DataList; }
    }

    ~TCreditListDataCenter() {
        m_DataLoader = null;
    }

    /// <summary>
    /// Loads once; a second call returns without reading iFilePath.
    /// </summary>
    public static void Initial( string iFilePath, bool iIsContent = false ) {
        if( s_Instance != null ) {
            return;
        }

        s_Instance = new TCreditListDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );
    }

    public static void Release() {
        s_Instance = null;
    }

    public TCreditList GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }
}
