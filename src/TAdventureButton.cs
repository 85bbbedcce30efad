/*
 * Implements one inspector-configured button on the adventure and event screens, with e_ButtonType
 * choosing its action. OnClick does nothing while the main-menu mask is up, plays the optional
 * sound, and then does one of four things: steps the adventure UI back one state, opens sorting,
 * cycles teams, or checks whether a battle may start. When every check passes, GoBattle raises the
 * mask and sets s_IsGoBattle. It then asks the module system to switch to the scenario module if
 * the stage has a talk entry, or straight to battle otherwise. The GoBattleFinish callback lowers
 * the mask and clears the flag.
 */
using UnityEngine;

public class TAdventureButton : MonoBehaviour
{
	public enum BUTTON_TYPE
	{
		BACK,
		SORT,
		BATTLECHECK,
		LEFTARROW,
		RIGHTARROW,
		STAGE_MODE,
		MAX
	}

	public TAdventureButton.BUTTON_TYPE e_ButtonType;

	public string m_SoundName;

	/// <summary>
	/// Shared by every instance: GoBattle sets it to true and GoBattleFinish sets it back to false.
	/// </summary>
	public static bool s_IsGoBattle = false;

	private void Start()
	{
		// A stage-mode button stays hidden unless TPlayer reports all stages cleared.
		if (e_ButtonType == TAdventureButton.BUTTON_TYPE.STAGE_MODE && !TPlayer.Instance.IsAllStageClear())
		{
			base.gameObject.SetActive(false);
		}
	}

	private void OnClick()
	{
		// A raised mask means a transition or battle launch is in progress, so clicks are ignored,
		// including the sound.
		if (TMainMenuUI.Instance.IsMaskEnable())
		{
			return;
		}
		if (this.m_SoundName != null && !string.IsNullOrEmpty(this.m_SoundName))
		{
			TAudioManager.Instance.PlaySound(this.m_SoundName, 1);
		}
		switch (this.e_ButtonType)
		{
		case TAdventureButton.BUTTON_TYPE.BACK:
		{
			// Back maps each state to its predecessor: STAGE to ISLAND, FRIEND to STAGE and
			// BATTLECHECK to FRIEND. SORT is left through TSequenceAndFilter rather than
			// ChangeStatus, and any other state does nothing.
			if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.STAGE)
			{
				TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.ISLAND);
			}
			else if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.FRIEND)
			{
				TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.STAGE);
			}
			else if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.BATTLECHECK)
			{
				TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.FRIEND);
			}
			else if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.SORT)
			{
				TSequenceAndFilter.SequenceAndFilter(true);
			}
			break;
		}
		case TAdventureButton.BUTTON_TYPE.SORT:
			TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.SORT);
			break;
		case TAdventureButton.BUTTON_TYPE.BATTLECHECK:
			if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
			{
				if (TGlobal.s_SelectBattleFriend == null || TGlobal.s_SelectStage == null)
				{
					return;
				}
				// Only normal battles apply stage buffs to the stamina cost. Each buff slot of
				// type 1 multiplies the cost by Effect/1000, truncating to an int after each step.
				// For example, a cost of 10 with Effect1 500 gives 5, and Effect2 800 then gives
				// 4.
				int num = TGlobal.s_SelectStage.Stamina;
				if (TGlobal.s_SelectBuffStageData != null)
				{
					if (TGlobal.s_SelectBuffStageData.BuffType1 == 1)
					{
						float num2 = TGlobal.s_SelectBuffStageData.Effect1 / 1000f;
						num = (int)((float)num * num2);
					}
					if (TGlobal.s_SelectBuffStageData.BuffType2 == 1)
					{
						float num3 = TGlobal.s_SelectBuffStageData.Effect2 / 1000f;
						num = (int)((float)num * num3);
					}
				}
				// Each failed check (energy short, fade running, team not full) returns silently
				// with no feedback.
				if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < num)
				{
					return;
				}
				if (TFadeSystem.Instance.FadeType != TFadeSystem.FADE_TYPE.NONE)
				{
					return;
				}
				if (!TPlayer.Instance.IsTeamFull())
				{
					return;
				}
				// During tutorial 2, GoBattle is handed to the tutorial as the callback of its
				// next step instead of being run immediately.
				if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
				{
					TTutorial2.Instance.Next(new System.Action(this.GoBattle));
					return;
				}
				this.GoBattle();
			}
			else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
			{
				if (TGlobal.s_SelectBattleFriend == null || TGlobal.s_SelectSpecialStage == null)
				{
					return;
				}
				if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < TGlobal.s_SelectSpecialStage.Stamina)
				{
					return;
				}
				if (TFadeSystem.Instance.FadeType != TFadeSystem.FADE_TYPE.NONE)
				{
					return;
				}
				if (!TPlayer.Instance.IsTeamFull())
				{
					return;
				}
				this.GoBattle();
			}
			else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
			{
				if (TGlobal.s_SelectBattleFriend == null || TGlobal.s_SelectStage == null)
				{
					return;
				}
				if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < TGlobal.s_SelectStage.Stamina)
				{
					return;
				}
				if (TFadeSystem.Instance.FadeType != TFadeSystem.FADE_TYPE.NONE)
				{
					return;
				}
				if (!TPlayer.Instance.IsTeamFull())
				{
					return;
				}
				this.GoBattle();
			}
			else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE)
			{
				if (TGlobal.s_SelectBattleFriend == null || TGlobal.s_SelectStage == null)
				{
					return;
				}
				if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < TGlobal.s_SelectStage.Stamina)
				{
					return;
				}
				if (TFadeSystem.Instance.FadeType != TFadeSystem.FADE_TYPE.NONE)
				{
					return;
				}
				if (!TPlayer.Instance.IsTeamFull())
				{
					return;
				}
				this.GoBattle();
			}
			break;
		case TAdventureButton.BUTTON_TYPE.LEFTARROW:
			// The arrows serve both screens: TAdventureUI is used if it exists, otherwise
			// TEventUI, and nothing happens if neither exists.
			if (TAdventureUI.Instance != null)
			{
				TAdventureUI.Instance.PreTeam();
			}
			else if (TEventUI.Instance != null)
			{
				TEventUI.Instance.PreTeam();
			}
			break;
		case TAdventureButton.BUTTON_TYPE.RIGHTARROW:
			if (TAdventureUI.Instance != null)
			{
				TAdventureUI.Instance.NextTeam();
			}
			else if (TEventUI.Instance != null)
			{
				TEventUI.Instance.NextTeam();
			}
			break;
		case TAdventureButton.BUTTON_TYPE.STAGE_MODE:
			TAdventureUI.Instance.ChangeStageMode();
			break;
		}
	}

	protected void GoBattle()
	{
		// GoBattleFinish runs when the module change completes, which clears the mask raised on
		// the next line.
		System.Action callback = new System.Action(this.GoBattleFinish);
		TMainMenuUI.Instance.EnableMask(null);
		TAdventureButton.s_IsGoBattle = true;
		// Each battle type looks up the chosen stage's TalkId1. If the scenario exists, its ID is
		// published through TScenarioUI.s_ScenarioID before switching to the scenario module;
		// otherwise the switch goes straight to battle.
		if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
		{
			TPlayer.Instance.SetSelectFriend(TGlobal.s_SelectBattleFriend);
			TScenarioDataCenter.TScenarioData data = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectStage.TalkId1);
			if (data == null)
			{
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 1f, callback);
			}
			else
			{
				TScenarioUI.s_ScenarioID = TGlobal.s_SelectStage.TalkId1;
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.SCENARIO, 1f, callback);
			}
		}
		else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
		{
			TPlayer.Instance.SetSelectFriend(TGlobal.s_SelectBattleFriend);
			TScenarioDataCenter.TScenarioData data2 = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectSpecialStage.TalkId1);
			if (data2 == null)
			{
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 1f, callback);
			}
			else
			{
				TScenarioUI.s_ScenarioID = TGlobal.s_SelectSpecialStage.TalkId1;
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.SCENARIO, 1f, callback);
			}
		}
		else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE)
		{
			TPlayer.Instance.SetSelectFriend(TGlobal.s_SelectBattleFriend);
			TScenarioDataCenter.TScenarioData data3 = TScenarioDataCenter.Instance.GetData(TGlobal.s_SelectStage.TalkId1);
			if (data3 == null)
			{
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.BATTLE, 1f, callback);
			}
			else
			{
				TScenarioUI.s_ScenarioID = TGlobal.s_SelectStage.TalkId1;
				TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.SCENARIO, 1f, callback);
			}
		}
		// Sent after the module switch is requested and regardless of battle type, reporting the
		// currently selected team index to the server.
		TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_TeamSelect(TPlayer.Instance.PlayerData.SelectTeamIndex));
	}

	public void GoBattleFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		if (TAdventureButton.s_IsGoBattle)
		{
			TAdventureButton.s_IsGoBattle = false;
		}
	}
}
