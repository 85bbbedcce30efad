/*
 * Loads player level rows through a TXMLLoader and builds two things from them: a map keyed by
 * level text, and a table giving the experience each level needs beyond the previous one. The
 * conversions between experience and level read rows by position. They therefore expect row i to
 * hold level i + 1, in ascending order from level 1. Initial builds everything once in one static
 * instance, and Release clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TPlayerUpgradeDataCenter
{
    public class TPlayerUpgradeData
    {
        //必須項目
        public int PlayerLv;
        public int TotalEXP;
        public int EnergyLimit;
    }

    /// <summary>
    /// Per level: m_AccumulationExp holds the row's TotalEXP, and m_NeedExp holds its difference
    /// from the previous level's TotalEXP.
    /// </summary>
    public class TPlayerUpgradeTable
    {
        public int m_Level;
        public int m_NeedExp;
        public int m_AccumulationExp;
        public int m_EnergyLimit;
    }

    protected static TPlayerUpgradeDataCenter s_Instance;

    protected TXMLLoader<TPlayerUpgradeDataCenter.TPlayerUpgradeData> m_DataLoader;

    protected Dictionary<string, TPlayerUpgradeDataCenter.TPlayerUpgradeData> m_DataMap;

    protected List<TPlayerUpgradeTable> m_TableList;

    protected TPlayerUpgradeDataCenter()
    {
        m_DataLoader = new TXMLLoader<TPlayerUpgradeDataCenter.TPlayerUpgradeData>();
    }


    public static TPlayerUpgradeDataCenter Instance
    {
        get
        {
            return s_Instance;
        }
    }


    public Dictionary<string, TPlayerUpgradeDataCenter.TPlayerUpgradeData> DataMap
    {
        get
        {
            return m_DataMap;
        }
    }


    ~TPlayerUpgradeDataCenter()
    {
        if (m_DataMap != null)
        {
            m_DataMap.Clear();
            m_DataMap = null;
        }

        m_DataLoader = null;
        m_TableList.Clear();
        m_TableList = null;
    }


    public static void Initial(string iFilePath, bool iIsContent = false)
    {
        if (s_Instance != null)
        {
            return;
        }

        // create instance
        s_Instance = new TPlayerUpgradeDataCenter();

        s_Instance.m_DataLoader.Initial(iFilePath, iIsContent);
        s_Instance.m_DataMap = new Dictionary<string, TPlayerUpgradeDataCenter.TPlayerUpgradeData>();
        s_Instance.m_TableList = new List<TPlayerUpgradeTable>();
        foreach (var data in s_Instance.m_DataLoader.DataList)
        {
            // Keys are the level as decimal text, such as "5". A repeated level makes
            // Dictionary.Add throw.
            s_Instance.m_DataMap.Add(data.PlayerLv.ToString(), data);

            TPlayerUpgradeTable upgradeTable = new TPlayerUpgradeTable();
            upgradeTable.m_Level = data.PlayerLv;
            upgradeTable.m_EnergyLimit = data.EnergyLimit;
            upgradeTable.m_AccumulationExp = data.TotalEXP;
            if (data.PlayerLv == 1)
            {
                upgradeTable.m_NeedExp = data.TotalEXP;
            }
            else
            {
                // Reads the previous level's row by position. With totals of 120 at level 2 and
                // 300 at level 3, level 3 needs 180.
                upgradeTable.m_NeedExp = data.TotalEXP - s_Instance.m_DataLoader.DataList[data.PlayerLv - 2].TotalEXP;
            }
            s_Instance.m_TableList.Add(upgradeTable);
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

    public TPlayerUpgradeDataCenter.TPlayerUpgradeData GetData(int iIndex)
    {
        return m_DataLoader.GetData(iIndex);
    }

    public TPlayerUpgradeDataCenter.TPlayerUpgradeData GetData(string iLV)
    {
        if (!this.IsInitial())
        {
            return null;
        }
        if (string.IsNullOrEmpty(iLV))
        {
            return null;
        }

        if (!m_DataMap.ContainsKey(iLV))
        {
            return null;
        }

        return m_DataMap[iLV];
    }

    public List<TPlayerUpgradeDataCenter.TPlayerUpgradeData> GetDataList()
    {
        return m_DataLoader.DataList;
    }

    /// <summary>
    /// Returns the last row when iCurrentLV is at or past the row count, and the row at level
    /// iLimitLV when iExp reaches that row's TotalEXP. Otherwise it scans from position iCurrentLV
    /// for the first row whose TotalEXP exceeds iExp and returns the row before it. With totals 10,
    /// 30, 60, 100, iCurrentLV 2, iExp 45 and iLimitLV 4, it stops at 60 and returns the row with
    /// 30. If no row exceeds iExp, it returns the first row.
    /// </summary>
    public TPlayerUpgradeDataCenter.TPlayerUpgradeData ExpToLevel(int iCurrentLV, int iExp, int iLimitLV)
    {
        if (iCurrentLV >= m_DataLoader.DataList.Count)
        {
            return m_DataLoader.DataList[m_DataLoader.DataList.Count - 1];
        }
        else if (iExp >= m_DataLoader.DataList[iLimitLV - 1].TotalEXP)
        {
            return m_DataLoader.DataList[iLimitLV - 1];
        }

        for (int i = iCurrentLV; i < m_DataLoader.DataList.Count; ++i)
        {
            if (m_DataLoader.DataList[i].TotalEXP > iExp)
            {
                return m_DataLoader.DataList[i - 1];
            }
        }

        return m_DataLoader.DataList[0];
    }

    /// <summary>
    /// Gives the fraction of the way from the total at position iCurrentLV - 1 to the total at
    /// position iCurrentLV. With totals 10, 30, 60, 100, level 2 and 45 experience gives (45 - 30)
    /// / (60 - 30) = 0.5. Level 1 divides iExp by the total at position 1 only. Levels at or below
    /// 0, or at or past the row count, give 1. The result is not clamped.
    /// </summary>
    public float ExpToPercent(int iCurrentLV, int iExp)
    {
        if (iCurrentLV >= m_DataLoader.DataList.Count || iCurrentLV <= 0)
        {
            return 1.0f;
        }

        float result = 0.0f;
        if (iCurrentLV == 1)
        {
            result = (float)iExp / (float)m_DataLoader.DataList[iCurrentLV].TotalEXP;
        }
        else
        {
            result = ((float)iExp - (float)m_DataLoader.DataList[iCurrentLV - 1].TotalEXP) / ((float)m_DataLoader.DataList[iCurrentLV].TotalEXP - (float)m_DataLoader.DataList[iCurrentLV - 1].TotalEXP);
        }

        return result;
    }

    /// <summary>
    /// Levels outside the range 1 to the table size fall back to the level 1 entry.
    /// </summary>
    public TPlayerUpgradeTable GetExpTable(int iLevel)
    {
        if (iLevel < 1 || iLevel > m_TableList.Count)
        {
            return m_TableList[0];
        }

        return m_TableList[iLevel - 1];
    }
}
