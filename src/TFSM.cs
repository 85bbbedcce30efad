/*
 * Defines the states of a battle state machine run by TAI. In each state, FirstUpdate starts work
 * on shared singletons such as TBattle, TEnemyManager and T2048. Update then polls every frame
 * until that work reports done and calls iAI.ChangeState with a BATTLE_STATE name as a string. The
 * turn flow visible here runs from enemy generate to enemy pre skill, then to symbol generate and
 * input. Attack then leads to role passive or extra recover, and on to recover. Enemy attack leads
 * to game over or enemy recover, and enemy recover to pre round. States share data through static
 * TBattleParameter flags such as s_IsFirstGenerate and s_IsAttackGrayChange.
 */
using UnityEngine;
using System;


#region TState

/// <summary>
/// Declare battle attack state, take member attack
/// </summary>
public class TStateAttack : TState
{
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateAttack(string iID)
    {
        m_StateID = iID;
    }

    /// <summary>
    /// Clears the skill-attack flag and reloads the consultant's attacker and monster lists. It
    /// does this before Advice so the advice works on the current lists, and only then starts the
    /// attack.
    /// </summary>
    public override void FirstUpdate(TAI iAI)
    {
        TTacticsConsultant.Instance.IsSkillAttack = false;

        TBattle.Instance.RefreshAttackMemberListToConsultant();
        TEnemyManager.Instance.RefreshMonsterListToConsultant();

        TTacticsConsultant.Instance.Advice();

        TBattle.Instance.Attack();
    }

    public override void Update(TAI iAI)
    {
        // Stays in this state, frame after frame, until TBattle reports its attack finished and
        // TEnemyManager reports the enemy damage finished.
        if (TBattle.Instance.IsMonsterAttackFinish() &&
            TEnemyManager.Instance.IsEnemyDamageFinish())
        {
            // The combo effect is closed only when a combo was counted, so a count of zero shows
            // no combo ending.
            if (TBattleParameter.s_ComboCount > 0)
                TDigitComboEffect.Instance.ComboEnd();

            // A usable role passive skill takes priority; without one, the turn goes straight to
            // the extra recover state.
            if (TBattle.Instance.IsRolePassiveSkillAvailable())
                iAI.ChangeState(TBattle.BATTLE_STATE.ROLE_PASSIVE.ToString());
            else
                iAI.ChangeState(TBattle.BATTLE_STATE.EXTRA_RECORVER.ToString());

            // This flag stays true for the length of the blend below. ColorFinish clears it when
            // the blend completes, so the flag marks the window while the dark colour fades. These
            // lines run after ChangeState in the same call.
            TBattleParameter.s_IsAttackGrayChange = true;

            T2048.Instance.PrepareDarkList();

            // Tweens TBattle's DarkColor toward white over 0.5 with EaseOutSine, and passes a
            // callback that runs ColorFinish when the tween ends.
            TCoreTools.BlendingTo(TBattle.Instance, "DarkColor", Color.white, 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true,
                () =>
                { ColorFinish(); },
                null, false, false);
        }
    }

    public override void LastUpdate(TAI iAI)
    {
    }

    /// <summary>
    /// Ends the gray-change window opened in Update.
    /// </summary>
    protected void ColorFinish()
    {
        TBattleParameter.s_IsAttackGrayChange = false;
    }
}

/// <summary>
/// Declare battle cold down state, member prepare attack
/// </summary>
public class TStateCD : TState
{
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateCD(string iID)
    {
        m_StateID = iID;
    }

    /// <summary>
    /// Runs the team's cool-down and readies the 2048 board for attack, both once on entry.
    /// </summary>
    public override void FirstUpdate(TAI iAI)
    {
        TBattle.Instance.ColdDown();
        T2048.Instance.ReadyAttack();
    }

    /// <summary>
    /// Leaves on the first Update without waiting: it goes to SYMBOL_SUBLIMATE when TBattle reports
    /// a monster attack, and to ROLE_PASSIVE otherwise.
    /// </summary>
    public override void Update(TAI iAI)
    {
        if (TBattle.Instance.IsMonsterAttack())
            iAI.ChangeState(TBattle.BATTLE_STATE.SYMBOL_SUBLIMATE.ToString());
        else
            iAI.ChangeState(TBattle.BATTLE_STATE.ROLE_PASSIVE.ToString());
    }

    public override void LastUpdate(TAI iAI)
    {
    }
}

/// <summary>
/// Declare enemy attack state, take monster attack
/// </summary>
public class TStateEnemyAttack : TState
{
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateEnemyAttack(string iID)
    {
        m_StateID = iID;
    }

    public override void FirstUpdate(TAI iAI)
    {
        TEnemyManager.Instance.Attack();
    }

    public override void Update(TAI iAI)
    {
        // Waits both for the enemy attack to end and for any board shuffle to stop, so a shuffle
        // in progress holds the state even after the attack is done.
        if (TEnemyManager.Instance.IsAttackFinish() && !TBattleParameter.s_IsShuffleBoard)
        {
            TBattle.Instance.FadeOutDamageEffect();

            // Zero or negative team HP ends the battle. s_ContinueFromState is first set to
            // ENEMY_RECOVER, the state the else branch would have entered, and then the machine
            // goes to GAME_OVER.
            if (TBattle.Instance.CurrentHP <= 0)
            {
                TBattleParameter.s_ContinueFromState = TBattle.BATTLE_STATE.ENEMY_RECOVER.ToString();
                iAI.ChangeState(TBattle.BATTLE_STATE.GAME_OVER.ToString());
            }
            else
            { 
                TEnemyManager.Instance.RestoreEnemy();
                iAI.ChangeState(TBattle.BATTLE_STATE.ENEMY_RECOVER.ToString());
            }
        }
    }

    public override void LastUpdate(TAI iAI)
    {

    }
}

/// <summary>
/// Declare battle enemy generate state, wait enemy wave load finish and let enemy appear
/// </summary>
public class TStateEnemyGenerate : TState
{
    #region Enum (enum)
    /// <summary>
    /// Sub-phases of enemy generation that Update steps through. NONE is the value before the first
    /// entry, and FirstUpdate resets the phase to WAIT_LOADED.
    /// </summary>
    public enum GENERATE_TYPE
    {
        NONE = 0,
        WAIT_LOADED,
        ENEMY_FADEIN,
        FADEIN_FINISH,
    }

    #endregion

    /// <summary>
    /// Holds the Time.time value taken when the enemies began to appear. The fade-in wait is
    /// measured from it.
    /// </summary>
    protected float m_Timer = 0.0f;
    protected GENERATE_TYPE e_Type = GENERATE_TYPE.NONE;
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateEnemyGenerate(string iID)
    {
        m_StateID = iID;
    }

    public override void FirstUpdate(TAI iAI)
    {
        // Existing enemies are removed before the wave is built, so enemies from the last wave are
        // not kept.
        TEnemyManager.Instance.RemoveAll();
        TWaveManager.Instance.BuildEnemyOnline();
        
        m_Timer = 0.0f;
        e_Type = GENERATE_TYPE.WAIT_LOADED;
    }

    public override void Update(TAI iAI)
    {
        switch (e_Type)
        {
            case GENERATE_TYPE.WAIT_LOADED:
                // Polls the wave load every frame. EnemyAppear and the timestamp happen once, on
                // the first frame the load reports finished.
                if (TEnemyManager.Instance.IsLoadFinish())
                {
                    TEnemyManager.Instance.EnemyAppear();
                    e_Type = GENERATE_TYPE.ENEMY_FADEIN;
                    m_Timer = Time.time;
                }
                break;
            case GENERATE_TYPE.ENEMY_FADEIN:
                // Waits at least 1.0 second of game time after the appearance. For example, an
                // appearance at Time.time 12.3 leaves on the first frame at or after 13.3.
                if (Time.time - m_Timer >= 1.0f)
                {
					// On a boss wave the background music is switched just before the machine
					// moves on.
					if(TWaveManager.Instance.IsBossWave())
					{
						TAudioManager.Instance.PlayBGM(TGlobalEnum.BGM_TYPE.BGM02003.ToString ());
					}
                    iAI.ChangeState(TBattle.BATTLE_STATE.ENEMY_PRE_SKILL.ToString());
                }
                break;
            case GENERATE_TYPE.FADEIN_FINISH:
                break;
        }
    }

    public override void LastUpdate(TAI iAI)
    {
    }
}

/// <summary>
/// Declare enemy pre skill state, enemy take pre skill
/// </summary>
public class TStateEnemyPreSkill : TState
{
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateEnemyPreSkill(string iID)
    {
        m_StateID = iID;
    }

    public override void FirstUpdate(TAI iAI)
    {
        TEnemyManager.Instance.PreSkill();
    }

    public override void Update(TAI iAI)
    {
        // IsAttackFinish is also the completion check for the pre skill, and once it is true the
        // machine moves to symbol generation.
        if (TEnemyManager.Instance.IsAttackFinish())
            iAI.ChangeState(TBattle.BATTLE_STATE.GENERATE.ToString());
    }

    public override void LastUpdate(TAI iAI)
    {

    }
}

/// <summary>
/// Declare enemy recover state, enemy recover hp by skill or item
/// </summary>
public class TStateEnemyRecover : TState
{
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateEnemyRecover(string iID)
    {
        m_StateID = iID;
    }

    public override void FirstUpdate(TAI iAI)
    {
        TEnemyManager.Instance.Recover();
    }

    public override void Update(TAI iAI)
    {
        // Once recovery ends, the enemy is restored and the next state is set to PRE_ROUND. The
        // round bookkeeping then runs in the same call: the round-switch check, then round-mode
        // buffs and passives for the team, then the same for enemies, then the team buffs.
        if (TEnemyManager.Instance.IsRecoverFinish())
        {
            TEnemyManager.Instance.RestoreEnemy();
            iAI.ChangeState(TBattle.BATTLE_STATE.PRE_ROUND.ToString());
            TBattle.Instance.CheckRoundSwitch();
            TBattle.Instance.AllCheckBuff(TGlobalEnum.TIME_MODE.ROUND);
            TBattle.Instance.AllCheckPassive();
            TEnemyManager.Instance.AllCheckBuff(TGlobalEnum.TIME_MODE.ROUND);
            TEnemyManager.Instance.AllCheckPassive();
            TTeamBuffAgent.Instance.UpdateBuff();
        }
    }

    public override void LastUpdate(TAI iAI)
    {

    }
}

/// <summary>
/// Declare battle extra recover state, add health of team base on extra recover role
/// </summary>
public class TStateExtraRecorver : TState
{
    public TStateExtraRecorver(string iID)
    {
        m_StateID = iID;
    }

    public override void FirstUpdate(TAI iAI)
    {
        // Perform runs only when a role has an extra recovery. Update still waits on
        // s_IsRoleExtraRecoverPerformFinished, so without a performing role the move to RECOVER
        // depends on that flag already being true.
        if (TExtraRecoverBank.Instance.IsRoleExtraRecover())
            TExtraRecoverBank.Instance.Perform();
    }

    public override void Update(TAI iAI)
    {
        if (TBattleParameter.s_IsRoleExtraRecoverPerformFinished)
            iAI.ChangeState(TBattle.BATTLE_STATE.RECOVER.ToString());
    }

    public override void LastUpdate(TAI iAI)
    {
    }
}

/// <summary>
/// Declare game over state
/// </summary>
public class TStateGameOver : TState
{
    public TStateGameOver(string iID)
    {
        m_StateID = iID;
    }

    /// <summary>
    /// Marks the game over globally and takes a snapshot with the battle time machine. It then
    /// fades in the game-over effect, stops the music and plays the game-over sound. Update does
    /// nothing, so the machine stays here until something outside this class changes state.
    /// </summary>
    public override void FirstUpdate(TAI iAI)
    {
        TGlobal.s_IsGameOver = true;
		TBattleTimeMachine.Instance.CreateSnapShot();
        TBattle.Instance.GameOverEffectFadeIn();
        TAudioManager.Instance.StopBGM();
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02028.ToString(),1);
    }

    public override void Update(TAI iAI)
    { 
    }

    public override void LastUpdate(TAI iAI)
    {
    }
}

/// <summary>
/// Declare battle generate state, generate new symbol in 2048
/// </summary>
public class TStateGenerate : TState
{
    /// <summary>
    /// constructor need to input correct ID
    /// </summary>
    public TStateGenerate(string iID)
    {
        m_StateID = iID;
    }

    /// <summary>
    /// Rolls an integer from 1 to 100 (Random.Range excludes its int maximum). A roll up to
    /// iTwoProbability gives a 2, a roll up to the sum of both gives a 4, and anything higher gives
    /// an 8. With 45 and 30, rolls 1-45 give 2, 46-75 give 4 and 76-100 give 8. With (100, 0) the
    /// result is always a 2, and with (0, 100) always a 4.
    /// </summary>
    protected void GenerateSymbol(int iTwoProbability, int iFourProbability, TGlobalEnum.SYMBOL_CATEGORY iCategory)
    {
        int lRandom = UnityEngine.Random.Range(1, 101);
        if (lRandom <= iTwoProbability)
            T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_2, -1, iCategory);
        else if (lRandom > iTwoProbability && lRandom <= iTwoProbability + iFourProbability)
            T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, -1, iCategory);
        else
            T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, -1, iCategory);
    }

    /// <summary>
    /// Exactly one branch produces symbols, checked in this order: tutorial 1, tutorial 3, the
    /// battle's first generation, a pending direct number, then normal play. Whatever the branch,
    /// the board is readied and the passive-deployed flag is cleared.
    /// </summary>
    public override void FirstUpdate(TAI iAI)
    {
		if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1)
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
            // The first generation of a normal battle places one number and one heart, then clears
            // s_IsFirstGenerate so later turns skip this branch.
            GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
            GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.HEART);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
            TBattleParameter.s_IsFirstGenerate = false;
        }
        else if (T2048.Instance.e_DirectNumberType != TGlobalEnum.NUMBER_TYPE.MAX &&
                T2048.Instance.DirectNumberTimes > 0)
        {
            TDebug.Log("FirstUpdate ... Generate 2");
            T2048.Instance.GenerateElement(T2048.Instance.e_DirectNumberType, -1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);

            if (T2048.Instance.e_DirectNumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString(), 1);
            else
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);

            // Each turn with a direct number uses up one of its times. When DirectNumberTimes
            // reaches zero the type is reset to MAX, which ends the branch. With 2 times, the
            // first turn leaves 1 and keeps the type; the second turn leaves 0 and clears it.
            if (--T2048.Instance.DirectNumberTimes <= 0)
                T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
        }
        else
        {
			// Once the tutorial is finished, a heart is generated only when none exists on the
			// board; otherwise a number is generated. Tutorial states other than 1 and 3 always
			// get a number.
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            {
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
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
        }

        

        T2048.Instance.ReadyAttack();
        TBattle.Instance.IsPassiveSkillDeployed = false;
    }

    public override void Update(TAI iAI)
    {
        // Waits for the board to finish before moving to INPUT. During tutorial 3 at step
        // TUTORIAL_6, this also unlocks the tutorial and advances it one step.
        if (T2048.Instance.IsFinish)
        {
            iAI.ChangeState(TBattle.BATTLE_STATE.INPUT.ToString());
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3 && TTutorial3.Instance != null &&
                TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_6)
            {
                TTutorial3.Instance.m_IsLock = false;
                TTutorial3.Instance.Next();
            }
        }
    }

    public override void LastUpdate(TAI iAI)
    {
    }
	/// <summary>
	/// On the first generation, two 4s go to the fixed indexes 5 and 10, and any direct number is
	/// cleared. Later turns act on the current TTutorial1 step, which holds one value, so at most
	/// one branch runs. Step TUTORIAL_25 generates nothing; it only unlocks the tutorial and
	/// advances it with the first member's ActiveSkillReady value.
	/// </summary>
	protected void Tutorial_1()
	{
		if(TBattleParameter.s_IsFirstGenerate)
		{
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_1);
			// Other branches pass -1 as the second argument, whereas the tutorial places its
			// symbols at explicit indexes.
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 5, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 10, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
			T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
			TBattleParameter.s_IsFirstGenerate = false;
		}
		else
		{
			if(TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_7)
			{
				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
			}
			if(TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_13)
			{
				T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 2, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
			}
			else if(TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_24)
			{
				// At this step a direct number is used once and cleared at once, and
				// DirectNumberTimes is not consulted.
				if(T2048.Instance.e_DirectNumberType != TGlobalEnum.NUMBER_TYPE.MAX)
				{
					T2048.Instance.GenerateElement(T2048.Instance.e_DirectNumberType, -1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
					if(T2048.Instance.e_DirectNumberType ==  TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
						TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString(), 1);
					else
						TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
					T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
				}
                else
                {
                    GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
                    TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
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
    /// The first generation depends on the TTutorial3 step. At TUTORIAL_6 it enables input and
    /// places two 128s at indexes 1 and 2. At NONE it places a 4 at index 0 and an 8 at index 1. In
    /// any other case it makes one 2 and one 4 through fixed 100 percent odds. A direct number is
    /// used once and cleared, again without DirectNumberTimes. Step TUTORIAL_12 makes a 2 and a 4,
    /// and other steps use the normal odds.
    /// </summary>
    protected void Tutorial_3()
    {
        if (TBattleParameter.s_IsFirstGenerate)
        {
            if (TTutorial3.Instance != null &&
                TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_6)
            {
                TDebug.Log("TUTORIAL_3 ... FirstGenerate 1");
                TMaskUI.s_IsCanInput = true;
                T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_128, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
                T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_128, 2, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
            }
            else if (TTutorial3.Instance != null &&
                TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.NONE)
            {
                TDebug.Log("TUTORIAL_3 ... FirstGenerate 2");
                T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 0, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
                T2048.Instance.GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
            }
            else
            {
                TDebug.Log("TUTORIAL_3 ... FirstGenerate 3");
                GenerateSymbol(100, 0, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
                GenerateSymbol(0, 100, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
            }

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
            TBattleParameter.s_IsFirstGenerate = false;
        }
        else if (T2048.Instance.e_DirectNumberType != TGlobalEnum.NUMBER_TYPE.MAX)
        {
            TDebug.Log("TUTORIAL_3 ... Generate 4");
            T2048.Instance.GenerateElement(T2048.Instance.e_DirectNumberType, -1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);

            if (T2048.Instance.e_DirectNumberType ==  TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString(), 1);
            else
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);

            T2048.Instance.e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
        }
        else
        {
            if (TTutorial3.Instance != null &&
                TTutorial3.Instance.e_Step == TTutorial3.STEP_TYPE.TUTORIAL_12)
            {
                TDebug.Log("TUTORIAL_3 ... Generate 5");
                GenerateSymbol(100, 0, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
                GenerateSymbol(0, 100, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
            }
            else
            {
                TDebug.Log("TUTORIAL_3 ... Generate 6");
                GenerateSymbol(45, 30, TGlobalEnum.SYMBOL_CATEGORY.NUMBER);
            }

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02003.ToString(), 1);
        }
    }
}

#endregion
