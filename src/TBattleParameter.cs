/*
 * Holds battle-wide tallies and flags as static fields, so every script reads and writes the same
 * values without needing a scene instance. SupremeSymbolPlus wraps one multiplier and raises
 * s_OnAttackPlus only when the new value differs from the stored one. StartEffect and EffectFinish
 * flip a flag that other code polls through IsEffectFinished. Initial puts the per-battle counters
 * back to their starting values.
 */
using UnityEngine;

public class TBattleParameter : MonoBehaviour
{
	public static int s_GetCoins;
	public static int s_GetEggCount;
	public static int s_GetGoldEggCount;
	public static int s_RoundCount;
	public static int s_ComboCount;
	public static bool s_IsFirstGenerate = true;
	public static bool s_IsFullClear;
	public static bool s_IsSortBoard;
	public static bool s_IsShuffleBoard;
	public static bool s_IsSupremeSymbolClear;		//消主屬性露露亞的急中生智
	public static bool s_IsSymbolStatusUseFinish;	//情報信息的限制結束旗幟
	public static int s_RoleAttackCount;			//消一塊位移多次	
	public static int s_GetCoinMultiply;
	public static int s_GetExpMultiply;
	public static int s_SupremeLevel = 1;
	public static int s_ContinueCount;

	public static int s_SliderRound = 1;

	public static bool s_IsAttackGrayChange;		//消裝備劍
	public static string s_ContinueFromState;			//關卡延長到選單
	public static int s_SupremePointCount;			//這回合消幾個技能點

	public static bool s_IsRolePassivePerformFinished = true;
	public static bool s_IsRoleExtraRecoverPerformFinished = true;

	public static bool s_IsPerformanceRequired;		//露露亞攻擊暴擊需求不同演出

	public static int s_AttackDrain;				//邦爆獸群&海角末樂園完遊戲用

	public static event System.Action s_OnAttackPlus;		//露露亞技能暴擊率條有變弱時

	protected static float s_SupremeSymbolPlus = 1;
	protected static bool s_IsEffectFinished = true;
	public static float SupremeSymbolPlus
	{
		get { return s_SupremeSymbolPlus; }
		set
		{
			// This is an exact float comparison: storing 1.25 over 1.5 fires the event once, while
			// storing 1.5 over 1.5 fires nothing.
			if (value != s_SupremeSymbolPlus)
			{
				s_SupremeSymbolPlus = value;

				// 若暴擊力變化, 就發送通知
				if (null != s_OnAttackPlus)
				{
					s_OnAttackPlus();
				}
			}
			else
			{
				s_SupremeSymbolPlus = value;
			}
		}
	}
	
	public static bool IsEffectFinished
	{
		get { return s_IsEffectFinished; }
	}
	
	public static void StartEffect()
	{
		s_IsEffectFinished = false;
	}
	
	public static void EffectFinish()
	{
		s_IsEffectFinished = true;
	}
	
	/// <summary>
	/// Fields it does not touch keep their values from the previous battle, such as s_IsSortBoard,
	/// s_IsShuffleBoard, s_RoleAttackCount and the effect flag.
	/// </summary>
	public static void Initial()
	{
		s_GetCoins = 0;
		s_GetEggCount = 0;
		s_GetGoldEggCount = 0;
		s_RoundCount = 0;
		s_ComboCount = 0;
		// This writes the field directly rather than going through the property, so resetting from
		// 2 back to 1 raises no s_OnAttackPlus.
		s_SupremeSymbolPlus = 1;
		s_IsFullClear = true;
		s_IsSupremeSymbolClear = false;
		s_IsSymbolStatusUseFinish = false;
		s_GetCoinMultiply = TGlobal.s_ThousandBase;
		s_GetExpMultiply = TGlobal.s_ThousandBase;

		s_ContinueCount = 0;
		s_SupremeLevel = 1;
		s_SliderRound = 1;
	}
}
