/*
 * Tracks which wave of a stage is running and spawns its enemies. A scene instance registers
 * itself as the static Instance in Awake. InitialLevelOnline, InitialLevel or Intial then sets the
 * wave count from server battle data, from a monster group table or from a fixed three-wave setup,
 * and resets the current wave to 1. Each wave, BuildEnemyOnline or BuildEnemy2 looks up each
 * monster's row in TBattleMonsterDataCenter, creates it through TEnemyManager and records the wave
 * type. NextWave advances the 1-based counter without passing the total.
 */
using UnityEngine;
using System.Collections.Generic;

// 關卡中波數的管理員
/// <summary>
/// 波數管理員
/// </summary>
public class TWaveManager : MonoBehaviour {    
    //================================================================

    public class TEnemyData {
        public string m_ID;
        public int m_HP;                    // 運算後的血量
        public int m_Power;                 // 運算後的戰力
        public int m_CD;                    // 運算後的CD
    }

    //================================================================

    public class TWaveData {
        /// <summary>
        /// One wave's enemies, filled only by Intial.
        /// </summary>
        public TEnemyData[] m_Enemys;
    }

    //================================================================

    public enum WAVE_TYPE {
        /// <summary>
        /// NORMAL, SMALLBOSS and BOSS match monster Class 3, 2 and 1 in the build methods.
        /// </summary>
        NORMAL = 0,
        SMALLBOSS,
        BOSS,
        MAX
    };

    //================================================================

    // Protected Member
    protected static TWaveManager s_Instance;

    /// <summary>
    /// Total waves; the Initial methods and SetTotalWave overwrite it, and NextWave and IsBossWave
    /// compare against it.
    /// </summary>
    protected int m_WaveCount;
    /// <summary>
    /// 1-based wave number; the build methods read list element m_CurrentWave - 1.
    /// </summary>
    protected int m_CurrentWave;
    protected TWaveData[] m_Waves;

    /// <summary>
    /// One group entry per wave, set by InitialLevel and read by BuildEnemy2.
    /// </summary>
    protected List<TMonsterGroupDataCenter.TMonsterGroupData> m_MonsterGroupDataList;

    /// <summary>
    /// Set by the build methods to the class of the last matching monster they spawn; it keeps the
    /// previous value when none matches.
    /// </summary>
    protected WAVE_TYPE e_WaveType;         //此波的怪物類型

    // Public Member
    public int m_TotalWave;

    //================================================================

    #region   Auto Properties

    public static TWaveManager Instance {
        get { return s_Instance; }
    }

    #endregion

    //================================================================

    /// <summary>
    /// Awake
    /// </summary>
    void Awake() {
        // Only the first instance becomes Instance; a later one removes just this component with
        // Destroy(this), and since Destroy is deferred, the fields below are still set on it.
        if( s_Instance == null ) {
            s_Instance = this;
        } else {
            Destroy( this );
        }

        // Starts from the serialized m_TotalWave until an Initial method replaces it.
        m_WaveCount = m_TotalWave;
        m_CurrentWave = 1;
    }

    //================================================================

    /// <summary>
    /// OnDestroy
    /// </summary>
    void OnDestroy() {
        // Clears Instance only when it is this object, so destroying a rejected duplicate does not
        // unregister the active one.
        if( s_Instance == this ) {
            s_Instance = null;
        }

        m_Waves = null;
    }

    //================================================================

    /// <summary>
    /// 連線取得關卡內容
    /// </summary>
    public void InitialLevelOnline()
    {
        // Requires TBattlePrepareAgent's battle data to be ready; there is one wave per
        // m_WaveMonster entry.
        m_WaveCount = TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster.Count;
        m_CurrentWave = 1;
    }

    //================================================================

    /// <summary>
    /// 初始化關卡
    /// </summary>
    /// <param name="iID"></param>
    public void InitialLevel(string iID) {
        if( string.IsNullOrEmpty( iID ) ) {
            return;
        }

        // Logs and returns without changing the count or wave when no group list exists for the
        // ID; an empty ID returns silently.
        m_MonsterGroupDataList = TMonsterGroupDataCenter.Instance.GetData( iID );
        if( m_MonsterGroupDataList == null ) {
            TDebug.Log( "無法找到怪物群組資料 : " + iID );
            return;
        }

        // The group count becomes the wave count, so BuildEnemy2 expects one group per wave in
        // wave order.
        m_WaveCount = m_MonsterGroupDataList.Count;
        m_CurrentWave = 1;
    }

    //================================================================

    /// <summary>
    /// 初始化
    /// </summary>
    public void Intial( int iLevelID ) {
        // Builds three fixed waves: three enemies with 1000 HP and CD 5, three with 800 HP and CD
        // 4, then one with 10000 HP, 300 power and CD 5.
        m_WaveCount = 3;
        m_CurrentWave = 1;

        // 定義波
        m_Waves = new TWaveData[ m_WaveCount ];

        // 定義出怪 - Wave1
        m_Waves[ 0 ] = new TWaveData();
        m_Waves[ 0 ].m_Enemys = new TEnemyData[ 3 ];

        // M04030155 * 3
        for( int i = 0; i < 3; ++i ) {
            m_Waves[ 0 ].m_Enemys[ i ] = new TEnemyData();
            m_Waves[ 0 ].m_Enemys[ i ].m_ID = "M04030155";
            m_Waves[ 0 ].m_Enemys[ i ].m_HP = 1000;
            m_Waves[ 0 ].m_Enemys[ i ].m_Power = 100;
            m_Waves[ 0 ].m_Enemys[ i ].m_CD = 5;
        }

        // 定義出怪 - Wave2
        m_Waves[ 1 ] = new TWaveData();
        m_Waves[ 1 ].m_Enemys = new TEnemyData[ 3 ];

        // M04030156 * 3
        for( int i = 0; i < 3; ++i ) {
            m_Waves[ 1 ].m_Enemys[ i ] = new TEnemyData();
            m_Waves[ 1 ].m_Enemys[ i ].m_ID = "M04030156";
            m_Waves[ 1 ].m_Enemys[ i ].m_HP = 800;
            m_Waves[ 1 ].m_Enemys[ i ].m_Power = 100;
            m_Waves[ 1 ].m_Enemys[ i ].m_CD = 4;
        }

        // 定義出怪 - Wave3
        m_Waves[ 2 ] = new TWaveData();
        m_Waves[ 2 ].m_Enemys = new TEnemyData[ 1 ];

        // M04030157 * 1
        for( int i = 0; i < 1; ++i ) {
            m_Waves[ 2 ].m_Enemys[ i ] = new TEnemyData();
            m_Waves[ 2 ].m_Enemys[ i ].m_ID = "M04030157";
            m_Waves[ 2 ].m_Enemys[ i ].m_HP = 10000;
            m_Waves[ 2 ].m_Enemys[ i ].m_Power = 300;
            m_Waves[ 2 ].m_Enemys[ i ].m_CD = 5;
        }
    }

    //================================================================

    /// <summary>
    /// 取得目前的波數
    /// </summary>
    public int GetCurrentWave() {
        return m_CurrentWave;
    }

    //================================================================

    /// <summary>
    /// 設置目前波數
    /// </summary>
    public void SetCurrentWave( int iCurWave ) {
        // Not checked against the total, so the build methods rely on the caller passing a value
        // from 1 to GetTotalWave().
        m_CurrentWave = iCurWave;
    }

    //================================================================

    /// <summary>
    /// 取得總波數
    /// </summary>
    public int GetTotalWave() {
        return m_WaveCount;
    }

    //================================================================

    /// <summary>
    /// 設置總波數
    /// </summary>
    public void SetTotalWave( int iTotalWave ) {
        m_WaveCount = iTotalWave;
    }

    //================================================================

    /// <summary>
    /// 是否為最後一波
    /// </summary>
    public bool IsBossWave() {
        // True from the last wave on: with 3 waves, waves 3 and higher return true; with a total
        // of 0 it is true from wave 1.
        return ( m_CurrentWave >= m_WaveCount ) ? true : false;
    }

    //================================================================

    /// <summary>
    /// 取得波數的類型
    /// </summary>
    public WAVE_TYPE GetWaveType() {
        return e_WaveType;
    }

    //================================================================

    /// <summary>
    /// 製造指定波數的怪物群
    /// </summary>
    public void BuildEnemyOnline()
    {
        // Returns without spawning once the wave number passes the server's wave count, as with
        // wave 4 of 3.
        if (m_CurrentWave > TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster.Count)
        {
            return;
        }

        // The list is 0-based, so wave 1 reads element 0.
        List<TBattlePrepareAgent.TBattleMonster> oMonsterList = TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster[m_CurrentWave - 1];

        // Counts every entry, including skipped ones, so each enemy keeps its position in the
        // server list.
        int nDataIndex=0;

        foreach (TBattlePrepareAgent.TBattleMonster battleMonster in oMonsterList)
        {
            TBattleMonsterDataCenter.TBattleMonsterData monsterData = TBattleMonsterDataCenter.Instance.GetData(battleMonster.m_MonsterID);
            // Monsters missing from the table are skipped but still advance the index.
            if (monsterData == null)
            {
                nDataIndex++;
                continue;
            }
            // Class 3 fades in by alpha; classes 2 and 1 use a top-down fade, and only class 1 is
            // initialized with the boss flag here. Any other class spawns nothing.
            if( monsterData.Class == 3 ) {                              // Normal
                TEnemyMonster enemy = TEnemyManager.Instance.CreateEnemy( monsterData.DataID, 
                                                                          TGlobal.s_DefaultEnemyPos, 
                                                                          TEnemyMonster.FADE_TYPE.ALPHA );
                // Stores the wave and list position on the enemy before Initial runs.
                enemy.OnlineWave = m_CurrentWave;
                enemy.OnlineDataIndex = nDataIndex;
                enemy.Initial( monsterData, battleMonster.m_MonsterLV, false );
                e_WaveType = WAVE_TYPE.NORMAL;
            }
            else if( monsterData.Class == 2 ) {                         // Small Boss
                TEnemyMonster enemy = TEnemyManager.Instance.CreateEnemy( monsterData.DataID,
                                                                          TGlobal.s_DefaultEnemyPos,
                                                                          TEnemyMonster.FADE_TYPE.TOP_DOWN );
                enemy.OnlineWave = m_CurrentWave;
                enemy.OnlineDataIndex = nDataIndex; 
                enemy.Initial( monsterData, battleMonster.m_MonsterLV, false );
                e_WaveType = WAVE_TYPE.SMALLBOSS;
            }
            else if( monsterData.Class == 1 ) {                         // Boss
                TEnemyMonster enemy = TEnemyManager.Instance.CreateEnemy( monsterData.DataID,
                                                                          TGlobal.s_DefaultEnemyPos,
                                                                          TEnemyMonster.FADE_TYPE.TOP_DOWN );

                enemy.OnlineWave = m_CurrentWave;
                enemy.OnlineDataIndex = nDataIndex;
                enemy.Initial( monsterData, battleMonster.m_MonsterLV, true );
                e_WaveType = WAVE_TYPE.BOSS;
            }

            nDataIndex++;
        }
    }

    /// <summary>
    /// 製造指定波數的怪物群
    /// </summary>
    public void BuildEnemy2() {
        // Requires InitialLevel to have set the list and m_CurrentWave to be from 1 to its count,
        // or the list indexer throws ArgumentOutOfRangeException.
        TMonsterGroupDataCenter.TMonsterGroupData monsterGroup = m_MonsterGroupDataList[ m_CurrentWave - 1 ];
        if( monsterGroup == null ) {
            return;
        }
        
        // 目前波數和群組不同
        if( monsterGroup.Wave != m_CurrentWave ) {
            return;
        }

        // 依照波數取得波數內的出怪資訊
        List<TMonsterGroupDataCenter.TGenerateTable> monsterList = TMonsterGroupDataCenter.Instance.GetGenerateMonsterList( monsterGroup.GroupID, m_CurrentWave );
        // The generate list comes from the group's ID and the wave number; null means nothing
        // spawns.
        if( monsterList == null ) {
            return;
        }

        // 建立怪物
        foreach( TMonsterGroupDataCenter.TGenerateTable genTable in monsterList ) {
            // 取得該怪物資訊
            TBattleMonsterDataCenter.TBattleMonsterData monsterData = TBattleMonsterDataCenter.Instance.GetData( genTable.m_MonsterID );
            if( monsterData == null ) {
                continue;
            }

            // Uses the same class mapping as BuildEnemyOnline, except that class 2 is also
            // initialized with the boss flag; monsters missing from the table or with other
            // classes are skipped.
            if( monsterData.Class == 3 ) {                              // Normal
                TEnemyMonster enemy = TEnemyManager.Instance.CreateEnemy( monsterData.DataID, 
                                                                          TGlobal.s_DefaultEnemyPos, 
                                                                          TEnemyMonster.FADE_TYPE.ALPHA );
                enemy.Initial( monsterData, genTable.m_MonsterLV, false );
                e_WaveType = WAVE_TYPE.NORMAL;
            }
            else if( monsterData.Class == 2 ) {                         // Small Boss
                TEnemyMonster enemy = TEnemyManager.Instance.CreateEnemy( monsterData.DataID,
                                                                          TGlobal.s_DefaultEnemyPos,
                                                                          TEnemyMonster.FADE_TYPE.TOP_DOWN );
                enemy.Initial( monsterData, genTable.m_MonsterLV, true );
                e_WaveType = WAVE_TYPE.SMALLBOSS;
            }
            else if( monsterData.Class == 1 ) {                         // Boss
                TEnemyMonster enemy = TEnemyManager.Instance.CreateEnemy( monsterData.DataID,
                                                                          TGlobal.s_DefaultEnemyPos,
                                                                          TEnemyMonster.FADE_TYPE.TOP_DOWN );
                enemy.Initial( monsterData, genTable.m_MonsterLV, true );
                e_WaveType = WAVE_TYPE.BOSS;
            }
        }
    }

    //================================================================

    /// <summary>
    /// 前往下個波數
    /// </summary>
    public void NextWave() {
        // Clamps at the total: at wave 3 of 3 it stays 3, so repeated calls on the last wave leave
        // it unchanged.
        ++m_CurrentWave;
        m_CurrentWave = Mathf.Min( m_CurrentWave, m_WaveCount );
    }
}
