/*
 * Moves the game from stage selection into a running battle. Loaded either checks a saved snapshot
 * or asks the server for a battle level (or a rebuild), then masks the screen. Update waits for
 * two static flags and then loads the battle scene prefab. Its load callback loads the battle UI
 * prefab, parents it under the game UI system and gives TBattle a finish-loading callback. In
 * snapshot mode that callback restores state and checks enemy loading every half second before
 * fading out; otherwise it fades out at once. When the fade ends, the panel is hidden and
 * "Initial" is sent to the battle UI.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TBattlePrepare : MonoBehaviour
{	
	/// <summary>
	/// Lets a tween drive a float by property name, so a 0.5 second tween on it serves as a timer
	/// whose completion callback does the real work.
	/// </summary>
	public float DummyF { set { m_DummyFloat = value; } get{ return m_DummyFloat; } }
	protected float m_DummyFloat = 0;	
	
	/// <summary>
	/// Instantiated battle scene and battle UI, kept so that OnDestroy can destroy them along with
	/// this object.
	/// </summary>
	protected GameObject m_Battle = null;
	protected GameObject m_BattleUI = null;
	
	public UIPanel m_Panel;
	public UILabel m_StageName;
	
	void OnDestroy()
	{
		if (m_Battle != null)
		{
			MonoBehaviour.Destroy(m_Battle);
			m_Battle = null;
		}
		
		if (m_BattleUI != null)
		{
			MonoBehaviour.Destroy(m_BattleUI);
			m_BattleUI = null;
		}
	}
	
	void Update()
	{
		// Both flags are needed: a battle level was received (or set locally on the rebuild path)
		// and the synchronize UI allows a fade-out. Clearing the level flag right after the load
		// call means one flag setting starts one scene load, not one per frame.
		if (TSSend_BattleLevel.s_IsReceiveBattleLevel && TSynchronizeUI.s_IsCanFadeOut)
		{
			TDebug.Warning("Load BattleScene");
			TPrefabLoader.LoadPrefabWithInstance("BattleScene", string.Empty, BattleSceneLoadFinish, "Load Prefab");
			
			TSSend_BattleLevel.s_IsReceiveBattleLevel = false;
			
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
		}
	}

	private void Loaded()
	{
		// The battle friend is only set up for a fresh battle; a snapshot battle skips this step.
		if( TGlobal.s_IsSnapshotExists == false ) 
			FriendSetting();
		
		
		//重啟模式
		if (TGlobal.s_IsSnapshotExists)
		{
			if (TBattlePrepareAgent.Instance == null)
				TBattlePrepareAgent.Create();
			
			// If the snapshot cannot be read, all snapshot state is reset, compete mode goes back
			// to NORMAL, m_MaxSupremeSymbol goes back to 5, and the game returns to the main menu.
			// OnBattleUIFinishLoading does the same reset.
			if (!TBattleTimeMachine.Instance.PeekSnapshot())
			{
				TDebug.Log("Battle Prepare Peek Snapshot Is False");
				TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
				TGlobal.s_IsSnapshotExists = false;
				TBattleTimeMachine.Instance.RemoveSnapshot();
				TFormula.Instance.m_MaxSupremeSymbol = 5.0f;
				TGameManager.Instance.GoToMainMenu();
			}
		}	
		else
		{
			if (TBattlePrepareAgent.Instance == null)
				TBattlePrepareAgent.Create();
			
			bool isRestore = TBattleTimeMachine.Instance.RestoreFromGapTweenSnapShot();
			
			// A rebuild is chosen only when a battle was already established and the gap snapshot
			// was restored. Setting s_IsReceiveBattleLevel here lets Update load the scene without
			// waiting for a new level reply.
			if ( TGlobal.s_IsBattleEstablish && isRestore)
			{
				TDebug.Log("Restore Battle");
				TConnectServer.Instance.SendAction(new TCSend_RebuildBattle());
				
				TSSend_BattleLevel.s_IsReceiveBattleLevel = true;
				
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
			}
			else
			{
				TDebug.Log("Deduction Energy");
				
				// NORMAL, HARD, ROLE and COMPETE request the level for s_SelectStage, and ACTIVITY
				// requests it for s_SelectSpecialStage. Any other type sends no request, yet the
				// mask is still enabled below.
				if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || 
				    TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE )
				{
					TConnectServer.Instance.SendAction(new TCSend_RequestBattleLevel(TGlobal.s_SelectStage.StageNumber, TGlobal.s_SelectStage.IslandID));					
				}
				else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY )
				{
					TConnectServer.Instance.SendAction(new TCSend_RequestActivityBattleLevel(TGlobal.s_SelectSpecialStage.StageNumber, TGlobal.s_SelectSpecialStage.IslandID));					
				}

				TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = 0;
				
				// A gap snapshot is created, and the establish flag cleared, only when the
				// tutorial is finished.
				if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
				{
					TGlobal.s_IsBattleEstablish = false;
					TBattleTimeMachine.Instance.CreateGapTweenSnapShot();
				}
				
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
			}
		}
		
		
		m_StageName.text = string.Empty;
	}

	private void Initial()
	{
		// In snapshot mode the scene is loaded here directly, because the Update path depends on
		// the level flag, which is not set in this mode.
		if (TGlobal.s_IsSnapshotExists)
			TPrefabLoader.LoadPrefabWithInstance("BattleScene", string.Empty, BattleSceneLoadFinish, "Load Prefab");
	}
	
	/// <summary>
	/// First link in the load chain: the scene is stored, then the battle UI prefab is loaded. A
	/// null result stops the chain silently.
	/// </summary>
	protected void BattleSceneLoadFinish(GameObject iGO)
	{
		if (iGO == null)
			return;
		
		TDebug.Warning("BattlePrepare BattleSceneLoadFinish");
		
		m_Battle = iGO as GameObject;
		
		TPrefabLoader.LoadPrefabWithInstance("UI/BattleUI2", string.Empty, BattleUILoadFinish, "Load Prefab");
	}
	
	protected void BattleUILoadFinish(GameObject iGO)
	{
		if (iGO == null)
			return;
		
		TDebug.Warning("BattlePrepare BattleUILoadFinish");
		
		m_BattleUI = iGO as GameObject;

		GameObject goUISystem = TSystem.Instance.GameUISystem;
		// The battle UI is parented under the game UI system before it receives "Loaded".
		TCoreTools.AddChild(goUISystem.transform, m_BattleUI.transform);
		
		if (m_BattleUI != null)
		{
			m_BattleUI.SendMessage("Loaded", SendMessageOptions.DontRequireReceiver);
						
			// TBattle calls OnBattleUIFinishLoading once the battle UI has finished its own
			// restore work.
			TBattle.m_OnFinishLoading = OnBattleUIFinishLoading;
		}
	}
	
	//BattleUI 處理完Restore後的工作，把全部準備好
	protected void OnBattleUIFinishLoading()
	{	
		if (TGlobal.s_IsSnapshotExists)
		{
			if (TBattleTimeMachine.Instance.RestoreFromSnapShot())
			{
				TDebug.Log("Restore From SnapShot Is True");
				TConnectServer.Instance.SendAction(new TCSend_RebuildBattle());
				
				//Tween回來不然都是黑的
				m_DummyFloat = 0;
				// The tween runs DummyF from 0 to 1 over 0.5 seconds and then calls
				// CheckEnemyLoading.
				TCoreTools.BlendingToOne(this, "DummyF", 0.5f, EaseType.EaseOutSine, 0, 1, true, CheckEnemyLoading, null, false, false);
			}
			else
			{
				TDebug.Log("Restore From SnapShot Is False");
				TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
				TGlobal.s_IsSnapshotExists = false;
				TBattleTimeMachine.Instance.RemoveSnapshot();
				TFormula.Instance.m_MaxSupremeSymbol = 5.0f;
				TGameManager.Instance.GoToMainMenu();
			}
		}
		else
			FadeOut();			
	}
	
	protected void CheckEnemyLoading()
	{
		// Enemies are made to appear, buffs restored, the board refreshed and HP updated only
		// after loading is finished. Otherwise the 0.5 second DummyF tween is restarted and this
		// check runs again.
		if (TEnemyManager.Instance.IsLoadFinish())
		{
			//CreateEnemy
			TEnemyManager.Instance.EnemyAppear();	

			//Restore Buff
			TEnemyManager.Instance.RestoreBuff();
				
			//UpdateDisplay
			T2048.Instance.RefreshAllBasePlane();
						
			//UpdateHP
			TBattle.Instance.UpdateHP(0);

			//FakePiece
			TBattle.Instance.m_BattleMember[0].CheckActiveSkill(false);
			// Expects m_BattleMember to hold at least four entries; indices 0 to 3 are each
			// checked with false.
			TBattle.Instance.m_BattleMember[1].CheckActiveSkill(false);
			TBattle.Instance.m_BattleMember[2].CheckActiveSkill(false);
			TBattle.Instance.m_BattleMember[3].CheckActiveSkill(false);				
			
			//ReadyToStart
			T2048.Instance.ReadyAttack();
			
			FadeOut();
		}			
		else
		{
			//半秒後再檢查
			m_DummyFloat = 0;
			TCoreTools.BlendingToOne(this, "DummyF", 0.5f, EaseType.EaseOutSine, 0, 1, true, CheckEnemyLoading, null, false, false);
			
		}
	}

	protected void FadeOut()
	{
		TDebug.Warning("BattlePrepare FadeOut");
		
		// Fades the panel alpha to zero over one second, then calls FadeOutFinish.
		TCoreTools.BlendingToZero(m_Panel, "alpha", 1.0f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
	}
	
	protected void FadeOutFinish()
	{
		TDebug.Warning("BattlePrepare FadeOutFinish");
		
		m_Panel.gameObject.SetActive(false);
		
		// m_BattleUI must be set by this point, which the load chain ensures before any fade-out.
		m_BattleUI.SendMessage("Initial", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// In TUTORIAL_1 the selected friend is always replaced with fixed values. In every other
	/// tutorial state, friend data entry 0 is copied only when no friend is selected. The
	/// TUTORIAL_3 branch and the default branch do the same work. In all cases the player ID is the
	/// same literal, skill level is 1 and both passives are 0.
	/// </summary>
	protected void FriendSetting()
	{
		//Init
		if( TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1 )
		{
			TGlobal.s_SelectBattleFriend = new TBattleFriend();
			TGlobal.s_SelectBattleFriend.m_PlayerName = "FenvelinGanes";
			TGlobal.s_SelectBattleFriend.m_PlayerID = "9527";
			TGlobal.s_SelectBattleFriend.m_Rank = 1;
			TGlobal.s_SelectBattleFriend.m_OfferRoleID = "M05050202";
			TGlobal.s_SelectBattleFriend.m_OfferRoleLV = 50;

			TGlobal.s_SelectBattleFriend.m_FriendType = 0;
			TGlobal.s_SelectBattleFriend.m_SkillLevel = 1;
			TGlobal.s_SelectBattleFriend.m_Passive1Get = 0;
			TGlobal.s_SelectBattleFriend.m_Passive2Get = 0;

			TPlayer.Instance.SetSelectFriend( TGlobal.s_SelectBattleFriend );
		}
		else if ( TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3 )
		{
			if ( TGlobal.s_SelectBattleFriend == null ) 
			{
				TGlobal.s_SelectBattleFriend = new TBattleFriend();
				TFriendDataCenter.TFriendData frienddata = TFriendDataCenter.Instance.GetData(0);
				
				TGlobal.s_SelectBattleFriend.m_PlayerName = frienddata.Name;
				TGlobal.s_SelectBattleFriend.m_PlayerID = "9527";
				TGlobal.s_SelectBattleFriend.m_Rank = frienddata.Rank;
				TGlobal.s_SelectBattleFriend.m_OfferRoleID = frienddata.RoleID;
				TGlobal.s_SelectBattleFriend.m_OfferRoleLV = frienddata.RoleLV;
				TGlobal.s_SelectBattleFriend.m_FriendType = frienddata.FriendType;
				TGlobal.s_SelectBattleFriend.m_SkillLevel = 1;
				TGlobal.s_SelectBattleFriend.m_Passive1Get = 0;
				TGlobal.s_SelectBattleFriend.m_Passive2Get = 0;
				
				TPlayer.Instance.SetSelectFriend( TGlobal.s_SelectBattleFriend );
			}
		}
		else
		{
			if ( TGlobal.s_SelectBattleFriend == null ) 
			{
				TGlobal.s_SelectBattleFriend = new TBattleFriend();
				TFriendDataCenter.TFriendData frienddata = TFriendDataCenter.Instance.GetData(0);
				
				TGlobal.s_SelectBattleFriend.m_PlayerName = frienddata.Name;
				TGlobal.s_SelectBattleFriend.m_PlayerID = "9527";
				TGlobal.s_SelectBattleFriend.m_Rank = frienddata.Rank;
				TGlobal.s_SelectBattleFriend.m_OfferRoleID = frienddata.RoleID;
				TGlobal.s_SelectBattleFriend.m_OfferRoleLV = frienddata.RoleLV;
				TGlobal.s_SelectBattleFriend.m_FriendType = frienddata.FriendType;
				TGlobal.s_SelectBattleFriend.m_SkillLevel = 1;
				TGlobal.s_SelectBattleFriend.m_Passive1Get = 0;
				TGlobal.s_SelectBattleFriend.m_Passive2Get = 0;
				
				TPlayer.Instance.SetSelectFriend( TGlobal.s_SelectBattleFriend );
			}
		}
	}
}
