/*
 * Waits for the player's swipe during a battle and hands each valid move to the SLIDER state. On
 * entry, InputReady checks whether the board is full. A full board starts the clear effect and
 * counts an achievement, and InputProcess then waits for s_IsFullClear before restarting
 * generation with the first-generate flag set. Otherwise, InputProcess takes a snapshot once per
 * turn after the tutorials and maps the input direction to a move order.
 */
using UnityEngine;


public class TStateInput : TState
{
	/// <summary>
	/// Set by InputReady; while true, InputProcess ignores swipes and only waits for the full-board
	/// clear.
	/// </summary>
	protected bool m_IsFull = false;
	protected float m_Time;

	public TStateInput(string iID)
	{
		m_StateID = iID;
	}

	public override void FirstUpdate(TAI iAI)
	{
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
		{
			if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.NONE)
			{
				TTutorial1.Instance.DoIt();
			}
			else if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_24)
			{
				InputReady();
			}
		}
		else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3)
		{
			InputReady();
		}
		else
		{
			TEnemyManager.Instance.DeathAnnouncement();//If it is dead enemy, play white flash 
			InputReady();

			// An existing snapshot counts as this turn's save; otherwise the flag is cleared so
			// InputProcess creates one on its first frame.
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
			{
				if (TGlobal.s_IsSnapshotExists)
				{
					TGlobal.s_IsSnapshotSaved = true;
					TGlobal.s_IsSnapshotExists = false;
				}
				else TGlobal.s_IsSnapshotSaved = false;
			}
		}
	}

	public override void Update(TAI iAI)
	{
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
		{
			// In tutorial 1, input is processed only at step 24.
			if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_24)
			{
				InputProcess(iAI);
			}
		}
		else
		{
			InputProcess(iAI);
		}
	}

	public override void LastUpdate(TAI iAI)
	{
	}

	protected void InputReady()
	{
		m_IsFull = T2048.Instance.IsFull();
		m_Time = Time.time;

		// The skill-leave branch only consumes the IsSkillLeave flag and the debug flag, playing
		// no effects.
		if (m_IsFull)
		{
			TBattleParameter.s_IsFullClear = false;
			TBattle.Instance.ClearEffectFadeIn();
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02005.ToString());

			if (TPlayer.Instance != null)
			{
				TPlayer.Instance.AchievementManager.m_HideAchievementData.m_BattleFullTimes += 1;
				TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestHideAchievementData(false, TGlobalEnum.REACH_ACH.BATTLE_DATA));
				TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.BATTLE_DATA);
			}
		}
		else if (!TBattle.Instance.IsSkillLeave)
		{
			TBattle.Instance.ClearEffectFadeOut();
			TBattle.Instance.NextEffectFadeIn();
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02001.ToString());
		}
		else
		{
			TBattle.Instance.IsSkillLeave = false;
			if (TBattle.Instance.m_IsUseDebugPlaySkill)
			{
				TBattle.Instance.m_IsUseDebugPlaySkill = false;
			}
		}

		// Clears the stored direction so a swipe from before this turn cannot start a move.
		T2048.Instance.e_InputDir = T2048.INPUTDIR_TYPE.NONE;

		TBattle.Instance.ResetDamage();
	}

	protected void InputProcess(TAI iAI)
	{
		if (m_IsFull)
		{
			// s_IsFullClear is set false by InputReady and must be set true elsewhere. Tutorial 3
			// starts its script here instead of changing state.
			if (TBattleParameter.s_IsFullClear)
			{
				m_IsFull = false;

				if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3)
				{
					if (TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.NONE)
					{
						TTutorial3.Instance.DoIt();
						TBattleParameter.s_IsFirstGenerate = true;
                        TDebug.Log("Input First Generate Is true ... 1");
					}
				}
				else
				{
					TBattleParameter.s_IsFirstGenerate = true;
                    TDebug.Log("Input First Generate Is true ... 2");

					iAI.ChangeState(TBattle.BATTLE_STATE.GENERATE.ToString());
				}
			}
		}
		else
		{
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
			{
				if (!TGlobal.s_IsSnapshotSaved)
				{
					TBattleTimeMachine.Instance.CreateSnapShot();
					TGlobal.s_IsSnapshotSaved = true;
					TDebug.Log("snapshot saved");
				}
			}

			// If the board cannot move in the swiped direction, the state stays in INPUT and
			// checks again on the next frame.
			if (T2048.Instance.e_InputDir == T2048.INPUTDIR_TYPE.TOP)
			{
				if (T2048.Instance.IsCanMove(T2048.ORDER_TYPE.TOP))
				{
					T2048.Instance.SetOrderType(T2048.ORDER_TYPE.TOP);
					iAI.ChangeState(TBattle.BATTLE_STATE.SLIDER.ToString());
				}
			}
			else if (T2048.Instance.e_InputDir == T2048.INPUTDIR_TYPE.DOWN)
			{
				if (T2048.Instance.IsCanMove(T2048.ORDER_TYPE.BOTTOM))
				{
					T2048.Instance.SetOrderType(T2048.ORDER_TYPE.BOTTOM);
					iAI.ChangeState(TBattle.BATTLE_STATE.SLIDER.ToString());
				}
			}
			else if (T2048.Instance.e_InputDir == T2048.INPUTDIR_TYPE.LEFT)
			{
				if (T2048.Instance.IsCanMove(T2048.ORDER_TYPE.LEFT))
				{
					T2048.Instance.SetOrderType(T2048.ORDER_TYPE.LEFT);
					iAI.ChangeState(TBattle.BATTLE_STATE.SLIDER.ToString());
				}
			}
			else if (T2048.Instance.e_InputDir == T2048.INPUTDIR_TYPE.RIGHT)
			{
				if (T2048.Instance.IsCanMove(T2048.ORDER_TYPE.RIGHT))
				{
					T2048.Instance.SetOrderType(T2048.ORDER_TYPE.RIGHT);
					iAI.ChangeState(TBattle.BATTLE_STATE.SLIDER.ToString());
				}
			}
		}
	}
}
