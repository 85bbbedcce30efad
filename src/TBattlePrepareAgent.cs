/*
 * Holds the current battle's level data in a singleton that is created on first access.
 * BattleLevelPrepare stores header values. BattleStatistics builds a separate per-wave monster
 * table with random drops from stage and monster group data. GatherDataForSnapshot and
 * RestoreDataFromSnapshot write and read m_BattleData in one fixed binary order. Release drops the
 * instance, so the next access to Instance builds a new one with empty data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class TBattlePrepareAgent
{	
	protected static TBattlePrepareAgent s_Instance = null;
	public static TBattlePrepareAgent Instance
	{
		get{ Create(); return s_Instance; }
	}
	
	/// <summary>
	/// One monster in a wave. A drop type of NONE means no drop is assigned, and m_IsGetDrop marks
	/// a drop as collected.
	/// </summary>
	public class TBattleMonster
	{
		public string m_MonsterID = string.Empty;
		public int m_MonsterLV;
		public string m_DropRoleID = string.Empty;
		public string m_DropTableID;
		public TGlobalEnum.DROP_ITEM_TYPE e_DropItemType;
		public int m_Value1;
		public int m_Value2;
		public bool m_IsGetDrop = false;
	}
	
	/// <summary>
	/// m_WaveMonster is indexed first by wave and then by monster within that wave.
	/// </summary>
	public class TBattleData
	{
		public int m_BattleSN;
		public int m_StageNumber;
		public string m_IslandID = string.Empty;
		public string m_MonsterGroupID = string.Empty;
		public int m_DropCoin;
		public int m_DropExp;
		public int m_DropDiamand;
		public string m_DropMonster = null;
		public List< List<TBattleMonster> > m_WaveMonster = new List< List<TBattleMonster> >();
		
		~TBattleData()
		{
			m_WaveMonster.Clear();
			m_WaveMonster = null;
		}
	}
	
	public TBattleData m_BattleData = null;
	//統計戰鬥表格用
	public TBattleData m_BattleStatisticsData = null; 	

    /// <summary>
    /// Protected, so instances are only made through Create. The data object is made here, and
    /// later methods use it without a null check.
    /// </summary>
    protected TBattlePrepareAgent()
    {
        m_BattleData = new TBattleData();
		
		
    }
	
	public static void Create()
	{
		if (s_Instance == null)
			s_Instance = new TBattlePrepareAgent();
	}
	
	public static void Release()
	{
		s_Instance = null;
	}
		
	~TBattlePrepareAgent()
	{    	
		m_BattleData = null;
	}
	
	/// <summary>
	/// Overwrites only the header fields; the wave lists are left as they are.
	/// </summary>
	public void BattleLevelPrepare(int iBattleSN, int iStageNumber, string iIslandID, string MonsterGroupID, int iCoin, int iExp, int iDiamand, string iMonster)
	{
		m_BattleData.m_BattleSN = iBattleSN;
		m_BattleData.m_StageNumber = iStageNumber;
		m_BattleData.m_IslandID = iIslandID;
		m_BattleData.m_MonsterGroupID = MonsterGroupID;
		m_BattleData.m_DropCoin = iCoin;
		m_BattleData.m_DropExp = iExp;
		m_BattleData.m_DropDiamand = iDiamand;
		m_BattleData.m_DropMonster = iMonster;
	}
	
	/// <summary>
	/// If the stage or its monster group list is missing, the method returns before
	/// m_BattleStatisticsData is replaced. For each group entry i, the monsters of wave i+1 are
	/// generated.
	/// </summary>
	public void BattleStatistics(int iStageNumber, int iCount)
	{
		TStageDataCenter.TStageData stageData = TStageDataCenter.Instance.GetData(iStageNumber);
		if ( stageData == null )
			return;
		List<TMonsterGroupDataCenter.TMonsterGroupData> monstergroupdatalist = TMonsterGroupDataCenter.Instance.GetData( stageData.MonsterGroupID );
		if ( monstergroupdatalist == null )
			return;

		m_BattleStatisticsData = new TBattleData();
		
		if ( m_BattleStatisticsData == null )
			return;	
		
		m_BattleStatisticsData.m_DropCoin = stageData.DropCoin;
		m_BattleStatisticsData.m_DropExp = stageData.DropExp;
		m_BattleStatisticsData.m_DropDiamand = stageData.DropDiamond;
		m_BattleStatisticsData.m_DropMonster = stageData.DropMonster;
		
		m_BattleStatisticsData.m_StageNumber = stageData.StageNumber;
		m_BattleStatisticsData.m_IslandID = stageData.IslandID;
		m_BattleStatisticsData.m_MonsterGroupID = stageData.MonsterGroupID;
		
		List<TBattleMonster> battlemonstergrouplist = new List<TBattleMonster>();

		for( int i = 0; i < monstergroupdatalist.Count; i++ )
		{
			TMonsterGroupDataCenter.TMonsterGroupData monstergroupdata = monstergroupdatalist[i];
			// When a wave has no generate list it is skipped, so later waves move down one index
			// in m_WaveMonster.
			List<TMonsterGroupDataCenter.TGenerateTable> genlist = TMonsterGroupDataCenter.Instance.GetGenerateMonsterList( monstergroupdata.GroupID, i+1 );
			if ( genlist == null )
				continue;
			
			List<TBattleMonster> battlemonsterwavelist = new List<TBattleMonster>();
			if ( battlemonsterwavelist == null )
				continue;
			
			foreach( TMonsterGroupDataCenter.TGenerateTable gd in genlist )
			{
				TBattleMonster battlemonster = new TBattleMonster();
				if ( battlemonster != null )
				{
					battlemonster.m_MonsterID = gd.m_MonsterID;
					battlemonster.m_MonsterLV = gd.m_MonsterLV;
					battlemonster.m_DropTableID = gd.m_MonsterDrop;

					TBattleMonsterDataCenter.TBattleMonsterData monsterbd = TBattleMonsterDataCenter.Instance.GetData(battlemonster.m_MonsterID);
					if ( monsterbd != null )					
						battlemonster.m_DropRoleID = monsterbd.DropID;
					
					battlemonsterwavelist.Add(battlemonster);
					battlemonstergrouplist.Add(battlemonster);
				}
			}
			// Makes up to DropMax draws from the pool. Random.Range with ints excludes the
			// maximum, so the index is always in [0, Count). Example: with 3 monsters and DropMax
			// 2, each draw removes the chosen monster whether or not it won a drop, so the second
			// draw picks from the remaining 2.
			for ( int j = 0; j < monstergroupdata.DropMax; ++j )
			{			
				if ( battlemonstergrouplist.Count == 0 )
					break;
				
				int monterindex = Random.Range(0, battlemonstergrouplist.Count);
				if ( monterindex >= battlemonstergrouplist.Count )
					continue;
				
				// A monster that already has a drop type stays in the pool, and that draw is used
				// up without any change.
				if ( battlemonstergrouplist[monterindex].e_DropItemType == TGlobalEnum.DROP_ITEM_TYPE.NONE )
				{				
					TDropDataCenter.TDropItem dropitem = TDropDataCenter.Instance.GetDropItem( battlemonstergrouplist[monterindex].m_DropTableID );
					
					if ( dropitem == null )
					{
						//沒抽到就移除
						battlemonstergrouplist.RemoveAt(monterindex);
						continue;
					}
					
					battlemonstergrouplist[monterindex].e_DropItemType = dropitem.e_DropItemType;
					battlemonstergrouplist[monterindex].m_Value1 = dropitem.m_Value1;
					battlemonstergrouplist[monterindex].m_Value2 = dropitem.m_Value2;
					
					//抽好就移除
					battlemonstergrouplist.RemoveAt(monterindex);
				}
			}
			
			// Emptying the pool makes the next wave draw only from its own monsters. The wave list
			// keeps the monsters together with their assigned drops.
			battlemonstergrouplist.Clear();
			
			m_BattleStatisticsData.m_WaveMonster.Add(battlemonsterwavelist);
		}
		
		battlemonstergrouplist.Clear();
		battlemonstergrouplist = null;
	}

	/// <summary>
	/// The write order must match RestoreDataFromSnapshot field for field: seven header values, the
	/// drop monster, the wave count, then for each wave its monster count and eight fields per
	/// monster. A null drop monster is written as an empty string, so it reads back as empty, not
	/// null.
	/// </summary>
	public void GatherDataForSnapshot( BinaryWriter iBW )
	{
		iBW.Write( m_BattleData.m_BattleSN );
		iBW.Write( m_BattleData.m_StageNumber );
		iBW.Write( m_BattleData.m_IslandID );
		iBW.Write( m_BattleData.m_MonsterGroupID );
		iBW.Write( m_BattleData.m_DropCoin );
		iBW.Write( m_BattleData.m_DropExp );
		iBW.Write( m_BattleData.m_DropDiamand );

		if ( m_BattleData.m_DropMonster == null )
			iBW.Write( string.Empty );
		else
			iBW.Write( m_BattleData.m_DropMonster );
		
		int wavecount = m_BattleData.m_WaveMonster.Count;
		iBW.Write( wavecount);

		for( int i = 0; i < wavecount; ++i )
		{
			List<TBattleMonster> battlemonstergrouplist = m_BattleData.m_WaveMonster[i];
			int monstercount = battlemonstergrouplist.Count;
			
			iBW.Write( monstercount);
			
			for( int j = 0; j < monstercount; ++j )
			{
				iBW.Write( battlemonstergrouplist[j].m_MonsterID );	
				iBW.Write( battlemonstergrouplist[j].m_MonsterLV );
				iBW.Write( battlemonstergrouplist[j].m_DropRoleID );
				iBW.Write( battlemonstergrouplist[j].m_DropTableID );
				// The drop type is stored as one byte and cast back to the enum on read.
				iBW.Write( (byte)battlemonstergrouplist[j].e_DropItemType );
				iBW.Write( battlemonstergrouplist[j].m_Value1 );
				iBW.Write( battlemonstergrouplist[j].m_Value2 );
				iBW.Write( battlemonstergrouplist[j].m_IsGetDrop );
			}
		}
	}
			
	/// <summary>
	/// The wave count read here goes to TGlobal.s_SnapshotTotalWave. ClearData runs after the
	/// header reads and before the waves are added, so old waves are replaced, not appended to.
	/// </summary>
	public void RestoreDataFromSnapshot( BinaryReader iBR )
	{
		m_BattleData.m_BattleSN = iBR.ReadInt32(); 
		m_BattleData.m_StageNumber = iBR.ReadInt32(); 
		m_BattleData.m_IslandID = iBR.ReadString();
		m_BattleData.m_MonsterGroupID = iBR.ReadString();
		m_BattleData.m_DropCoin = iBR.ReadInt32();
		m_BattleData.m_DropExp = iBR.ReadInt32();
		m_BattleData.m_DropDiamand = iBR.ReadInt32();
		m_BattleData.m_DropMonster = iBR.ReadString();
		TGlobal.s_SnapshotTotalWave = iBR.ReadInt32();

		ClearData();

		for( int i = 0; i < TGlobal.s_SnapshotTotalWave; ++i ){

			List<TBattleMonster> battlemonstergrouplist = new List<TBattleMonster>();			
			int monstercount = iBR.ReadInt32();

			for( int j = 0; j < monstercount; ++j )
			{
				TBattleMonster battlemonster = new TBattleMonster();
				battlemonster.m_MonsterID = iBR.ReadString();
				battlemonster.m_MonsterLV = iBR.ReadInt32();					
				battlemonster.m_DropRoleID = iBR.ReadString();
				battlemonster.m_DropTableID = iBR.ReadString();					
				battlemonster.e_DropItemType = (TGlobalEnum.DROP_ITEM_TYPE)iBR.ReadByte();				
				battlemonster.m_Value1 = iBR.ReadInt32();
				battlemonster.m_Value2 = iBR.ReadInt32();
				battlemonster.m_IsGetDrop = iBR.ReadBoolean();
				
				battlemonstergrouplist.Add( battlemonster );			
			}

			m_BattleData.m_WaveMonster.Add( battlemonstergrouplist );
		}
	}
	
	/// <summary>
	/// Marks as collected every drop that any monster in any wave carries, that is, each monster
	/// whose drop type is above NONE.
	/// </summary>
	public void CheatStageClear()
	{
		for( int i = 0; i < m_BattleData.m_WaveMonster.Count; ++i )
		{
			List<TBattleMonster> battlemonstergrouplist = m_BattleData.m_WaveMonster[i];
			
			for( int j = 0; j < battlemonstergrouplist.Count; ++j )
			{
				TBattleMonster battlemonster = battlemonstergrouplist[j];
				if ( battlemonster.e_DropItemType > TGlobalEnum.DROP_ITEM_TYPE.NONE )
					battlemonster.m_IsGetDrop = true;
			}
		}
	}
	
	/// <summary>
	/// Each inner list is emptied in place before the outer list, so anything else holding those
	/// lists also sees them empty.
	/// </summary>
	protected void ClearData()
	{
		for( int i = 0; i < m_BattleData.m_WaveMonster.Count; ++i )
		{
			m_BattleData.m_WaveMonster[i].Clear();
		}
		
		m_BattleData.m_WaveMonster.Clear();			
	}
}
