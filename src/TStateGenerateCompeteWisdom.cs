/*
 * Runs the generate phase for this battle mode: on entry it adds tiles to the T2048 board, then
 * waits for the board to finish and switches to the INPUT state. Its random tiles are drawn from
 * the number types that match the symbols of the active battle members, not from fixed odds. Tile
 * choice goes by tutorial stage, then the static first-generate flag, then a queued direct number.
 * Every entry ends with ReadyAttack and a reset of IsPassiveSkillDeployed. Outside the tutorials,
 * a heart is added only when the board holds none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


public class TStateGenerateCompeteWisdom : TState
{
	public TStateGenerateCompeteWisdom(string iID)
	{
		m_StateID = iID;
	}

	/// <summary>
	/// Builds a pool with one entry for each member whose type is not MAX, whose role data is
	/// present and whose symbol names a NUMBER_TYPE. It then generates one uniformly chosen entry
	/// in iCategory. Shared symbols weight the draw: if two members match one number type and a
	/// third matches another, the first type has a two-in-three chance.
	/// </summary>
	protected void GenerateSymbol(int iTwoProbability, int iFourProbability, TGlobalEnum.SYMBOL_CATEGORY iCategory)
	{
		List<TGlobalEnum.NUMBER_TYPE> aData = new List<TGlobalEnum.NUMBER_TYPE>();
		Array alNumberType = Enum.GetValues(typeof(TGlobalEnum.NUMBER_TYPE));
		foreach (TBattleMember aMember in TBattle.Instance.m_BattleMember)
		{
			if (aMember.e_Member != TGlobalEnum.MEMBER_TYPE.MAX && aMember.BattleRoleData != null)
			{
				foreach (TGlobalEnum.NUMBER_TYPE eNumberType in alNumberType)
				{
					// The match compares enum names as text, so a symbol counts only if its
					// ToString equals a NUMBER_TYPE name exactly; the break keeps each member to
					// one entry.
					if (eNumberType.ToString() == aMember.BattleRoleData.e_Symbol.ToString())
					{
						aData.Add(eNumberType);
						break;
					}
				}
			}
		}
		// At least one member must match. With an empty pool, Random.Range(0, 0) returns 0 and
		// aData[0] throws.
		int anRandom = UnityEngine.Random.Range(0, aData.Count);
		T2048.Instance.GenerateElement(aData[anRandom], -1, iCategory);

		alNumberType = null;
		aData.Clear();
		aData = null;
	}

	public override void FirstUpdate(TAI iAI)
	{
        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
		{
			Tutorial_1();
		}
		else if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3)
		{
            TDebug.Log("TUTORIAL_3");

			Tutorial_3();
		}
		else if (TBattleParameter.s_IsFirstGenerate)
		{
            TDebug.Log("FirstUpdate ... Generate 1");

			// The opening generation of a board adds one member-symbol tile as a number and one as
			// a heart, then clears the flag; InputProcess sets it again after a full-board clear.
			GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.HEART);

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
			TBattleParameter.s_IsFirstGenerate = false;
		}
		else if (T2048.Instance.e_DirectNumberType != TGlobalEnum.NUMBER_TYPE.MAX && T2048.Instance.DirectNumberTimes > 0)
		{
            TDebug.Log("FirstUpdate ... Generate 2");

			T2048.Instance.GenerateElement(T2048.Instance.e_DirectNumberType, -1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			if (T2048.Instance.e_DirectNumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString());
			}
			else
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
			}

			// Each entry uses one of DirectNumberTimes. For example, a count of 2 yields direct
			// tiles on two consecutive entries, after which the type resets to MAX, which these
			// checks treat as nothing queued.
			if (--T2048.Instance.DirectNumberTimes <= 0)
			{
				T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
			}
		}
		else
		{
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            {
				// A heart is generated only when IsHeartExist is false; otherwise the turn adds a
				// number tile.
				if (T2048.Instance.IsHeartExist())
				{
                    TDebug.Log("FirstUpdate ... Generate 3");

					GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				}
				else
				{
                    TDebug.Log("FirstUpdate ... Generate 4");

					GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.HEART);
				}
            }
			else
			{
                TDebug.Log("FirstUpdate ... Generate 5");

				GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			}
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
		}

		// These run after every branch, including tutorial steps that add no tile.
		T2048.Instance.ReadyAttack();

		TBattle.Instance.IsPassiveSkillDeployed = false;
	}

	public override void Update(TAI iAI)
	{
		// The state is left only once the board reports generation finished. In tutorial 3 at step
		// 6, the switch to input is followed by unlocking and advancing the tutorial.
		if (T2048.Instance.IsFinish)
		{
			iAI.ChangeState(TBattle.BATTLE_STATE.INPUT.ToString());

			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3)
			{
				if (TTutorial3.Instance != null && TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_6)
				{
					TTutorial3.Instance.m_IsLock = false;
					TTutorial3.Instance.Next();
				}
			}
		}
	}

	public override void LastUpdate(TAI iAI)
	{
	}

	/// <summary>
	/// The first entry enables the tutorial mask, places two fixed 4s and clears any queued direct
	/// number. Later entries add a fixed 4 at steps 7 and 13, and at step 24 use a queued direct
	/// number or else a member-symbol tile. Step 25 adds nothing; it unlocks the tutorial and
	/// advances it with the first battle member's ActiveSkillReady.
	/// </summary>
	protected void Tutorial_1()
	{
		if (TBattleParameter.s_IsFirstGenerate)
		{
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_1);
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 5, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false);
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 10, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false);

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());

			T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
			TBattleParameter.s_IsFirstGenerate = false;
		}
		else
		{
			if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_7)
			{
				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false);
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
			}
			if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_13)
			{
				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 2, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false);
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
			}
			else if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_24)
			{
				if (T2048.Instance.e_DirectNumberType != TGlobalEnum.NUMBER_TYPE.MAX)
				{
					T2048.Instance.GenerateElement(T2048.Instance.e_DirectNumberType, -1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
					if (T2048.Instance.e_DirectNumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
					{
						TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString());
					}
					else
					{
						TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
					}

					// Cleared after a single use, without reading DirectNumberTimes.
					T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
				}
				else
				{
					GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
					TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
				}
			}
			else if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_25)
			{
				TTutorial1.Instance.m_IsLock = false;
				TTutorial1.Instance.Next(TBattle.Instance.m_BattleMember[0].ActiveSkillReady);
			}
		}
	}

	/// <summary>
	/// Each check tests TTutorial3 for null first, so a null instance falls through to the
	/// member-symbol branches. Step 6 re-enables input and places two 128 tiles, and step NONE
	/// places a 4 and an 8.
	/// </summary>
	protected void Tutorial_3()
	{
		if (TBattleParameter.s_IsFirstGenerate)
		{
			if (TTutorial3.Instance != null && TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_6)
			{
                TDebug.Log("TUTORIAL_3 ... FirstGenerate 1");

				TMaskUI.s_IsCanInput = true;

				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_128, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_128, 2, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			}
			else if (TTutorial3.Instance != null && TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.NONE)
			{
                TDebug.Log("TUTORIAL_3 ... FirstGenerate 2");

				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 0, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			}
			else
			{
                TDebug.Log("TUTORIAL_3 ... FirstGenerate 3");

				// Each call adds one number tile drawn from the member symbol pool.
				GenerateSymbol(100, 0, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				GenerateSymbol(0, 100, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			}

			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
			TBattleParameter.s_IsFirstGenerate = false;
		}
		else if (T2048.Instance.e_DirectNumberType != TGlobalEnum.NUMBER_TYPE.MAX)
		{
            TDebug.Log("TUTORIAL_3 ... Generate 4");

			T2048.Instance.GenerateElement(T2048.Instance.e_DirectNumberType, -1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			if (T2048.Instance.e_DirectNumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString());
			}
			else
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
			}

			T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
		}
		else
		{
			// Step 12 adds two pool tiles; any other step adds one.
			if (TTutorial3.Instance != null && TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_12)
			{
                TDebug.Log("TUTORIAL_3 ... Generate 5");

				GenerateSymbol(100, 0, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				GenerateSymbol(0, 100, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			}
			else {
                TDebug.Log("TUTORIAL_3 ... Generate 6");

				GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			}
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString());
		}
	}
}
