/*
 * Loads monster group rows through a TXMLLoader and builds two maps keyed by GroupID: one holds
 * the raw rows, the other holds a wave record per row listing the monster slots in use. Initial
 * fills the loader, groups the rows, then converts each grouped row through CreateTable, which
 * keeps only slots whose ID is not "0". Wave lookups read the raw map. GetGenerateMonsterList
 * reads the wave records and picks a random subset of a wave's monsters when AppearCount asks for
 * fewer than the table holds. One static instance holds all of this between Initial and Release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;		//Dictionary

public class TMonsterGroupDataCenter
{
    public class TMonsterGroupData
    {
        //必須項目
        public int Number;
        public string GroupID;
        public int Wave;
        public int AppearCount;
        public string Monster1ID;
        public int Monster1LV;
        public string Monster1Drop;
        public string Monster2ID;
        public int Monster2LV;
        public string Monster2Drop;
        public string Monster3ID;
        public int Monster3LV;
        public string Monster3Drop;
        public string Monster4ID;
        public int Monster4LV;
        public string Monster4Drop;
        public string Monster5ID;
        public int Monster5LV;
        public string Monster5Drop;
        public string Monster6ID;
        public int Monster6LV;
        public string Monster6Drop;
        public string Monster7ID;
        public int Monster7LV;
        public string Monster7Drop;
        public string Monster8ID;
        public int Monster8LV;
        public string Monster8Drop;
        public string Monster9ID;
        public int Monster9LV;
        public string Monster9Drop;
        public string Monster10ID;
        public int Monster10LV;
        public string Monster10Drop;
        public int DropMax;
        public string SceneID;
        public string MusicID;
    }

    /// <summary>
    /// One monster slot taken from a row: its ID, level and drop value.
    /// </summary>
    public class TGenerateTable
    {
        public string m_MonsterID;
        public int m_MonsterLV;
        public string m_MonsterDrop;
    }

    /// <summary>
    /// One row in spawn form: its wave, the number of monsters to appear, and the slots in use, in
    /// slot order.
    /// </summary>
    public class TGenerateMonsterData
    {
        public int m_Wave;
        public int m_AppearCount;
        public List<TGenerateTable> m_Table;

        ~TGenerateMonsterData()
        {
            m_Table.Clear();
            m_Table = null;
        }
    }

    protected static TMonsterGroupDataCenter s_Instance;

    protected TXMLLoader<TMonsterGroupDataCenter.TMonsterGroupData> m_DataLoader;

    /// <summary>
    /// Maps a GroupID to its rows in load order.
    /// </summary>
    protected Dictionary<string, List<TMonsterGroupDataCenter.TMonsterGroupData>> m_DataMap;

    /// <summary>
    /// Maps a GroupID to the converted rows. It is built from m_DataMap, so each list follows the
    /// same order as the matching raw list.
    /// </summary>
    protected Dictionary<string, List<TMonsterGroupDataCenter.TGenerateMonsterData>> m_GenerateDataMap;

    protected TMonsterGroupDataCenter()
    {
        m_DataLoader = new TXMLLoader<TMonsterGroupDataCenter.TMonsterGroupData>();
    }


    public static TMonsterGroupDataCenter Instance
    {
        get
        {
            return s_Instance;
        }
    }

    public Dictionary<string, List<TMonsterGroupDataCenter.TMonsterGroupData>> DataMap
    {
        get
        {
            return m_DataMap;
        }
    }

    public Dictionary<string, List<TMonsterGroupDataCenter.TGenerateMonsterData>> GenerateDataMap
    {
        get
        {
            return m_GenerateDataMap;
        }
    }

    ~TMonsterGroupDataCenter()
    {
        if (m_DataMap != null)
        {
            m_DataMap.Clear();
            m_DataMap = null;
        }

        if (m_GenerateDataMap != null)
        {
            m_GenerateDataMap.Clear();
            m_GenerateDataMap = null;
        }

        m_DataLoader = null;
    }


    /// <summary>
    /// Does nothing when an instance already exists, so both maps are built once per instance.
    /// </summary>
    public static void Initial(string iFilePath, bool iIsContent = false)
    {
        if (s_Instance != null)
        {
            return;
        }

        // create instance
        s_Instance = new TMonsterGroupDataCenter();

        s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
        s_Instance.m_DataMap = new Dictionary<string, List<TMonsterGroupDataCenter.TMonsterGroupData>>();
        foreach (var data in s_Instance.m_DataLoader.DataList)
        {
            // The first row of a group creates its list, and later rows append to it, keeping load
            // order.
            if (s_Instance.m_DataMap.ContainsKey(data.GroupID))
            {
                s_Instance.m_DataMap[data.GroupID].Add(data);
            }
            else
            {
                List<TMonsterGroupDataCenter.TMonsterGroupData> list = new List<TMonsterGroupDataCenter.TMonsterGroupData>();
                if (list != null)
                {
                    list.Add(data);
                    s_Instance.m_DataMap.Add(data.GroupID, list);
                }
            }
        }

        // Built from the grouped map, not from the loader directly. Rows within each group keep
        // their order, and groups come in the dictionary's enumeration order.
        s_Instance.m_GenerateDataMap = new Dictionary<string, List<TMonsterGroupDataCenter.TGenerateMonsterData>>();
        foreach (KeyValuePair<string, List<TMonsterGroupDataCenter.TMonsterGroupData>> mapData in s_Instance.m_DataMap)
        {
            foreach (var data in mapData.Value)
            {
                if (data == null)
                {
                    continue;
                }

                TMonsterGroupDataCenter.TGenerateMonsterData generateData = new TMonsterGroupDataCenter.TGenerateMonsterData();
                if (generateData != null)
                {
                    generateData.m_Wave = data.Wave;
                    generateData.m_AppearCount = data.AppearCount;
                    generateData.m_Table = new List<TMonsterGroupDataCenter.TGenerateTable>();

                    // Ten slots are tried in order, and only those with an ID other than "0" are
                    // added. A row with slots 1 and 2 filled and the rest set to "0" yields a
                    // table of two entries.
                    s_Instance.CreateTable(generateData.m_Table, data.Monster1ID, data.Monster1LV, data.Monster1Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster2ID, data.Monster2LV, data.Monster2Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster3ID, data.Monster3LV, data.Monster3Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster4ID, data.Monster4LV, data.Monster4Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster5ID, data.Monster5LV, data.Monster5Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster6ID, data.Monster6LV, data.Monster6Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster7ID, data.Monster7LV, data.Monster7Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster8ID, data.Monster8LV, data.Monster8Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster9ID, data.Monster9LV, data.Monster9Drop);
                    s_Instance.CreateTable(generateData.m_Table, data.Monster10ID, data.Monster10LV, data.Monster10Drop);
                }

                if (s_Instance.m_GenerateDataMap.ContainsKey(data.GroupID))
                {
                    s_Instance.m_GenerateDataMap[data.GroupID].Add(generateData);
                }
                else
                {
                    List<TMonsterGroupDataCenter.TGenerateMonsterData> list = new List<TMonsterGroupDataCenter.TGenerateMonsterData>();
                    if (list != null)
                    {
                        list.Add(generateData);
                        s_Instance.m_GenerateDataMap.Add(data.GroupID, list);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends one entry for the slot unless its ID is exactly "0". A null list makes it do
    /// nothing.
    /// </summary>
    protected void CreateTable(List<TGenerateTable> iList, string iID, int iLV, string iDropID)
    {
        if (iList == null)
        {
            return;
        }

        TGenerateTable table = null;
        if (!iID.Equals("0"))
        {
            table = new TGenerateTable();
            table.m_MonsterID = iID;
            table.m_MonsterLV = iLV;
            table.m_MonsterDrop = iDropID;
            iList.Add(table);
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

    public TMonsterGroupDataCenter.TMonsterGroupData GetData(int iIndex)
    {
        return m_DataLoader.GetData(iIndex);
    }

    /// <summary>
    /// Returns the group's row list itself, or null before loading, for a null or empty ID, or for
    /// an unknown group.
    /// </summary>
    public List<TMonsterGroupDataCenter.TMonsterGroupData> GetData(string iID)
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

    /// <summary>
    /// iWave is used as a zero-based position in the group's row list, not compared with the Wave
    /// field. A position past the end makes the list indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public TMonsterGroupDataCenter.TMonsterGroupData GetData(string iID, int iWave)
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

        return m_DataMap[iID][iWave];
    }

    /// <summary>
    /// Returns the number of rows in the group, or 0 before loading, for a null or empty ID, or for
    /// an unknown group.
    /// </summary>
    public int GetTotalWave(string iID)
    {
        if (!this.IsInitial())
        {
            return 0;
        }
        if (string.IsNullOrEmpty(iID))
        {
            return 0;
        }
        if (!m_DataMap.ContainsKey(iID))
        {
            return 0;
        }

        return m_DataMap[iID].Count;
    }

    /// <summary>
    /// Finds the first record in the group whose m_Wave equals iWave and returns a new list of its
    /// table entries, possibly cut down at random. Returns null when nothing matches or any earlier
    /// check fails.
    /// </summary>
    public List<TGenerateTable> GetGenerateMonsterList(string iGroupID, int iWave)
    {
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iGroupID))
        {
            return null;
        }

        if (!m_GenerateDataMap.ContainsKey(iGroupID))
        {
            return null;
        }

        List<TGenerateMonsterData> list = m_GenerateDataMap[iGroupID];
        if (list == null)
        {
            return null;
        }

        foreach (var data in list)
        {
            if (data == null)
            {
                continue;
            }

            if (data.m_Wave == iWave)
            {
                // A copy is made so the random removals below leave the stored table untouched.
                // The entries themselves are shared with the stored table.
                List<TGenerateTable> loadArray = new List<TGenerateTable>();
                foreach (var loadData in data.m_Table)
                {
                    loadArray.Add(loadData);
                }

                // An AppearCount of 0, or one at least as large as the table, means every slot
                // appears.
                if (data.m_AppearCount >= data.m_Table.Count || data.m_AppearCount == 0)
                {
                    return loadArray;
                }
                // Removes (table size minus AppearCount) entries at random positions; with five
                // entries and an AppearCount of 2 it removes three, leaving two. Random.Range with
                // int arguments excludes its upper bound, so each index stays within the shrinking
                // list.
                for (int i = 0, count = data.m_Table.Count - data.m_AppearCount; i < count; i++)
                {
                    int removeIndex = UnityEngine.Random.Range(0, loadArray.Count);
                    loadArray.RemoveAt(removeIndex);
                }

                return loadArray;
            }
        }

        return null;
    }
}
