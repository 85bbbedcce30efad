/*
 * Loads the battle monster table once into a static instance and serves its rows three ways: by
 * list position, by MonsterID through a dictionary built at load time, or as a position found from
 * an ID. Initial must run before Instance is used, since Instance stays null until then. Release
 * clears it so the table can be reloaded. GetData by ID and MonsterID2Index both answer with a
 * not-found value rather than an exception when the table is unloaded or the ID is empty or
 * absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TBattleMonsterDataCenter {
    public class TBattleMonsterData
    {
        public int           Number;
        public string        MonsterID;
        public string        DataID;
        public int           Class;
        public int           Race;
        public int           Property;
        public int           HP;
        public int           MaxHP;
        public int           ATK;
        public int           MaxATK;
        public int           DEF;
        public int           CDMode;
        public int           InitialCD;
        public int           RegularCD;
        public string        DropID;
        public int           PreUse;
        public string        PassiveSkillID;
        public string        Skill1ID;
        public int           Skill1Rate;
        public int           Skill1CD;
        public string        Skill2ID;
        public int           Skill2Rate;
        public int           Skill2CD;
        public int           SkillGroupID;
    }

    protected static TBattleMonsterDataCenter s_Instance;

    protected TXMLLoader<TBattleMonsterData> m_DataLoader;
    protected Dictionary<string, TBattleMonsterData> m_DataMap;

    protected TBattleMonsterDataCenter() {
        m_DataLoader = new TXMLLoader<TBattleMonsterData>();
    }

    public static TBattleMonsterDataCenter Instance {
        get { return s_Instance; }
    }

    public Dictionary<string, TBattleMonsterData> DataMap
    {
        get { return m_DataMap; }
    }

    ~TBattleMonsterDataCenter() {
        if( m_DataMap != null ) {
            m_DataMap.Clear();
            m_DataMap = null;
        }
        m_DataLoader = null;
    }

    /// <summary>
    /// A repeat call is ignored while an instance exists, even with a different file.
    /// </summary>
    public static void Initial( string iFilePath, bool iIsContent = false ) {
        if( s_Instance != null ) {
            return;
        }

        s_Instance = new TBattleMonsterDataCenter();
        s_Instance.m_DataLoader.Initial( iFilePath, iIsContent );

        s_Instance.m_DataMap = new Dictionary<string, TBattleMonsterData>();
        foreach( TBattleMonsterData data in s_Instance.m_DataLoader.DataList ) {
            // Keys on MonsterID; a null or repeated MonsterID makes Dictionary.Add throw partway
            // through loading.
            s_Instance.m_DataMap.Add( data.MonsterID, data );
        }        
    }

    public static void Release() {
        s_Instance = null;
    }

    public bool IsInitial() {
        return m_DataLoader.IsInitial();
    }

    public TBattleMonsterData GetData( int iIndex ) {
        return m_DataLoader.GetData( iIndex );
    }

    public TBattleMonsterData GetData( string iID ) {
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

    /// <summary>
    /// 將怪物ID轉換成Index索引
    /// </summary>
    /// <param name="iMonsterID">怪物ID</param>
    public int MonsterID2Index( string iMonsterID ) {
        // Returns -1 for every failure case, so callers must test for it before using the result
        // as an index.
        if( IsInitial() == false ) {
            return -1;
        }

        if( string.IsNullOrEmpty( iMonsterID ) == true ) {
            return -1;
        }

        // Scans the loaded list rather than the map, because the map holds no positions; the first
        // matching row is returned, so a match in the third row gives 2.
        for( int i = 0; i < m_DataLoader.DataList.Count; ++i ) {
            if( m_DataLoader.DataList[ i ].MonsterID.Equals( iMonsterID ) == true ) {
                return i;
            }
        }

        return -1;
    }
}
