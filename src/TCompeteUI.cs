/*
 * Drives the compete screen as a small state machine. e_Status names the page being shown, and
 * each Select or Back call moves between pages by fading the current page out and the next one in.
 * Every page change follows the same steps: it enables the main menu mask and stores the
 * destination in e_Status. It then fades the old page out with a ReadyTo method as the callback.
 * That method sets the top banner title and fades the target page in with IsChangeFinish, which
 * disables the mask. FadeIn and FadeOut animate the whole panel, and FadeOut destroys the
 * GameObject; choices for the coming battle are kept in TGlobal statics.
 */
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

using Fenvelin.Network.T2048;


public class TCompeteUI : TSubMenu {
	public enum STATUS_TYPE { MAIN,					// 主要
								COMPETE_GROUP, 		// 競技群島
								COMPETE_PATTEM, 	// 模式選擇
								MEDAL_EXCHANGE, 	// 兌換
								RANK,				// 排行榜
								ADD_BUFF,			// 模式加成
								RAIDERS,			// 攻略
								CURRENT_RANK,		// 當前排名
								FRIEND,				// 選擇幫手
								BATTLE_CHECK,		// 戰鬥確認
								SORT,				// 排序過濾器
								MAX, 
						  };

	public UIWidget				m_Panel;
	public TCompetePage			m_CompeteGroup;
	public TCompetePage			m_CompetePattem;
	public TCompetePage			m_MedalExchange;
	public TCompetePage			m_Rank;
	public TCompetePage			m_AddBuff;
	public TCompetePage			m_Raiders;
	public TCompetePage			m_CurrentRank;
	public TFriendGroup			m_FriendGroup;
	public TBattleCheck			m_BattleCheck;
	public TCompeteTopBaner		m_TopBaner;

	protected event System.Action					m_FadeOutCallBack;
	protected event System.Action					m_FadeInCallBack;

	/// <summary>
	/// Set to the destination before the page fade starts, so during a change it already names the
	/// incoming page. Back reads it to decide which page to return to.
	/// </summary>
	public STATUS_TYPE				e_Status = STATUS_TYPE.MAIN;
	
	protected static TCompeteUI s_Instance = null;
	public static TCompeteUI Instance {
		get {
			return s_Instance;
		}
	}

	/// <summary>
	/// Keeps the first instance as the singleton. A later duplicate removes only this component and
	/// leaves its GameObject in the scene.
	/// </summary>
	void Awake() {
		if ( s_Instance == null ) {
			s_Instance = this;
		}
		else {
			GameObject.Destroy( this );
		}
	}

	void OnDestroy() {
		// Clears the static only when this is the registered instance, so destroying a rejected
		// duplicate leaves the live one reachable.
		if ( s_Instance == this ) {
			s_Instance = null;
		}
	}

	public override void FadeIn(System.Action iCallback) {
		// The mask stays on through the 0.3 s alpha tween and through FadeInFinish, which opens
		// the group page and only then disables the mask.
		TMainMenuUI.Instance.EnableMask(null);
		TMainMenuUI.Instance.HideTeadGroup();

		if ( iCallback != null ) {
			m_FadeInCallBack += iCallback;
		}

		m_Panel.BlendingToOne( "alpha", 0.3f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null );
	}

	/// <summary>
	/// FadeIn adds its callback to m_FadeInCallBack, so this branch runs that callback once and
	/// then clears it.
	/// </summary>
	protected void FadeInFinish() {
		if ( m_FadeInCallBack != null ) {
			m_FadeInCallBack();

			m_FadeInCallBack = null;
		}
		
		// The compete group page is the first page shown once the panel has appeared.
		ReadyToCompeteGroup();

		TMainMenuUI.Instance.DisableMask();
	}

	public override void FadeOut(System.Action iCallback) {
		TMainMenuUI.Instance.EnableMask(null);

		// Resets the mode on leaving, so the next visit starts from NORMAL.
		TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;

		if ( iCallback != null ) {
			m_FadeOutCallBack += iCallback;
		}

		m_Panel.BlendingToZero( "alpha", 0.3f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null );
	}

	protected void FadeOutFinish() {
		// The GameObject is deactivated before the callback and destroyed after it, so the
		// callback still runs while this object exists. Unity applies Destroy at the end of the
		// frame.
		this.gameObject.SetActive(false);

		if ( m_FadeOutCallBack != null ) {
			m_FadeOutCallBack();

			m_FadeOutCallBack = null;
		}

		GameObject.Destroy( this.gameObject );

		// The mask belongs to TMainMenuUI, which outlives this object, so it is released after the
		// destroy request.
		TMainMenuUI.Instance.DisableMask();
	}

	public void Back() {
		// MAIN and COMPETE_GROUP leave the screen, and SORT hands back to the sort filter without
		// changing e_Status. Pages opened from the pattern page return to COMPETE_PATTEM, and
		// BATTLE_CHECK returns to FRIEND. MAX matches no branch, so nothing happens.
		if ( e_Status == STATUS_TYPE.MAIN ) {
			TMainMenuUI.Instance.DirectToAdvOrVillage();
		}
		else if ( e_Status == STATUS_TYPE.SORT ) {
			TSequenceAndFilter.SequenceAndFilter(true);
		}
		else if ( e_Status == STATUS_TYPE.COMPETE_GROUP ) {
			TMainMenuUI.Instance.DirectToAdvOrVillage();
		}
		else if ( e_Status == STATUS_TYPE.COMPETE_PATTEM ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_GROUP;
		
			m_CompetePattem.FadeOut( ReadyToCompeteGroup );

			// Cleared after the fade starts. ReadyToCompeteGroup does not read the mode, so this
			// order does not affect the banner.
			TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
		}
		else if ( e_Status == STATUS_TYPE.MEDAL_EXCHANGE ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_GROUP;

			m_MedalExchange.FadeOut( ReadyToCompeteGroup );
		}
		else if ( e_Status == STATUS_TYPE.RANK ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_PATTEM;

			m_Rank.FadeOut( ReadyToCompetePattem );
		}
		else if ( e_Status == STATUS_TYPE.ADD_BUFF ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_PATTEM;

			m_AddBuff.FadeOut( ReadyToCompetePattem );
		}
		else if ( e_Status == STATUS_TYPE.RAIDERS ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_PATTEM;

			m_Raiders.FadeOut( ReadyToCompetePattem );
		}
		else if ( e_Status == STATUS_TYPE.CURRENT_RANK ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_PATTEM;

			m_CurrentRank.FadeOut( ReadyToCompetePattem );
		}
		else if ( e_Status == STATUS_TYPE.FRIEND ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.COMPETE_PATTEM;

			m_FriendGroup.FadeOut( ReadyToCompetePattem );

			// Leaving the friend list drops the battle selections, including the stage and player
			// stage that SelectCompeteType chose.
			TGlobal.s_SelectSpecialStage = null;
			TGlobal.s_SelectBattleFriend = null;
			TGlobal.s_SelectBuffStageData = null;
			TGlobal.s_SelectBuffStageInfo = null;

			TGlobal.s_SelectStage		= null;
			TGlobal.s_SelectPlayerStage = null;
			TGlobal.s_SelectPlayerStoryStage = null;
		}
		else if ( e_Status == STATUS_TYPE.BATTLE_CHECK ) {
			TMainMenuUI.Instance.EnableMask(null);

			e_Status = STATUS_TYPE.FRIEND;

			m_BattleCheck.FadeOut( ReadyToFriend );
		}
	}

	/// <summary>
	/// Prepares a compete battle on island I006. It sets the battle type, mode and island, then
	/// pairs the island's stage data with the player's stage records for that island. It keeps the
	/// stage whose StageNumber equals a record's m_SerialNumber and whose monster group equals the
	/// fixed ID. Buff selections are then cleared and the pattern page is opened.
	/// </summary>
	public void SelectCompeteType( TGlobalEnum.COMPETE_MODE_TYPE iCompeteModeType ) {
		TAudioManager.Instance.PlaySound( TGlobalEnum.SE_TYPE.SE01003.ToString(), 1 );

		TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.COMPETE;
		TGlobal.s_CompeteModeType = iCompeteModeType;
		TGlobal.s_SelectIslandID = TGlobalEnum.ISLAND_TYPE.I006.ToString();
		
		
		List<TStageDataCenter.TStageData> lIslandStageData = null;
		lIslandStageData = TStageDataCenter.Instance.GetIslandStage( TGlobalEnum.ISLAND_TYPE.I006.ToString() );
		
	 	List<TPlayerData.TStageData> lPlayerStageData = null;
		lPlayerStageData = TPlayer.Instance.PlayerData.m_StageStatusData[TGlobalEnum.ISLAND_TYPE.I006.ToString()];
		
		// The break leaves only the inner loop, so each player record is still checked and a later
		// match replaces an earlier one. With no match, the earlier TGlobal stage values stay as
		// they were.
		for ( int i=0; i<lPlayerStageData.Count; i++ ) {
			foreach ( TStageDataCenter.TStageData iStageData in lIslandStageData ) {
				if ( iStageData.StageNumber == lPlayerStageData[i].m_SerialNumber && 
					 iStageData.MonsterGroupID == "gm0605" ) {
					TGlobal.s_SelectStage = iStageData;
					TGlobal.s_SelectPlayerStage = lPlayerStageData[i];
					TGlobal.s_SelectMonsterGroupID = iStageData.MonsterGroupID;
					break;
				}
			}
		}

		TGlobal.s_SelectBuffStageData = null;
		TGlobal.s_SelectBuffStageInfo = null;

		SelectCompetePattem();
	}

	public void SelectCompetePattem() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.COMPETE_PATTEM;

		m_CompeteGroup.FadeOut( ReadyToCompetePattem );
	}

	public void SelectMedalExchange() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.MEDAL_EXCHANGE;

		m_CompeteGroup.FadeOut( ReadyToMedalExchange );
	}

	public void SelectRank() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.RANK;

		m_CompetePattem.FadeOut( ReadyToRank );
	}

	public void SelectAddBuff() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.ADD_BUFF;

		m_CompetePattem.FadeOut( ReadyToAddBuff );
	}

	public void SelectRaiders() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.RAIDERS;

		m_CompetePattem.FadeOut( ReadyToRaiders );
	}

	public void SelectCurrentRank() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.CURRENT_RANK;

		m_CompetePattem.FadeOut( ReadyToCurrentRank );
	}

	public void SelectFriend() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.FRIEND;

		m_CompetePattem.FadeOut( ReadyToFriend );
	}

	public void ToBattleCheck() {
		TMainMenuUI.Instance.EnableMask(null);

		e_Status = STATUS_TYPE.BATTLE_CHECK;

		m_FriendGroup.FadeOut( ReadyToBattleCheck );
	}

	protected void ReadyToCompeteGroup() {
		m_TopBaner.ChangeText( "競技島" );

		m_CompeteGroup.FadeIn( IsChangeFinish );
	}

	protected void ReadyToCompetePattem() {
		// Only the four listed modes set a title. With NORMAL or any other mode, the banner keeps
		// the text left by the previous page.
		if ( TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.HOLD ) {
			m_TopBaner.ChangeText( "堅守" );
		}
		else if ( TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.WISDOM ) {
			m_TopBaner.ChangeText( "睿智" );
		}
		else if ( TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.STORM ) {
			m_TopBaner.ChangeText( "強攻" );
		}
		else if ( TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT ) {
			m_TopBaner.ChangeText( "突圍" );
		}
			
		m_CompetePattem.FadeIn( IsChangeFinish );
	}

	protected void ReadyToMedalExchange() {
		m_TopBaner.ChangeText( "勳章兌換" );
		
		m_MedalExchange.FadeIn( IsChangeFinish );
	}

	protected void ReadyToRank() {
		m_TopBaner.ChangeText( "排行榜" );
		
		m_Rank.FadeIn( IsChangeFinish );
	}

	protected void ReadyToAddBuff() {
		m_TopBaner.ChangeText( "模式加成" );

		m_AddBuff.FadeIn( IsChangeFinish );
	}

	protected void ReadyToRaiders() {
		m_TopBaner.ChangeText( "攻略" );
		
		m_Raiders.FadeIn( IsChangeFinish );
	}

	protected void ReadyToCurrentRank() {
		m_TopBaner.ChangeText( "當前排名" );
		
		m_CurrentRank.FadeIn( IsChangeFinish );
	}

	protected void ReadyToFriend() {
		// The friend and battle-check titles come from localization keys, unlike the fixed titles
		// of the other pages.
		m_TopBaner.ChangeText( TLocalizationSystem.Instance.GetText( "SELECT_FRIEND" ) );
		
		m_FriendGroup.FadeIn( IsChangeFinish );
	}

	protected void ReadyToBattleCheck() {
		m_TopBaner.ChangeText( TLocalizationSystem.Instance.GetText( "BATTLE_CHECK" ) );
		
		m_BattleCheck.FadeIn( IsChangeFinish );
	}

	/// <summary>
	/// Final callback of every page change. It ends the mask that the Select or Back call enabled.
	/// </summary>
	protected void IsChangeFinish() {
		TMainMenuUI.Instance.DisableMask();
	}
}
