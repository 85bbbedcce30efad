/*
 * Saves and restores battle state as two binary files under TGlobal.s_DataPath: a full mid-battle
 * snapshot, and a smaller gap tween snapshot used by the battle prepare scene. Each file has a
 * writer, a Peek method that reads its leading fields into TGlobal selection state, and a Restore
 * method. The Restore method reopens the file from the start, discards or re-reads the header, and
 * rebuilds the rest. The full snapshot also keeps some values in PlayerPrefs, so the file and
 * those keys belong together. Reads are purely positional, so every writer and reader must keep
 * the same field order and types.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// Scene component reached through the static Instance; all save and load methods are instance
/// methods.
/// </summary>
public class TBattleTimeMachine : MonoBehaviour {

	//singleton
	protected static TBattleTimeMachine s_Instance;
	/// <summary>
	/// Returns null until the first instance's Awake has run.
	/// </summary>
	public static TBattleTimeMachine Instance {
		get { 
			return s_Instance;
		}
	}

	/// <summary>
	/// The first component to wake becomes the instance. Any later one removes only its own
	/// component with Destroy(this), so its GameObject stays in the scene.
	/// </summary>
	private void Awake() {
		if ( s_Instance == null ) {
			s_Instance = this;
		} else {
			Destroy( this );
		}
	}

	//是否存在存檔
	public bool IsSnapshotExists() {
		// The path is s_DataPath joined to s_SnapshotName with '/'. The same expression is
		// repeated in every full-snapshot method, so renaming the file means changing each copy.
		string snapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_SnapshotName;
		if ( File.Exists( snapshotName ) ) {
			TDebug.Log( snapshotName + " exists" );
			return true;
		}
		TDebug.Log( snapshotName + " not exists" );
		return false;
	}

	//移除存檔
	public void RemoveSnapshot() {
		// Deletes only when the file is present, so calling this with no snapshot does nothing.
		string snapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_SnapshotName;
		if ( File.Exists( snapshotName ) ) {
			File.Delete( snapshotName );		
		}
	}

	//建立快照
	public bool CreateSnapShot() {
		// The previous snapshot is deleted before writing starts. A write that fails therefore
		// never leaves the older snapshot in place, though it can leave a partly written file.
		if ( IsSnapshotExists() ) {
			RemoveSnapshot();
		}

		//移除gap存檔
		TGlobal.s_IsGapTweenSnapshotExists = false;
		RemoveGapTweenSnapshot();

		FileStream sFS = null;
		BinaryWriter sBW = null;
		try {
			// FileMode.Create creates the file, or truncates it if it still exists.
			sFS = new FileStream( TGlobal.s_DataPath + "/" + TGlobal.s_SnapshotName, FileMode.Create ); //保存升級後的資料
			sBW = new BinaryWriter( sFS );
			
			//stage
			sBW.Write( TGlobal.s_IsGameOver );
			//compete
			PlayerPrefs.SetInt( "CompeteModeType", ( int )TGlobal.s_CompeteModeType );
			//最後離開畫面
			PlayerPrefs.SetString( "ContinueFromState", TBattleParameter.s_ContinueFromState );

			// Header order after the game-over flag: battle type as int, stage number, island
			// name, six friend fields, current wave, three reward counters, supreme level.
			// PeekSnapshot reads them in exactly this order.
			sBW.Write( ( int )TGlobal.s_BattleType );
			//階段代號
			//階段代號只存普通戰役，英雄戰役，活動戰役及爬塔戰役，其他則代號為0
			//因為如遇故事關卡繼續遊戲時，需要知道他是那一個pve遊戲
			if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD ||
				//故事戰役意義: pve中的普通海賊戰
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE ) {
				// Normal, hard, role and compete battles store the number of s_SelectStage, and
				// activity battles store the special stage's number.
				sBW.Write( TGlobal.s_SelectStage.StageNumber );
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY ) {
				sBW.Write( TGlobal.s_SelectSpecialStage.StageNumber );
			} else {
				// Any other battle type writes 0, so the reader's fixed int slot is always
				// present. PeekSnapshot does no stage lookup for those types.
				sBW.Write( 0 );
			}

			//島嶼名稱
			sBW.Write( TGlobal.s_SelectIslandName );
			//好友資訊
			sBW.Write( TGlobal.s_SelectBattleFriend.m_PlayerName );
			// Only six friend fields go into the file. The skill level and the two passives below
			// go to PlayerPrefs instead.
			sBW.Write( TGlobal.s_SelectBattleFriend.m_PlayerID );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_Rank );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_OfferRoleID );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_OfferRoleLV );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_FriendType );
			// PeekSnapshot reads these three keys back. The passives are stored as ints and cast
			// back to byte there.
			PlayerPrefs.SetInt( "Battle_Friend_SkillLevel", TGlobal.s_SelectBattleFriend.m_SkillLevel );
			PlayerPrefs.SetInt( "Battle_Friend_Passive1", ( int )TGlobal.s_SelectBattleFriend.m_Passive1Get );
			PlayerPrefs.SetInt( "Battle_Friend_Passive2", ( int )TGlobal.s_SelectBattleFriend.m_Passive2Get );

			//目前波次
			sBW.Write( TWaveManager.Instance.GetCurrentWave() ); //目前波次

			//獎勵狀態
			sBW.Write( TBattleParameter.s_GetCoins );
			// The reward order is coins, gold eggs, then eggs, and both readers keep gold eggs
			// before eggs.
			sBW.Write( TBattleParameter.s_GetGoldEggCount );
			sBW.Write( TBattleParameter.s_GetEggCount );

			//超級爆擊率
			sBW.Write( TBattleParameter.s_SupremeLevel );
			// The maximum supreme symbol is kept in PlayerPrefs as an int. Both PeekSnapshot and
			// RestoreFromSnapShot read it from there, not from the file.
			PlayerPrefs.SetInt( "Max_Supreme_Symbol", ( int )TFormula.Instance.m_MaxSupremeSymbol );

			//隊長資料
			TBattle.Instance.m_BattleMember[ 0 ].BattleRoleData.GatherBaseDataForSnapshot( sBW );
			//第四位
			TBattle.Instance.m_BattleMember[ 3 ].BattleRoleData.GatherBaseDataForSnapshot( sBW );

			//第二位
			TBattleRoleData sBattleRoleData = TBattle.Instance.m_BattleMember[ 1 ].BattleRoleData;
			// Members 0 and 3 are written without a flag, so both must have BattleRoleData. Slots
			// 1 and 2 are each preceded by a presence bool, which the readers test before calling
			// RestoreMemberData.
			if ( sBattleRoleData == null ) {
				sBW.Write( false );
			} else {
				sBW.Write( true );
				TBattle.Instance.m_BattleMember[ 1 ].BattleRoleData.GatherBaseDataForSnapshot( sBW );
			}
			//第三位
			sBattleRoleData = TBattle.Instance.m_BattleMember[ 2 ].BattleRoleData;
			if ( sBattleRoleData == null ) {
				sBW.Write( false );
			} else {
				sBW.Write( true );
				TBattle.Instance.m_BattleMember[ 2 ].BattleRoleData.GatherBaseDataForSnapshot( sBW );
			}

			// Every board cell is written. For example, 4 rows × 4 columns gives 16 cells × 6 ints
			// × 4 bytes = 384 bytes. RestoreFromSnapShot computes the same product, so the grid
			// size must match when the file is read.
			int iMaxRuneCount = T2048.Instance.m_2048RowCount * T2048.Instance.m_2048ColumnCount;
			TSymbolElement sTmpElement = null;
			TTrapElement sTmpTrap = null;
			for ( int i = 0; i < iMaxRuneCount; ++i ) {
				//取得Element物件資訊
				sTmpElement = T2048.Instance.GetSymbol( i );
				// Each cell has five symbol ints (number type, status, remove status number,
				// category, layer count) followed by one trap int. Every cell gets all six, even
				// one that holds no symbol.
				sBW.Write( ( int )sTmpElement.m_NumberType );
				sBW.Write( ( int )sTmpElement.m_SymbolStatusType );
				sBW.Write( sTmpElement.m_RemoveStatusNum );
				sBW.Write( ( int )sTmpElement.m_Category );
				sBW.Write( sTmpElement.LayerCount );

				//Trap
				sTmpTrap = T2048.Instance.GetTrap( i );
				// GetTrap's result is dereferenced for every index, so each cell is expected to
				// return a trap object.
				sBW.Write( ( int )sTmpTrap.TrapType );
			}

			//符文系統資訊/////////////////////////////////////////////////////////////////////////////////////////////
			TBattle.Instance.BattleRoleData.GatherDataForSnapshot( sBW );

			//team/////////////////////////////////////////////////////////////////////////////////////////////
			//隊長資料
			TBattle.Instance.m_BattleMember[ 0 ].BattleRoleData.GatherDataForSnapshot( sBW );
			//第四位
			TBattle.Instance.m_BattleMember[ 3 ].BattleRoleData.GatherDataForSnapshot( sBW );

			//第二位
			sBattleRoleData = TBattle.Instance.m_BattleMember[ 1 ].BattleRoleData;
			// This second pass writes full role data in the same member order, 0, 3, then flagged
			// 1 and 2. RestoreFromSnapShot consumes it after the board and the team-wide role
			// data.
			if ( sBattleRoleData == null ) {
				sBW.Write( false );
			} else {
				sBW.Write( true );
				TBattle.Instance.m_BattleMember[ 1 ].BattleRoleData.GatherDataForSnapshot( sBW );
			}
			//第三位
			sBattleRoleData = TBattle.Instance.m_BattleMember[ 2 ].BattleRoleData;
			if ( sBattleRoleData == null ) {
				sBW.Write( false );
			} else {
				sBW.Write( true );
				TBattle.Instance.m_BattleMember[ 2 ].BattleRoleData.GatherDataForSnapshot( sBW );
			}

			//buff/////////////////////////////////////////////////////////////////////////////////////////////
			List< TBuffController > sTeamBuffList = TTeamBuffAgent.Instance.GetBuffList();
			// Team buffs are written as a count, then one byte of type and one int of rounds left
			// each. Three buffs take 4 + 3 × 5 = 19 bytes. Buff type values must fit in a byte,
			// because the cast keeps only the low 8 bits.
			sBW.Write( sTeamBuffList.Count );
			for ( int i = 0; i < sTeamBuffList.Count; ++i ) {
				sBW.Write( ( byte )sTeamBuffList[ i ].BuffType );
				sBW.Write( sTeamBuffList[ i ].RoundLeft );
			}

			//保存battle prepare設定
			TBattlePrepareAgent.Instance.GatherDataForSnapshot( sBW );

			//Live Enemy
			int iLiveMstCnt = TEnemyManager.Instance.GetEnemyLiveCount();
			// The count is written before the loop and null entries are skipped. The reader reads
			// exactly that many records, so every index below the count is expected to yield an
			// enemy.
			sBW.Write( iLiveMstCnt );
			for ( int i = 0; i < iLiveMstCnt; ++i ) {
				TBattleRoleBase tBattleRoleBase = TEnemyManager.Instance.GetEnemyLive( i );
				if ( tBattleRoleBase != null ) {
					tBattleRoleBase.GatherDataForSnapshot( sBW );
				}
			}

			//TTransferParameter儲存
			TTransferParameter.Instance.GatherDataForSnapshot();
			
			// TTransferParameter.GatherDataForSnapshot receives no writer, so its data is not in
			// this file; RestoreFromSnapShot restores it as its matching last step. Closing the
			// writer flushes everything to disk.
			sBW.Close();
			sBW = null;
			sFS.Close();
			sFS = null;

			// Returns true only after every section has been written.
			return true;

		} catch {
			// On any exception, whatever was opened is closed and false is returned. The partial
			// file and the PlayerPrefs keys already set stay as they are.
			if ( sBW != null ) {
				sBW.Close();
			}
			
			if ( sFS != null ) {
				sFS.Close();
			}
			
			TDebug.Log( "exception writing saved data" );
			
			return false;
		}
	}

	//窺視存檔
	public bool PeekSnapshot() {
		// Reads the full snapshot's header into TGlobal and TPlayer: battle type, stage selection,
		// friend and rewards, plus the four member base records. It stops before the board, buffs
		// and enemies.
		FileStream sFS = null;
		BinaryReader sBR = null;
		
		string sSnapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_SnapshotName;
		try {
			// No existence check is made first. A missing file makes FileMode.Open throw, and the
			// catch returns false.
			sFS = new FileStream( sSnapshotName, FileMode.Open );
			sBR = new BinaryReader( sFS );
			
			//讀取是否有正常結束game over
			TGlobal.s_IsGameOver = sBR.ReadBoolean();

			// Unity's GetInt returns 0 for a missing key. The continue state written from
			// TBattleParameter.s_ContinueFromState is read here into TGlobal.s_ContinueFromState.
			TGlobal.s_CompeteModeType = ( TGlobalEnum.COMPETE_MODE_TYPE )PlayerPrefs.GetInt( "CompeteModeType" );
			TGlobal.s_ContinueFromState = PlayerPrefs.GetString( "ContinueFromState" );

			TGlobal.s_BattleType = ( TGlobalEnum.BATTLE_TYPE )sBR.ReadInt32();

			// Holds the stage number, or 0 for battle types that have none.
			TGlobal.s_SnapshotStageID = sBR.ReadInt32();
			string sIslandName = string.Empty;
			// Normal and compete look up the stage by its number as a string, take its island, and
			// pick the player's stage record whose serial number matches. If none matches,
			// s_SelectPlayerStage keeps its previous value.
			if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE ) {
				TGlobal.s_SelectStage = TStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				sIslandName = TGlobal.s_SelectStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				List< TPlayerData.TStageData > sStageStatusData = TPlayer.Instance.PlayerData.m_StageStatusData[ sIslandName ];
				for ( int i = 0; i < sStageStatusData.Count; ++i ) {
					if ( sStageStatusData[ i ].m_SerialNumber == TGlobal.s_SnapshotStageID ) {
						TGlobal.s_SelectPlayerStage = sStageStatusData[ i ];
						TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
						break;
					}
				}
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY ) {
				// Activity battles use the special stage table and the player's activity stage
				// records, searched the same way.
				TGlobal.s_SelectSpecialStage = TSpecialStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				sIslandName = TGlobal.s_SelectSpecialStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				List< TPlayerData.TStageData > sStageStatusData = TPlayer.Instance.PlayerData.m_ActivityStageStatusData[ sIslandName ];
				for ( int i = 0; i < sStageStatusData.Count; ++i ) {
					if ( sStageStatusData[ i ].m_SerialNumber == TGlobal.s_SnapshotStageID ) {
						TGlobal.s_SelectPlayerStage = sStageStatusData[ i ];
						TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
						break;
					}
				}
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD ) {
				// Hard battles use the hard stage table and the player's hard stage records.
				TGlobal.s_SelectStage = THardStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				sIslandName = TGlobal.s_SelectStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				List< TPlayerData.TStageData > sStageStatusData = TPlayer.Instance.PlayerData.m_HardStageStatusData[ sIslandName ];
				for ( int i = 0; i < sStageStatusData.Count; ++i ) {
					if ( sStageStatusData[ i ].m_SerialNumber == TGlobal.s_SnapshotStageID ) {
						TGlobal.s_SelectPlayerStage = sStageStatusData[ i ];
						TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
						break;
					}
				}
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE ) {
				TGlobal.s_SelectStage = TStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				// An unknown role stage ends the peek with false. Fields read before this point
				// are already stored in TGlobal.
				if ( TGlobal.s_SelectStage == null ) {
					return false;
				}
				sIslandName = TGlobal.s_SelectStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				// Story progress is looked up per island, not per stage, so no serial number is
				// matched here.
				TPlayerData.TStoryStageData sStageStatusData = TPlayer.Instance.PlayerData.m_StoryStageStatusData[ sIslandName ];
				if ( sStageStatusData != null ) {
					TGlobal.s_SelectPlayerStoryStage = sStageStatusData;
					TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
				}
			} 
			
			// The island name from the file is what gets stored; sIslandName above is only used
			// for lookups and logging.
			TGlobal.s_SelectIslandName = sBR.ReadString();
			
			// A new friend object is built on every peek, replacing any earlier selection.
			TGlobal.s_SelectBattleFriend = new Fenvelin.Network.T2048.TBattleFriend();
			TGlobal.s_SelectBattleFriend.m_PlayerName = sBR.ReadString();
			TGlobal.s_SelectBattleFriend.m_PlayerID = sBR.ReadString();
			TGlobal.s_SelectBattleFriend.m_Rank = sBR.ReadInt32();
			TGlobal.s_SelectBattleFriend.m_OfferRoleID = sBR.ReadString();
			TGlobal.s_SelectBattleFriend.m_OfferRoleLV = sBR.ReadInt32();
			TGlobal.s_SelectBattleFriend.m_FriendType = sBR.ReadInt32();
			TGlobal.s_SelectBattleFriend.m_SkillLevel = PlayerPrefs.GetInt( "Battle_Friend_SkillLevel" );
			// A missing prefs key reads as 0, which is treated as skill level 1.
			if ( TGlobal.s_SelectBattleFriend.m_SkillLevel == 0 ) {
				TGlobal.s_SelectBattleFriend.m_SkillLevel = 1;
			}
			
			TGlobal.s_SelectBattleFriend.m_Passive1Get = ( byte )PlayerPrefs.GetInt( "Battle_Friend_Passive1" );
			if ( TGlobal.s_SelectBattleFriend.m_Passive1Get == 0 ) {
				TGlobal.s_SelectBattleFriend.m_Passive1Get = 0;
			}
			
			TGlobal.s_SelectBattleFriend.m_Passive2Get = ( byte )PlayerPrefs.GetInt( "Battle_Friend_Passive2" );
			if ( TGlobal.s_SelectBattleFriend.m_Passive2Get == 0 ) {
				TGlobal.s_SelectBattleFriend.m_Passive2Get = 0;
			}

			// TPlayer receives the rebuilt friend after all of its fields are filled.
			TPlayer.Instance.SetSelectFriend( TGlobal.s_SelectBattleFriend );
			
			// The wave is only stored in TGlobal here; RestoreFromSnapShot is what pushes it into
			// TWaveManager.
			TGlobal.s_SnapshotCurWave = sBR.ReadInt32();

			//獎勵狀態
			TBattleParameter.s_GetCoins = sBR.ReadInt32();
			TBattleParameter.s_GetGoldEggCount = sBR.ReadInt32();
			TBattleParameter.s_GetEggCount = sBR.ReadInt32();

			//讀取超級爆擊率
			TBattleParameter.s_SupremeLevel = sBR.ReadInt32();
			// Uses the same key that CreateSnapShot writes.
			TFormula.Instance.m_MaxSupremeSymbol = PlayerPrefs.GetInt( "Max_Supreme_Symbol" );

			//隊長資料
			RestoreMemberData( 0, sBR );
			//第四位
			RestoreMemberData( 3, sBR );

			//第二位			
			Boolean sbContinueDo = sBR.ReadBoolean();
			// Presence flag for slot 1, read in the order CreateSnapShot wrote it.
			if ( sbContinueDo ) {
				RestoreMemberData( 1, sBR );
			} else {
				TDebug.Log( "no member two" );
			}
			//第三位
			sbContinueDo = sBR.ReadBoolean();
			if ( sbContinueDo ) {
				RestoreMemberData( 2, sBR );
			} else {
				TDebug.Log( "no member three" );
			}

			// Returns true only after all four member slots have been read.
			sBR.Close();
			sBR = null;
			sFS.Close();
			sFS = null;
			
			return true;
		} catch {
			if ( sBR != null ) {
				sBR.Close();
			}
			
			if ( sFS != null ) {
				sFS.Close();
			}
			
			TDebug.Log( "exception peeking snapshot...delete" );
			
			return false;
		}
	}

	//場景beginning讀取snapshot
	public bool RestoreFromSnapShot() {
		// Rebuilds the live battle from the full snapshot, reading every section in file order. It
		// re-applies the wave, rewards and member base records, and discards the island and friend
		// fields. It then rebuilds the board, team, members, buffs, battle prepare settings and
		// enemies.
		FileStream sFS = null;
		BinaryReader sBR = null;
		
		string sSnapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_SnapshotName;
		// Unlike PeekSnapshot, a missing file is reported here without raising an exception.
		if ( !File.Exists( sSnapshotName ) ) {
			TDebug.Log( sSnapshotName + " not exist" );
			return false;
		}

		try {
			TDebug.Log( sSnapshotName + " found" );
			sFS = new FileStream( sSnapshotName, FileMode.Open );
			sBR = new BinaryReader( sFS );

			//Battle會使用的變數
			TGlobal.s_IsGameOver = sBR.ReadBoolean();
			//stage
			TGlobal.s_BattleType = ( TGlobalEnum.BATTLE_TYPE )sBR.ReadInt32();

			//普通戰役為stage id
			//英雄戰役則為階段代號，
			TGlobal.s_SnapshotStageID = sBR.ReadInt32();

			// The island name is read only to advance the stream past it.
			sBR.ReadString();

			//好友資料
			sBR.ReadString();
			// Skips the six friend fields, using the same types and order as CreateSnapShot.
			// PeekSnapshot is the method that applies them.
			sBR.ReadString();
			sBR.ReadInt32();
			sBR.ReadString();
			sBR.ReadInt32();
			sBR.ReadInt32();

			TGlobal.s_SnapshotCurWave = sBR.ReadInt32();
			// The wave is applied to TWaveManager before the board and enemies are rebuilt.
			TWaveManager.Instance.SetCurrentWave( TGlobal.s_SnapshotCurWave );

			//獎勵狀態
			TBattleParameter.s_GetCoins = sBR.ReadInt32();
			TBattleParameter.s_GetGoldEggCount = sBR.ReadInt32();
			TBattleParameter.s_GetEggCount = sBR.ReadInt32();
			
			//讀取超級爆擊率
			TBattleParameter.s_SupremeLevel = sBR.ReadInt32();
			
			// Read from PlayerPrefs, as in PeekSnapshot.
			TFormula.Instance.m_MaxSupremeSymbol = PlayerPrefs.GetInt( "Max_Supreme_Symbol" );

			//隊長資料
			RestoreMemberData( 0, sBR );
			//第四位
			RestoreMemberData( 3, sBR );
			
			//第二位以及第三位
			Boolean sbContinueDo;
			// Presence flags for slots 1 and 2, same as in the base section.
			sbContinueDo = sBR.ReadBoolean();
			if ( sbContinueDo ) {
				RestoreMemberData( 1, sBR );
			} else {
				TDebug.Log( "no member two" );
			}
			sbContinueDo = sBR.ReadBoolean();
			if ( sbContinueDo ) {
				RestoreMemberData( 2, sBR );
			} else {
				TDebug.Log( "no member three" );
			}

			// Must equal the row × column product used when the snapshot was written, or every
			// later field shifts.
			int iMaxRuneCount = T2048.Instance.m_2048RowCount * T2048.Instance.m_2048ColumnCount;

			for ( int i = 0; i < iMaxRuneCount; ++i ) {
				TGlobalEnum.NUMBER_TYPE sNumberType = ( TGlobalEnum.NUMBER_TYPE )sBR.ReadInt32();
				TGlobalEnum.SYMBOL_STATUS_TYPE sSymbolStatus = ( TGlobalEnum.SYMBOL_STATUS_TYPE )sBR.ReadInt32();
				int sRemoveStatusNum = sBR.ReadInt32();
				TGlobalEnum.SYMBOL_CATEGORY sCategory = ( TGlobalEnum.SYMBOL_CATEGORY )sBR.ReadInt32();
				int iLayerCount = sBR.ReadInt32();

				// NUMBER_TYPE.MAX marks a cell with no symbol, so nothing is generated for it,
				// though its six ints are still consumed. Otherwise the element is created at
				// index i and given its layer count. Its status is applied only when it is not
				// NONE, and wood boxes get an extra ChangeTo.
				if ( sNumberType != TGlobalEnum.NUMBER_TYPE.MAX ) {
					TSymbolElement sSymbolElement = T2048.Instance.GenerateElement( sNumberType, i, sCategory, false );
					sSymbolElement.LayerCount = iLayerCount;
					if ( sSymbolStatus != TGlobalEnum.SYMBOL_STATUS_TYPE.NONE ) {
						sSymbolElement.m_SymbolStatusType = sSymbolStatus;
						sSymbolElement.m_RemoveStatusNum = sRemoveStatusNum;
						sSymbolElement.SymbolStatus();
					}
					if ( sNumberType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ) {
						sSymbolElement.ChangeTo( sNumberType );
					}
				}

				TGlobalEnum.TRAP_TYPE sTrapType = ( TGlobalEnum.TRAP_TYPE )sBR.ReadInt32();
				// TRAP_TYPE.MAX marks a cell with no trap.
				if ( sTrapType != TGlobalEnum.TRAP_TYPE.MAX ) {
					T2048.Instance.GenerateTrap( sTrapType, i, true, null );
				}
			}
			TDebug.Log( "finish restoring runes" );

			// Team-wide role data follows the board, matching the write order.
			TBattle.Instance.BattleRoleData.RestoreDataFromSnapshot( sBR );
			TDebug.Log( "finish restoring team" );

				//team/////////////////////////////////////////////////////////////////////////////////////////////
				//隊長
				TBattle.Instance.m_BattleMember[ 0 ].BattleRoleData.RestoreDataFromSnapshot( sBR );
				// RenewCD and RenewSkillSwitch run only after the member's data has been restored
				// from the stream.
				TBattle.Instance.m_BattleMember[ 0 ].RenewCD();
				TBattle.Instance.m_BattleMember[ 0 ].RenewSkillSwitch();
				TDebug.Log( "finish restoring member 1" );
				//第四位
				TBattle.Instance.m_BattleMember[ 3 ].BattleRoleData.RestoreDataFromSnapshot( sBR );
				TBattle.Instance.m_BattleMember[ 3 ].RenewCD();
				TBattle.Instance.m_BattleMember[ 3 ].RenewSkillSwitch();
				TDebug.Log( "finish restoring member friend" );
				//第二位
				sbContinueDo = sBR.ReadBoolean();
				// Slot 1 is restored only when its flag is true. Otherwise no bytes for it follow.
				if ( sbContinueDo ) {
					TBattle.Instance.m_BattleMember[ 1 ].BattleRoleData.RestoreDataFromSnapshot( sBR );
					TBattle.Instance.m_BattleMember[ 1 ].RenewCD();
					TBattle.Instance.m_BattleMember[ 1 ].RenewSkillSwitch();
					TDebug.Log( "finish restoring member 2" );
				} else {
					TDebug.Log( "no member two" );
				}
				//第三位
				sbContinueDo = sBR.ReadBoolean();
				if ( sbContinueDo ) {
					TBattle.Instance.m_BattleMember[ 2 ].BattleRoleData.RestoreDataFromSnapshot( sBR );
					TBattle.Instance.m_BattleMember[ 2 ].RenewCD();
					TBattle.Instance.m_BattleMember[ 2 ].RenewSkillSwitch();
					TDebug.Log( "finish restoring member 3" );
				} else {
					TDebug.Log( "no member three" );
				}

			//額外恢復

			Boolean sbRoleExtraRecover = TExtraRecoverBank.Instance.IsRoleExtraRecover();
			// This check reads nothing from the stream, so its position between the members and
			// the buffs does not affect parsing.
			if ( sbRoleExtraRecover ) {
				TExtraRecoverBank.Instance.ShowExtraRecover( true );
			}

			// Reads the count, then one byte of type and one int of rounds for each buff, each
			// passed on to TTeamBuffAgent.
			int iMaxBuffNum = sBR.ReadInt32();
			TDebug.Log( "team buff:" + iMaxBuffNum );
			for ( int i = 0; i < iMaxBuffNum; ++i ) {

				TGlobalEnum.BUFF_TYPE sBuffType = ( TGlobalEnum.BUFF_TYPE )sBR.ReadByte();
				int iRound = sBR.ReadInt32();
				TDebug.Log( sBuffType + "," + iRound );
				TTeamBuffAgent.Instance.ShowBuff( sBuffType, iRound, 0 );

			}

			// Battle prepare data sits between the buffs and the enemies. Its reader must consume
			// exactly what GatherDataForSnapshot wrote.
			TBattlePrepareAgent.Instance.RestoreDataFromSnapshot( sBR );
			TDebug.Log( "finish restoring battle prepare agent" );

			// The total wave comes from TGlobal.s_SnapshotTotalWave, which is not part of this
			// file.
			TWaveManager.Instance.SetTotalWave( TGlobal.s_SnapshotTotalWave );
			TBattle.Instance.UpdateWaveInfo();

			// Runs after both the supreme level and the maximum symbol have been restored.
			TFormula.SupremeSymbolPlus();

			// Rewards are shown in TBattle only after all of them have been parsed.
			TBattle.Instance.SetCoins( TBattleParameter.s_GetCoins );
			TBattle.Instance.SetEgg( TBattleParameter.s_GetEggCount );
			TBattle.Instance.SetGoldEgg( TBattleParameter.s_GetGoldEggCount );

			// Each enemy record starts with a data ID string, wave, index and base HP. The rest is
			// consumed by the enemy's own RestoreDataFromSnapshot. A monster whose data Class is 1
			// is created as leader; for example, Class 2 gives a non-leader.
			int iLiveMstCnt = sBR.ReadInt32();
			for ( int i = 0; i < iLiveMstCnt; ++i ) {
				string sDataID = sBR.ReadString();
				TBattleMonsterDataCenter.TBattleMonsterData sBattleMonsterData = TBattleMonsterDataCenter.Instance.GetData( sDataID );

				int iWave = sBR.ReadInt32();
				int iIndex = sBR.ReadInt32();
				int iBaseHP = sBR.ReadInt32();

				Boolean sbIsLeader;
				if ( sBattleMonsterData.Class == 1 ) {
					sbIsLeader = true;
				} else {
					sbIsLeader = false;
				}

				TEnemyMonster sTmpEnemyMonster;
				// Enemies are created at Vector3.zero with no fade. Their wave and index are set
				// before Initial is called.
				sTmpEnemyMonster = TEnemyManager.Instance.CreateEnemy( sBattleMonsterData.DataID, Vector3.zero, TEnemyMonster.FADE_TYPE.NONE );

				//設定怪物波次和編號
				sTmpEnemyMonster.OnlineWave = iWave;
				sTmpEnemyMonster.OnlineDataIndex = iIndex;

				sTmpEnemyMonster.Initial( sBattleMonsterData, iBaseHP, sbIsLeader );

				//恢復怪物其餘資訊
				sTmpEnemyMonster.RestoreDataFromSnapshot( sBR );
			}

			//TransferParameter所有Role死亡次數恢復
			TTransferParameter.Instance.RestoreDataFromSnapshot();
			
			// The streams close after the TTransferParameter restore, which reads nothing from
			// this file.
			sBR.Close();
			sBR = null;
			sFS.Close();
			sFS = null;

			return true;
		} catch {
			if ( sBR != null ) {
				sBR.Close();
			}
			
			if ( sFS != null ) {
				sFS.Close();
			}
			
			TDebug.Log( "exception reading snapshot...delete" );

			return false;
		}
	}

	/// <summary>
	/// Fills TGlobal.s_SnapshotMember at the given slot with a fresh TMember. It reads role ID,
	/// data index, level, HP, attack, base attack, EXP, status as a byte, serial number and skill
	/// level. This order must match GatherBaseDataForSnapshot, and both Peek and Restore use it for
	/// slots 0 to 3.
	/// </summary>
	protected void RestoreMemberData( int iMemberIdx, BinaryReader iBR ) {
		TGlobal.s_SnapshotMember[ iMemberIdx ] = new TPlayerData.TMember();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_RoleID = iBR.ReadString();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_DataIndex = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_Level = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_HP = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_Atk = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_BaseAtk = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_EXP = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].e_Status = ( TPlayerData.STATUS_TYPE )iBR.ReadByte();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_SerialNumber = iBR.ReadInt32();
		TGlobal.s_SnapshotMember[ iMemberIdx ].m_SkillLevel = iBR.ReadInt32();
	}



	//給gap tween專用的儲存
	//最簡版本，只儲存戰鬥基本資訊
	//今日戰鬥開始前，最終編輯隊形、技能設定、升級與強化資訊、交換夥伴、好友互動、
	//今日戰鬥開始後，只根據編輯隊形畫面來初始化隊長之類的
	//目的是為了，提供Battle退出，可以直接進入下一次的編輯隊形畫面，功能只作用在battle prepare這個場景
	//是否存在存檔
	public bool IsGapTweenSnapshotExists() {
		// The gap tween file lives beside the full snapshot and uses s_GapTweenSnapshotName.
		string sSnapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_GapTweenSnapshotName;
		if ( File.Exists( sSnapshotName ) ) {
			TDebug.Log( sSnapshotName + " exists" );
			return true;
		}
		TDebug.Log( sSnapshotName + " not exists" );
		return false;
	}
	
	//移除存檔
	public void RemoveGapTweenSnapshot() {
		// As with RemoveSnapshot, this does nothing when the file is absent.
		string sSnapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_GapTweenSnapshotName;
		if ( File.Exists( sSnapshotName ) ) {
			File.Delete( sSnapshotName );		
		}
	}
	
	//建立快照
	public bool CreateGapTweenSnapShot() {
		// Unlike CreateSnapShot, this leaves any full snapshot in place.
		if ( IsGapTweenSnapshotExists() ) {
			RemoveGapTweenSnapshot();
		}
		
		FileStream sFS = null;
		BinaryWriter sBW = null;
		try {
			sFS = new FileStream( TGlobal.s_DataPath + "/" + TGlobal.s_GapTweenSnapshotName, FileMode.Create ); //保存升級後的資料
			sBW = new BinaryWriter( sFS );
			
			//stage
			sBW.Write( TGlobal.s_IsBattleEstablish );
			// File order: establish flag, battle type, stage number, island, team index, nine
			// friend fields, then battle prepare data only when the flag is true.
			sBW.Write( ( int )TGlobal.s_BattleType );
			//階段代號
			//階段代號只存普通戰役，英雄戰役，活動戰役及爬塔戰役，其他則代號為0
			//因為如遇故事關卡繼續遊戲時，需要知道他是那一個pve遊戲
			if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD ||
				//故事戰役意義: pve中的普通海賊戰
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE ) {
				// Uses the same stage-number rule as CreateSnapShot, with 0 for other battle
				// types.
				sBW.Write( TGlobal.s_SelectStage.StageNumber );
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY ) {
				sBW.Write( TGlobal.s_SelectSpecialStage.StageNumber );
			} else {
				sBW.Write( 0 );
			}
			//島嶼名稱
			sBW.Write( TGlobal.s_SelectIslandName );
			//隊伍版次
			sBW.Write( TPlayer.Instance.PlayerData.SelectTeamIndex );
			//好友資訊
			sBW.Write( TGlobal.s_SelectBattleFriend.m_PlayerName );
			// Here the friend's skill level and passives are stored in the file, not in
			// PlayerPrefs.
			sBW.Write( TGlobal.s_SelectBattleFriend.m_PlayerID );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_Rank );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_OfferRoleID );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_OfferRoleLV );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_FriendType );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_SkillLevel );
			// The passives are read back with ReadByte, so they must stay single bytes.
			sBW.Write( TGlobal.s_SelectBattleFriend.m_Passive1Get );
			sBW.Write( TGlobal.s_SelectBattleFriend.m_Passive2Get );
			
			//暫存battle prepare設定
			if ( TGlobal.s_IsBattleEstablish ) {
				// The presence of this section depends only on the flag written first.
				TBattlePrepareAgent.Instance.GatherDataForSnapshot( sBW );
			}
			
			sBW.Close();
			sBW = null;
			sFS.Close();
			sFS = null;
			
			return true;
			
		} catch {
			if ( sBW != null ) {
				sBW.Close();
			}
			
			if ( sFS != null ) {
				sFS.Close();
			}
			
			TDebug.Log( "exception writing saved data" );
			
			return false;
		}
	}
	
	//窺視存檔
	public bool PeekGapTweenSnapshot() {
		// Reads the gap tween header into TGlobal and TPlayer, including the selected team index
		// and the full friend record. It stops before any battle prepare data.
		FileStream sFS = null;
		BinaryReader sBR = null;
		
		string sSnapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_GapTweenSnapshotName;
		try {
			sFS = new FileStream( sSnapshotName, FileMode.Open );
			sBR = new BinaryReader( sFS );
			
			//是否已經建立起來了
			TGlobal.s_IsBattleEstablish = sBR.ReadBoolean();
			//pve type
			TGlobal.s_BattleType = ( TGlobalEnum.BATTLE_TYPE )sBR.ReadInt32();
			//普通戰役為stage id
			//英雄戰役則為階段代號
			//活動戰役則為階段代號
			//重大戰役為階段代號

			TGlobal.s_SnapshotStageID = sBR.ReadInt32();
			string sIslandName = string.Empty;
			// Stage lookups follow the same per-type branches as PeekSnapshot, including the early
			// false for an unknown role stage.
			if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE ) {
				TGlobal.s_SelectStage = TStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				sIslandName = TGlobal.s_SelectStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				List< TPlayerData.TStageData > sStageStatusData = TPlayer.Instance.PlayerData.m_StageStatusData[ sIslandName ];
				for ( int i = 0; i < sStageStatusData.Count; ++i ) {
					if ( sStageStatusData[ i ].m_SerialNumber == TGlobal.s_SnapshotStageID ) {
						TGlobal.s_SelectPlayerStage = sStageStatusData[ i ];
						TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
						break;
					}
				}
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY ) {
				TGlobal.s_SelectSpecialStage = TSpecialStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				sIslandName = TGlobal.s_SelectSpecialStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				List< TPlayerData.TStageData > sStageStatusData = TPlayer.Instance.PlayerData.m_ActivityStageStatusData[ sIslandName ];
				for ( int i = 0; i < sStageStatusData.Count; ++i ) {
					if ( sStageStatusData[ i ].m_SerialNumber == TGlobal.s_SnapshotStageID ) {
						TGlobal.s_SelectPlayerStage = sStageStatusData[ i ];
						TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
						break;
					}
				}
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD ) {
				TGlobal.s_SelectStage = THardStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				sIslandName = TGlobal.s_SelectStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				List< TPlayerData.TStageData > sStageStatusData = TPlayer.Instance.PlayerData.m_HardStageStatusData[ sIslandName ];
				for ( int i = 0; i < sStageStatusData.Count; ++i ) {
					if ( sStageStatusData[ i ].m_SerialNumber == TGlobal.s_SnapshotStageID ) {
						TGlobal.s_SelectPlayerStage = sStageStatusData[ i ];
						TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
						break;
					}
				}
			} else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE ) {
				TGlobal.s_SelectStage = TStageDataCenter.Instance.GetData( TGlobal.s_SnapshotStageID.ToString() );
				if ( TGlobal.s_SelectStage == null ) {
					return false;
				}
				sIslandName = TGlobal.s_SelectStage.IslandID;
				TDebug.Log( "[Stage]" + sIslandName + "," + TGlobal.s_SnapshotStageID );
				TPlayerData.TStoryStageData sStageStatusData = TPlayer.Instance.PlayerData.m_StoryStageStatusData[ sIslandName ];
				if ( sStageStatusData != null ) {
					TGlobal.s_SelectPlayerStoryStage = sStageStatusData;
					TDebug.Log( sIslandName + "," + TGlobal.s_SnapshotStageID + " found" );
				}
			} 
			
			TGlobal.s_SelectIslandName = sBR.ReadString();
			// Restores which team the player had selected.
			TPlayer.Instance.PlayerData.SelectTeamIndex = sBR.ReadInt32();

			TGlobal.s_SelectBattleFriend = new Fenvelin.Network.T2048.TBattleFriend();
			TGlobal.s_SelectBattleFriend.m_PlayerName = sBR.ReadString();
			TGlobal.s_SelectBattleFriend.m_PlayerID = sBR.ReadString();
			TGlobal.s_SelectBattleFriend.m_Rank = sBR.ReadInt32();
			TGlobal.s_SelectBattleFriend.m_OfferRoleID = sBR.ReadString();
			TGlobal.s_SelectBattleFriend.m_OfferRoleLV = sBR.ReadInt32();
			TGlobal.s_SelectBattleFriend.m_FriendType = sBR.ReadInt32();
			TGlobal.s_SelectBattleFriend.m_SkillLevel = sBR.ReadInt32();
			// These are single bytes, matching how CreateGapTweenSnapShot wrote them.
			TGlobal.s_SelectBattleFriend.m_Passive1Get = sBR.ReadByte();
			TGlobal.s_SelectBattleFriend.m_Passive2Get = sBR.ReadByte();
			TPlayer.Instance.SetSelectFriend( TGlobal.s_SelectBattleFriend );
			
			sBR.Close();
			sBR = null;
			sFS.Close();
			sFS = null;
			
			return true;
		} catch {
			if ( sBR != null ) {
				sBR.Close();
			}
			
			if ( sFS != null ) {
				sFS.Close();
			}
			
			TDebug.Log( "exception peeking snapshot...delete" );
			
			return false;
		}
	}
	
	//場景beginning讀取snapshot
	public bool RestoreFromGapTweenSnapShot() {
		// Skips the whole header and reads only the battle prepare section.
		FileStream sFS = null;
		BinaryReader sBR = null;
		
		string sSnapshotName = TGlobal.s_DataPath + "/" + TGlobal.s_GapTweenSnapshotName;
		// A missing file returns false before any stream is opened.
		if ( !File.Exists( sSnapshotName ) ) {
			TDebug.Log( sSnapshotName + " not exist" );
			return false;
		}
		
		try {
			TDebug.Log( sSnapshotName + " found" );
			sFS = new FileStream( sSnapshotName, FileMode.Open );
			sBR = new BinaryReader( sFS );

			//Battle會使用的變數
			//是否已經建立起來了
			sBR.ReadBoolean();
			//pve type
			sBR.ReadInt32();
			//階段id
			sBR.ReadInt32();
			//島嶼名稱
			sBR.ReadString();

			//隊伍版次
			sBR.ReadInt32();

			//好友資料
			sBR.ReadString();
			sBR.ReadString();
			sBR.ReadInt32();
			sBR.ReadString();
			sBR.ReadInt32();
			sBR.ReadInt32();
			sBR.ReadInt32();
			// The header is skipped with the same types and order as written, so the stream lands
			// at the battle prepare data.
			sBR.ReadByte();
			sBR.ReadByte();
			
			//暫存battle prepare設定
			if ( TGlobal.s_IsBattleEstablish ) {
				// This tests the global flag, not the value skipped above. The stream only lines
				// up when the two agree, as they do after PeekGapTweenSnapshot has read this file.
				TBattlePrepareAgent.Instance.RestoreDataFromSnapshot( sBR );
			}
			
			sBR.Close();
			sBR = null;
			sFS.Close();
			sFS = null;
			
			return true;
		} catch {
			// Any failure closes the streams and returns false.
			if ( sBR != null ) {
				sBR.Close();
			}
			
			if ( sFS != null ) {
				sFS.Close();
			}
			
			TDebug.Log( "exception reading snapshot...delete" );
			
			return false;
		}
	}
}
