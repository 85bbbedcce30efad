/*
 * Loads help rows through a TXMLLoader and indexes them by HelpId in a dictionary held by one
 * static instance. Initial creates the instance and fills both the loader and the map. GetData
 * then reads a row either by position or by ID, and Release clears the instance so Initial can
 * load again.
 */
using UnityEngine;
using System.Collections.Generic;		//Dictionary

public class THelpDataCenter
{
    public class THelpData
    {
        //必須項目
        public string HelpId;
        public int HelpCount;
    }

    protected static THelpDataCenter s_Instance;

    protected TXMLLoader<THelpDataCenter.THelpData> m_DataLoader;

    protected Dictionary<string, THelpDataCenter.THelpData> m_DataMap;


    protected THelpDataCenter()
    {
        m_DataLoader = new TXMLLoader<THelpDataCenter.THelpData>();
    }


    public static THelpDataCenter Instance
    {
        get
        {
            return s_Instance;
        }
    }


    public Dictionary<string, THelpDataCenter.THelpData> DataMap
    {
        get
        {
            return m_DataMap;
        }
    }


    ~THelpDataCenter()
    {
        if (m_DataMap != null)
        {
            m_DataMap.Clear();
            m_DataMap = null;
        }

        m_DataLoader = null;
    }


    /// <summary>
    /// Does nothing when an instance already exists. The loader is always started with its second
    /// argument set to false.
    /// </summary>
    public static void Initial(string iFilePath)
    {
        if (s_Instance != null)
        {
            return;
        }

        // create instance
        s_Instance = new THelpDataCenter();

        s_Instance.m_DataLoader.Initial(iFilePath, false);
        s_Instance.m_DataMap = new Dictionary<string, THelpDataCenter.THelpData>();
        foreach (THelpDataCenter.THelpData data in s_Instance.m_DataLoader.DataList)
        {
            // Dictionary.Add throws when two rows share a HelpId or a HelpId is null, which stops
            // the map build part way through.
            s_Instance.m_DataMap.Add(data.HelpId, data);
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

    public THelpDataCenter.THelpData GetData(int iIndex)
    {
        return m_DataLoader.GetData(iIndex);
    }

    /// <summary>
    /// Returns null before loading, for a null or empty ID, or when no row has that ID.
    /// </summary>
    public THelpDataCenter.THelpData GetData(string iID)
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
