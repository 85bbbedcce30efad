/*
 * Runs the post-battle result screen as a chain of steps. Initial marks the selected stage cleared
 * and may pop up a passive-skill unlock notice. It then raises a synchronize mask and requests the
 * battle result from the server. Update polls until that reply and the sync UI are both ready,
 * starts the coin, exp, rank and gem counters, and enters PLAYER_DATA_UPDATE. From there, clicks,
 * PlayerUpdateFinish, DropRoleGet and Skip move through REWARD_UPDATE to FRIEND_INVITE, which ends
 * in GotoNextModule. m_IsCanInput gates ButtonClick, the invite buttons and the ad button, and is
 * cleared while fades or the ad mask run.
 */
using UnityEngine;
using Holoville.HOTween;

public class TResultUI : MonoBehaviour
{
	/// <summary>
	/// Steps run in declared order; while e_Step is NONE, ButtonClick ignores every click.
	/// </summary>
	public enum STEP_TYPE
	{
		NONE,

		PLAYER_DATA_UPDATE,

		REWARD_UPDATE,

		FRIEND_INVITE,

		MAX
	}

	/// <summary>
	/// First instance registers itself in Awake; any later one destroys only its own component.
	/// </summary>
	protected static TResultUI s_Instance = null;

	public static TResultUI Instance
	{
		get { return s_Instance; }
	}

	public UILabel m_IslandName = null;
	public UILabel m_StageName = null;

	public TResultComponent m_Coin = null;
	public TResultComponent m_Exp = null;
	public TResultComponent m_Rank = null;
	public TResultComponent m_Gem = null;

	public UIWidget m_ResultGroup = null;
	public UIWidget m_FriendInviteGroup = null;

	public TResultDropRole[] m_DropRoles = null;

	public TResultLevelUpEffect m_LevelUpEffect = null;

	public UISprite m_CheckButtonSprite = null;
	public UIButton m_CheckButton = null;
	public UISprite m_AdButtonSprite = null;
	public UIButton m_AdButton = null;

	public UISprite m_Light_1 = null;
	public UISprite m_Light_2 = null;

	public UIWidget m_PassiveSkillsGroup = null;
	public UILabel m_PassiveSkillsInfo = null;

	public GameObject m_Skip = null;

	/// <summary>
	/// Starts at NONE, so clicks do nothing until Update sees the server result.
	/// </summary>
	protected STEP_TYPE e_Step = STEP_TYPE.NONE;
	protected bool m_IsCanInput = false;
	/// <summary>
	/// Index of the next entry in TResultAgent.s_DropRoleList for DropRoleGet to reveal; it also
	/// picks the m_DropRoles slot, so that array needs at least as many entries as the list.
	/// </summary>
	protected int m_DropRoleIndex = 0;
	/// <summary>
	/// Set by Initial while the result request is pending; Update clears it so its sync block runs
	/// once per request.
	/// </summary>
	protected bool m_IsWait = false;

	/// <summary>
	/// Authored check-button position, restored whenever the ad button is shown beside it.
	/// </summary>
	protected Vector3 m_CheckButtonPos;

	private void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
		}
		else
		{
			Destroy(this);
		}
	}

	private void OnDestroy()
	{
		// Comparing against this keeps a destroyed duplicate from clearing the live instance.
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	private void Loaded()
	{
		m_IslandName.text = TGlobal.s_SelectIslandName;

		// Normal, hard and role battles name the stage from s_SelectStage, activity battles from
		// s_SelectSpecialStage; any other battle type leaves the label as authored.
		if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
		{
			m_StageName.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SelectStage.StageStrID);
		}
		else if(TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
		{
			m_StageName.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SelectSpecialStage.StageStrID);
		}

		// Must be captured before CloseAd, which moves the button to x = 0.
		m_CheckButtonPos = m_CheckButtonSprite.transform.localPosition;
		CloseAd();

		// CloseAd sets input on, so it is switched back off here; the button stays gray and
		// disabled until FRIEND_INVITE is reached.
		m_IsCanInput = false;
		m_CheckButtonSprite.spriteName = "Common_Button_Gray";
		m_CheckButton.isEnabled = false;

		m_Skip.SetActive(false);

		m_FriendInviteGroup.gameObject.SetActive(false);

		m_PassiveSkillsGroup.cachedGameObject.SetActive(false);
	}

	private void Initial()
	{
		// 改變完成狀態
		if (TGlobal.s_SelectPlayerStage != null)
		{
			TGlobal.s_SelectPlayerStage.e_Status = TGlobalEnum.STAGE_STATUS.CLEAR;
		}

		// 改變完成狀態
		if (TGlobal.s_SelectPlayerStoryStage != null)
		{
			// Role data is looked up by the island ID of the selected stage.
			TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(TGlobal.s_SelectStage.IslandID);
			if (tData != null)
			{
				// STAGE_1 updates the first passive skill and Stage1Status; every other story
				// stage type takes the second-stage branch.
				if (TGlobal.s_SelectStoryStageType == TGlobalEnum.STORY_STAGE_TYPE.STAGE_1)
				{
					// 被動技解鎖
					if (tData.PassiveSkillID1.Equals("pt0000000") == false)
					{
						m_PassiveSkillsGroup.gameObject.SetActive(true);
						
						// Message is role name, localized PASSIVE_SKILL_GET text and localized
						// skill name, joined with no separators.
						string tInfo = tData.Name + TLocalizationSystem.Instance.GetText("PASSIVE_SKILL_GET") + TLocalizationSystem.Instance.GetText(tData.PassiveSkillID1);

						PassiveSkillsOpen(tInfo);
					}

					TGlobal.s_SelectPlayerStoryStage.m_Stage1Status = TGlobalEnum.STAGE_STATUS.CLEAR;

					// Player data is updated only when it already holds an entry for this island.
					if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.ContainsKey(TGlobal.s_SelectStage.IslandID) == true)
					{
                        TPlayer.Instance.PlayerData.m_StoryStageStatusData[TGlobal.s_SelectStage.IslandID].m_Stage1Status = TGlobal.s_SelectPlayerStoryStage.m_Stage1Status;
					}
				}
				else
				{
					// 被動技解鎖
					if (tData.PassiveSkillID2.Equals("pt0000000") == false)
					{
						m_PassiveSkillsGroup.gameObject.SetActive(true);
						
						string tInfo = tData.Name + TLocalizationSystem.Instance.GetText("PASSIVE_SKILL_GET") + TLocalizationSystem.Instance.GetText(tData.PassiveSkillID2);
						PassiveSkillsOpen(tInfo);
					}
					
					TGlobal.s_SelectPlayerStoryStage.m_Stage2Status = TGlobalEnum.STAGE_STATUS.CLEAR;

					if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.ContainsKey(TGlobal.s_SelectStage.IslandID) == true)
					{
						TPlayer.Instance.PlayerData.m_StoryStageStatusData[TGlobal.s_SelectStage.IslandID].m_Stage2Status = TGlobal.s_SelectPlayerStoryStage.m_Stage2Status;
					}
				}
			}
		}

		if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
		{
			TGlobal.s_SelectPlayerStage.m_PassCount++;
		}

		m_IsWait = true;

		// Cleared before sending so an earlier reply is not taken as this one; Update waits for it
		// to turn true.
		Fenvelin.Network.T2048.TSSend_SynchronizeBattleResult.s_IsBattleResultReceive = false;
		// Mask stays up until Update disables it once the result arrives.
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);
		TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestBattleResult());
	}

	protected void PassiveSkillsOpen(string iInfo)
	{
		m_PassiveSkillsGroup.cachedGameObject.SetActive(true);
		// Notice grows from zero to full scale in 0.5 s, then after a 3 s delay fades out over
		// 0.25 s and calls PassiveSkillsOpenFinish.
		m_PassiveSkillsGroup.transform.localScale = Vector3.zero;
		m_PassiveSkillsInfo.text = iInfo;

		TCoreTools.LocalScaleTo(m_PassiveSkillsGroup.transform, Vector3.one, 0.5f, EaseType.EaseOutBack, 0.0f, 1, true, null, null, false, false);
		TCoreTools.BlendingToZero(m_PassiveSkillsGroup, "alpha", 0.25f, EaseType.Linear, 3.0f, 1, true, PassiveSkillsOpenFinish, null, false, false);
	}

	protected void PassiveSkillsOpenFinish()
	{
		m_PassiveSkillsGroup.cachedGameObject.SetActive(false);
		// Both tweens are killed and alpha restored to 1 so the next open starts fully visible.
		HOTween.Kill(m_PassiveSkillsGroup.transform);
		HOTween.Kill(m_PassiveSkillsGroup);
		m_PassiveSkillsGroup.alpha = 1.0f;
	}

	private void Update()
	{
		// Checked every frame; all three conditions must hold at once before the result screen
		// starts.
		if (m_IsWait == true && TSynchronizeUI.s_IsCanFadeOut == true && Fenvelin.Network.T2048.TSSend_SynchronizeBattleResult.s_IsBattleResultReceive == true)
		{
			m_IsWait = false;
			// Reset so the same reply is not handled again.
			Fenvelin.Network.T2048.TSSend_SynchronizeBattleResult.s_IsBattleResultReceive = false;

			e_Step = STEP_TYPE.PLAYER_DATA_UPDATE;

			m_Coin.Initial();
			m_Exp.Initial();
			m_Rank.Initial();
			m_Gem.Initial();

			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

			// Server total overwrites the player's local friend points.
			TPlayer.Instance.PlayerData.m_FriendPoint = TResultAgent.s_TotalFriendPoint;

			TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
			TGlobal.s_IsSnapshotExists = false;
			TBattleTimeMachine.Instance.RemoveSnapshot();

			TFormula.Instance.m_MaxSupremeSymbol = 5.0f;

			m_Skip.SetActive(true);

			// A tutorial-step message is sent on each result while the tutorial is unfinished.
			if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
			{
				TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_TutorialStepFinish());
			}
		}
	}

	/// <summary>
	/// Called when the counters finish on their own; it is the same change as a PLAYER_DATA_UPDATE
	/// click, minus the ForceFinish calls.
	/// </summary>
	public void PlayerUpdateFinish()
	{
		e_Step = STEP_TYPE.REWARD_UPDATE;

		DropRoleGet();
	}

	public void RewardInitial()
	{
	}

	public void ButtonClick()
	{
		if (m_IsCanInput == false)
		{
			return;
		}

		if (e_Step == STEP_TYPE.NONE)
		{
			return;
		}

		// This runs for every handled step, before a step that changes module reads the tutorial
		// (after tutorial 3, GotoNextModule goes to the create role only in CREATE_ROLE).
		TPlayer.Instance.TutorialNextStep();

		if (e_Step == STEP_TYPE.PLAYER_DATA_UPDATE)
		{
			// Jumps all four counters to their end values, then reveals the first drop role.
			m_Coin.ForceFinish();
			m_Exp.ForceFinish();
			m_Rank.ForceFinish();
			m_Gem.ForceFinish();

			e_Step = STEP_TYPE.REWARD_UPDATE;

			DropRoleGet();
		}
		else if (e_Step == STEP_TYPE.FRIEND_INVITE)
		{
			// 沒打完教學關不會問邀請好友
			if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
			{
				m_IsCanInput = false;
				GotoNextModule();
			}
			// 好友本身不會問邀請好友
			else if (TPlayer.Instance.IsFriend(TGlobal.s_SelectBattleFriend.m_PlayerID) == true)
			{
				GotoNextModule();
			}
			else
			{
				m_IsCanInput = false;
				// Result group fades out over 0.5 s; input stays off until the invite panel has
				// faded in.
				TCoreTools.BlendingToZero(m_ResultGroup, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, ResultFadeOutFinish, null, false, false);
			}
		}
		else if (e_Step == STEP_TYPE.REWARD_UPDATE)
		{
			// Reveals every drop role from index 0 and sets FRIEND_INVITE; unlike DropRoleGet, it
			// leaves the button sprite, skip object and m_DropRoleIndex as they are.
			DropRoleForceGet();
		}

		// Click sound plays for every step handled above.
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
	}

	protected void ResultFadeOutFinish()
	{
		m_ResultGroup.gameObject.SetActive(false);

		m_FriendInviteGroup.gameObject.SetActive(true);
		m_FriendInviteGroup.alpha = 0.0f;
		// FriendFadeInFinish turns input back on after this 0.5 s fade.
		TCoreTools.BlendingToOne(m_FriendInviteGroup, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, FriendFadeInFinish, null, false, false);
	}

	protected void FriendFadeInFinish()
	{
		m_IsCanInput = true;
	}

	public void IniviteFriend()
	{
		if (m_IsCanInput == false)
		{
			return;
		}

		// 邀請好友
		TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_InviteFriend());

		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);

		GotoNextModule();
	}

	public void CancelFriend()
	{
		if (m_IsCanInput == false)
		{
			return;
		}

		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		
		GotoNextModule();
	}

	protected void GotoNextModule()
	{
		// Does nothing while a fade is running, so repeated clicks during a module change do not
		// start another.
		if (TFadeSystem.Instance.FadeType == TFadeSystem.FADE_TYPE.NONE)
		{
			// 創角關
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.CREATE_ROLE)
			{
				// In the create-role tutorial, the scenario module is used when TalkId2 has
				// scenario data; otherwise a different module is loaded.
				TScenarioDataCenter.TScenarioData data = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectStage.TalkId2);
				if (data == null)
				{
					TModuleSystem.Instance.ReadyChangeModule(9, 2.0f);
				}
				else
				{
					TScenarioUI.s_ScenarioID = TGlobal.s_SelectStage.TalkId2;
					TModuleSystem.Instance.ReadyChangeModule(8, 2.0f);
				}
			}
			else
			{
				// Stays null for battle types other than the four checked, which leads to the
				// no-scenario branch.
				TScenarioDataCenter.TScenarioData data = null;
				
				if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
				{
					data = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectStage.TalkId2);
				}
				else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
				{
					data = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectSpecialStage.TalkId2);
				}
				
				if (data == null)
				{
					// AchievementManager.CheckBattleResult is passed along with the change when
					// there is no scenario to show.
					TModuleSystem.Instance.ReadyChangeModule(4, 2.0f, TPlayer.Instance.AchievementManager.CheckBattleResult);
				}
				else
				{
					if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
					{
						TScenarioUI.s_ScenarioID = TGlobal.s_SelectStage.TalkId2;
					}
					else if(TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
					{
						TScenarioUI.s_ScenarioID = TGlobal.s_SelectSpecialStage.TalkId2;
					}
					
					TModuleSystem.Instance.ReadyChangeModule(8, 2.0f);
				}
				
				// Set on every non-tutorial path, whichever module is chosen.
				TMainMenuButton.s_IsBattleBack = true;
			}
		}
	}
	
	public void DropRoleGet()
	{
		// Each call reveals one drop role and advances the index, or ends the reward step once the
		// index reaches the count. With two drops: call 1 shows role 0, call 2 shows role 1, call
		// 3 enters FRIEND_INVITE. An empty list goes straight to FRIEND_INVITE.
		if (m_DropRoleIndex >= TResultAgent.s_DropRoleList.Count)
		{
			e_Step = STEP_TYPE.FRIEND_INVITE;

			m_CheckButtonSprite.spriteName = "Common_Button_Blue";
			m_CheckButton.isEnabled = true;

			m_Skip.SetActive(false);

			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
			{
				// Ad button appears only after the tutorial and when the ad zone reports
				// available; the check button then returns to its saved spot beside it.
				if (TAds.Instance.IsUnityAds(TAds.Instance.m_UnityAdsZone) == true)
				{
					m_CheckButtonSprite.transform.localPosition = m_CheckButtonPos;
					m_AdButtonSprite.cachedGameObject.SetActive(true);
				}
			}

			m_IsCanInput = true;
		}
		else
		{
			m_DropRoles[m_DropRoleIndex].Initial(TResultAgent.s_DropRoleList[m_DropRoleIndex].m_RoleID, TResultAgent.s_DropRoleList[m_DropRoleIndex].m_EXP, TResultAgent.s_DropRoleList[m_DropRoleIndex].m_IsNew);

			m_DropRoleIndex++;
		}
	}

	public void DropRoleForceGet()
	{
		for (int i = 0; i < TResultAgent.s_DropRoleList.Count; i++)
		{
			m_DropRoles[i].ForceInitial(TResultAgent.s_DropRoleList[i].m_RoleID, TResultAgent.s_DropRoleList[i].m_EXP);
		}

		e_Step = STEP_TYPE.FRIEND_INVITE;
	}

	public void PlayLevelUpEffect()
	{
		if (m_LevelUpEffect != null)
		{
			m_LevelUpEffect.Play();
		}
	}

	public void OnShowAd()
	{
		if (m_IsCanInput == false)
		{
			return;
		}

		// Input stays off under the ad mask until CloseAd or CancelAd turns it back on.
		m_IsCanInput = false;

		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ADS, TAdsCheckUI.ADS_REWARD_TYPE.RESULT);

		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
	}

	public void CloseAd()
	{
		m_IsCanInput = true;

		m_AdButtonSprite.cachedGameObject.SetActive(false);
		// Centers the check button horizontally and keeps its height, since the ad button is
		// hidden.
		m_CheckButtonSprite.transform.localPosition = new Vector3(0.0f, m_CheckButtonSprite.transform.localPosition.y, 0.0f);
	}

	public void CancelAd()
	{
		m_IsCanInput = true;
	}

	public void Skip()
	{
		// Jumps straight to the FRIEND_INVITE end state that DropRoleGet reaches, without checking
		// m_IsCanInput.
		m_Coin.ForceFinish();
		m_Exp.ForceFinish();
		m_Rank.ForceFinish();
		m_Gem.ForceFinish();
		
		// Starts at m_DropRoleIndex so roles already revealed by DropRoleGet are not set again.
		for (int i = m_DropRoleIndex; i < TResultAgent.s_DropRoleList.Count; i++)
		{
			m_DropRoles[i].ForceInitial(TResultAgent.s_DropRoleList[i].m_RoleID, TResultAgent.s_DropRoleList[i].m_EXP);

			m_DropRoleIndex = i;
		}
		
		e_Step = STEP_TYPE.FRIEND_INVITE;
		
		m_CheckButtonSprite.spriteName = "Common_Button_Blue";
		m_CheckButton.isEnabled = true;

		m_Skip.SetActive(false);

		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			if (TAds.Instance.IsUnityAds(TAds.Instance.m_UnityAdsZone) == true)
			{
				m_CheckButtonSprite.transform.localPosition = m_CheckButtonPos;
				m_AdButtonSprite.cachedGameObject.SetActive(true);
			}
		}
		
		m_IsCanInput = true;
	}
}
