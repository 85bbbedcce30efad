/*
 * Runs the generate phase of a battle: on entry it adds new tiles to the T2048 board, then waits
 * each frame until the board reports it is finished and switches to the INPUT state. Tile choice
 * is tested in a fixed order: tutorial stage first, then the static s_IsFirstGenerate flag, then a
 * queued direct number type with its remaining count, and finally weighted random tiles. Every
 * entry ends by calling ReadyAttack and clearing IsPassiveSkillDeployed.
 */
using UnityEngine;
using System;


public class TStateGenerateCompeteHold : TState
{
	public TStateGenerateCompeteHold(string iID)
	{
		m_StateID = iID;
	}

	/// <summary>
	/// Rolls 1 to 100, since the int Random.Range excludes its upper bound. The first
	/// iTwoProbability values give a 2, the next iFourProbability give a 4, and the rest give an 8.
	/// With 45 and 30, rolls 1-45 give 2, 46-75 give 4 and 76-100 give 8, a 45/30/25 split. If the
	/// two sum to 100 or more, an 8 never appears.
	/// </summary>
	protected void GenerateSymbol(int iTwoProbability, int iFourProbability, TGlobalEnum.SYMBOL_CATEGORY iCategory)
	{
		int nTempOne = UnityEngine.Random.Range(1, 101);
		if (nTempOne <= iTwoProbability) //2
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_2, -1, iCategory, false);
		//4
		else if (nTempOne > iTwoProbability && nTempOne <= iTwoProbability + iFourProbability) //4
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, -1, iCategory, false);
		//8
		else
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, -1, iCategory, false);
	}

	/// <summary>
	/// The branches are exclusive, so tutorial stages take priority over the first-generate flag,
	/// which takes priority over a queued direct number.
	/// </summary>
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

			// The opening generation of a board places two random hearts and then clears the flag;
			// InputProcess sets it again after a full-board clear.
			GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.HEART);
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

			// A queued type is consumed once per entry. With DirectNumberTimes at 2, it is
			// generated now and on the next entry. The counter then reaches 0 and the type resets
			// to MAX, which these checks treat as nothing queued.
			if (--T2048.Instance.DirectNumberTimes <= 0)
			{
				T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
			}
		}
		else
		{
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
			{
                TDebug.Log("FirstUpdate ... Generate 3");

				GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.HEART);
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
	/// The first entry enables the tutorial mask, places two 4s (passing 5 and 10 where random
	/// generation passes -1) and clears any queued direct number. Later entries add a fixed 4 at
	/// steps 7 and 13, and at step 24 use a queued direct number or else a random tile. At step 25
	/// no tile is added; the method unlocks the tutorial and advances it with the first battle
	/// member's ActiveSkillReady.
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
	/// TTutorial3 may be null, so each step check tests it first, and a null instance falls through
	/// to the random branches. At step 6 the first entry re-enables input and places two 128 tiles;
	/// at step NONE it places a 4 and an 8.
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

				// With (100, 0) the roll is always at most 100, so this gives a 2. With (0, 100)
				// the roll is always above 0 and at most 100, so this gives a 4.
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
