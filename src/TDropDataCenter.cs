/*
 * Loads the drop table once into a static instance keyed by DropID and turns a row into one random
 * drop. GetDropItem looks the row up with GetData and draws a single roll. It checks the roll
 * against the cumulative role and treasure box rates in order, so the first bracket containing the
 * roll decides the item. Initial must have run first, and Release clears the instance for
 * reloading.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDropDataCenter {
    public class TDropData
    {
        public int           Number;
        public string        DropID;
        public int           RoleRate;
        public int           MaxLV;
        public int           LVMode;
        public int           TreasureBox1;
        public int           TreasureBox1Rate;
        public int           TreasureBox2;
        public int           TreasureBox2Rate;
        public int           TreasureBox3;
        public int           TreasureBox3Rate;
    }

    /// <summary>
    /// Result of one roll: the drop type plus a value, which is a level for a role or the box's
    /// value for money; GetDropItem leaves m_Value2 at 0.
    /// </summary>
    public class TDropItem
    {
        public TGlobalEnum.DROP_ITEM_TYPE e_DropItemType;
        public int m_Value1;
        public int m_Value2;
    }

    protected static TDropDataCenter s_Instance;

    protected TXMLLoader<TDropData> m_DataLoader;
    protected Dictionary<string, TDropData> m_DataMap;

    protected TDropDataCenter() {
        m_DataLoader = new TXMLLoader<TDropData>();
    }

    public static TDropDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TDropData>  DataMap
    {
        get { return m_DataMap; }
    }

    ~TDropDataCenter() {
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

        s_Instance = new TDropDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TDropData>();
        foreach( TDropData data in s_Instance.m_DataLoader.DataList ) {
            // A null or repeated DropID makes Dictionary.Add throw.
            s_Instance.m_DataMap.Add( data.DropID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TDropData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    public TDropData GetData( string iDropID ) {
        if( IsInitial() == false ) {
            return null;
        }

        if( string.IsNullOrEmpty( iDropID ) == true ) {
            return null;
        }

        if( m_DataMap.ContainsKey( iDropID ) == false ) {
            return null;
        }

        return m_DataMap[ iDropID ];
    }

    /// <summary>
    /// 取得掉落物品
    /// </summary>
    /// <param name="iDropID">掉落table資料ID</param>
    public TDropItem GetDropItem( string iDropID ) {
        
        // Gives null for an unloaded table, an empty ID or an unknown ID, and then no item is
        // built.
        TDropData dropData = GetData( iDropID );

        if( dropData == null ) {
            return null;
        }

        TDropItem dropItem = new TDropItem();

        if( dropItem == null ) {
            return null;
        }

        // 取得亂數
        int rate = Random.Range( 1, 1000 );

        // 符合角色
        if( rate <= dropData.RoleRate ) {
            // The integer Random.Range excludes its upper bound, so the roll is 1 to 999; with
            // RoleRate 100 and TreasureBox1Rate 200, rolls 1 to 100 give a role and 101 to 300
            // give box 1.
            dropItem.e_DropItemType = TGlobalEnum.DROP_ITEM_TYPE.ROLE;
            dropItem.m_Value1 = dropData.MaxLV;
            if( dropData.LVMode == 2 ) {
                // With LVMode 2 the level is drawn from 1 up to MaxLV minus 1, since the upper
                // bound is exclusive; any other mode gives exactly MaxLV.
                dropItem.m_Value1 = Random.Range( 1, dropData.MaxLV );
            }
        }        // 符合箱子1
        else if( rate <= ( dropData.RoleRate + dropData.TreasureBox1Rate ) ) {
            dropItem.e_DropItemType = TGlobalEnum.DROP_ITEM_TYPE.MONEY;
            dropItem.m_Value1 = dropData.TreasureBox1;
        }        // 符合箱子2
        else if( rate <= ( dropData.RoleRate + dropData.TreasureBox1Rate + dropData.TreasureBox2Rate ) ) {
            dropItem.e_DropItemType = TGlobalEnum.DROP_ITEM_TYPE.MONEY;
            dropItem.m_Value1 = dropData.TreasureBox2;
        }        // 符合箱子3
        else if( rate <= ( dropData.RoleRate + dropData.TreasureBox1Rate + dropData.TreasureBox2Rate + dropData.TreasureBox3Rate ) ) {
            dropItem.e_DropItemType = TGlobalEnum.DROP_ITEM_TYPE.MONEY;
            dropItem.m_Value1 = dropData.TreasureBox3;
        }

        // If the roll passes every cumulative rate, the item is still returned with its fields at
        // their defaults (type value 0, values 0).
        return dropItem;
    }
}
