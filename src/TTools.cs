/*
 * Static helpers for the game UI and game rules. They map attribute, race, reward and
 * role-position codes to sprite names or labels, and compare evolution conditions and attribute
 * matchups. They build temporary members and look up upgrade data. They also compute times from a
 * clock shifted by TSystem.s_TimeZoneSpan, and lay out icon positions. Most mappings return
 * String.Empty or null for an unknown or null input instead of throwing.
 */
using UnityEngine;
using System;
using static TGlobalEnum;

using MiniJSON;


public class TTools  {
	#region 宣告 時間
	public static TimeSpan s_24Hour = new TimeSpan(24, 0, 0);//24小時的時間差
	public static TimeSpan s_1Hour = new TimeSpan(1, 0, 0);	
	/// <summary>
	/// Both getters return shared static TimeSpan instances that any caller could reassign.
	/// </summary>
	public static TimeSpan Get24Hour() 
	{ return s_24Hour; }
	public static TimeSpan Get1Hour() 
	{ return s_1Hour; }

	#endregion
	#region 數字處理
	/// <summary>
	/// Casts the number to SYMBOL_TYPE, parses that enum name as a NUMBER_TYPE, and uses the result
	/// as an index into s_SymbolArray, so the two enums must share member names.
	/// </summary>
	public static string NumberToSymbolBoard(int iNumber) {
		SYMBOL_TYPE SymbolType = (SYMBOL_TYPE)iNumber;
		NUMBER_TYPE eNumberType = TCoreTools.StringToEnum<NUMBER_TYPE>(SymbolType.ToString());
		return TGlobal.s_SymbolArray[(int)eNumberType];
	}

	/// <summary>
	/// Same conversion as NumberToSymbolBoard, but it indexes the attack symbol array instead.
	/// </summary>
	public static string NumberToSymbol(int iNumber) {
		SYMBOL_TYPE SymbolType = (SYMBOL_TYPE)iNumber;
		NUMBER_TYPE eNumberType = TCoreTools.StringToEnum<NUMBER_TYPE>(SymbolType.ToString());
		return TGlobal.s_AtkSymbolArray[(int)eNumberType];
	}

	/// <summary>
	/// Returns String.Empty for any value outside the five attributes; the same holds for the four
	/// mappings that follow.
	/// </summary>
	public static string AttributeToFrameSpriteName(int iAttribute) {//Role_Head, Role_Card
		if (iAttribute == (int)ATTRIBUTE_TYPE.FIRE)  {
			return "Common_RoleHeadFrame_Fire";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WOOD) {
			return "Common_RoleHeadFrame_Wood";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WATER) {
			return "Common_RoleHeadFrame_Water";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.LIGHT) {
			return "Common_RoleHeadFrame_Light";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.DARK) {
			return "Common_RoleHeadFrame_Dark";
		}
		
		return String.Empty;
	} 
	
	public static string AttributeToFrameSpriteNameLarge(int iAttribute) {
		if (iAttribute == (int)ATTRIBUTE_TYPE.FIRE)  {
			return "Common_RoleHeadFrameLarge_Fire";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WOOD) {
			return "Common_RoleHeadFrameLarge_Wood";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WATER) {
			return "Common_RoleHeadFrameLarge_Water";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.LIGHT) {
			return "Common_RoleHeadFrameLarge_Light";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.DARK) {
			return "Common_RoleHeadFrameLarge_Dark";
		}
		
		return String.Empty;
	} 

	/// <summary>
	/// Returns exactly the same names as AttributeToFrameSpriteNameLarge.
	/// </summary>
	public static string AttributeToCardReviweSpriteName(int iAttribute) {
		if (iAttribute == (int)ATTRIBUTE_TYPE.FIRE)  {
			return "Common_RoleHeadFrameLarge_Fire";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WOOD) {
			return "Common_RoleHeadFrameLarge_Wood";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WATER) {
			return "Common_RoleHeadFrameLarge_Water";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.LIGHT) {
			return "Common_RoleHeadFrameLarge_Light";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.DARK) {
			return "Common_RoleHeadFrameLarge_Dark";
		}
		
		return String.Empty;
	} 
	public static string AttributeToSpriteName(int iAttribute) {
		if (iAttribute == (int)ATTRIBUTE_TYPE.FIRE) {
			return "RoleInfo_Fire";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WATER) {
			return "RoleInfo_Water";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WOOD) {
			return "RoleInfo_Wood";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.LIGHT) {
			return "RoleInfo_Light";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.DARK) {
			return "RoleInfo_Dark";
		}
		return String.Empty;
	}
	
	public static string AttributeToSymbolFrameSpriteName(int iAttribute) {//BOARD
		if (iAttribute == (int)ATTRIBUTE_TYPE.FIRE) {
			return "SymbolFrame_Fire";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WATER) {
			return "SymbolFrame_Water";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.WOOD) {
			return "SymbolFrame_Wood";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.LIGHT) {
			return "SymbolFrame_Light";
		}
		else if (iAttribute == (int)ATTRIBUTE_TYPE.DARK) {
			return "SymbolFrame_Dark";
		}

		return String.Empty;
	} 

	//----- 進化條件比較
	public static bool CompareFunction(COMPARE_TYPE iType, int iRoleValue, int iConditionValue) {
		// NONE ignores the condition value and passes whenever the role value is at least 1; a
		// type not listed falls through and returns false.
		switch (iType) {
		case COMPARE_TYPE.NONE:
			if (iRoleValue >= 1)
				return true;
			break;
		case COMPARE_TYPE.BIG_EQUAL:
			if (iRoleValue >= iConditionValue)
				return true;
			break;
		case COMPARE_TYPE.EQUAL:
			if (iRoleValue == iConditionValue)
				return true;
			break;
		case COMPARE_TYPE.SMALL_EQUAL:
			if (iRoleValue <= iConditionValue)
				return true;
			break;
		}
		return false;
	}

	//----- 怪物狀態 (隊長 ，在隊內)
	public static string GetMemberStatus(TPlayerData.STATUS_TYPE iStatus) {
		// LEADER is tested first, so a status that matches both LEADER and USED yields "LEADER".
		if (TCoreTools.Has( iStatus , TPlayerData.STATUS_TYPE.LEADER)) {
			return "LEADER";
		}
		else if (TCoreTools.Has( iStatus , TPlayerData.STATUS_TYPE.USED)) {
			return "FIGHT";
		}
		return String.Empty;
	}

	/// <summary>
	/// 檢查屬性的相剋關係
	/// </summary>
	public static TGlobalEnum.ATTRIBUTE_RELATION CheckAttributeRelation(TGlobalEnum.ATTRIBUTE_TYPE iAttacker, TGlobalEnum.ATTRIBUTE_TYPE iDamager) {
		// Fire, wood and water form a cycle (fire beats wood, wood beats water, water beats fire),
		// and light and dark each beat the other. The reverse of the cycle gives POWER_DOWN; the
		// same attribute, or any other pair, gives NONE. Light and dark never give POWER_DOWN.
		TGlobalEnum.ATTRIBUTE_RELATION eRelation = TGlobalEnum.ATTRIBUTE_RELATION.NONE;
		if ((iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.FIRE && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WOOD) ||
			(iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.WOOD && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WATER) ||
			(iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.WATER && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.FIRE) ||
			(iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.DARK) ||
			(iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.DARK && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)) {
			return TGlobalEnum.ATTRIBUTE_RELATION.POWER_UP;
		}
		else if ((iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.FIRE && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WATER) ||
			(iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.WOOD && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.FIRE) ||
			(iAttacker == TGlobalEnum.ATTRIBUTE_TYPE.WATER && iDamager == TGlobalEnum.ATTRIBUTE_TYPE.WOOD)) {
			return TGlobalEnum.ATTRIBUTE_RELATION.POWER_DOWN;
		}
		return eRelation;
	}
	
	#endregion
	#region 技能
	public static string GetSkillName(TGlobalEnum.SKILL_TYPE iType, string iID) {
		// Active skills use the "SKILLNAME_" key prefix, while leader, friend and passive skills
		// use "STATENAME_"; any other type returns an empty string.
		if (iType == TGlobalEnum.SKILL_TYPE.ACTIVE) {
			return TLocalizationSystem.Instance.GetText("SKILLNAME_" + iID); 
		}
		else if (iType == TGlobalEnum.SKILL_TYPE.LEADER || iType == TGlobalEnum.SKILL_TYPE.FRIEND
			|| iType == TGlobalEnum.SKILL_TYPE.PASSIVE_1 || iType == TGlobalEnum.SKILL_TYPE.PASSIVE_2) {
			return TLocalizationSystem.Instance.GetText("STATENAME_" + iID);
		}
		return string.Empty;
	}

	/// <summary>
	/// Uses the same split by skill type as GetSkillName, with the "SKILLDESC_" and "STATEDESC_"
	/// prefixes.
	/// </summary>
	public static string GetSkillDesc(TGlobalEnum.SKILL_TYPE iType, string iID) {
		if (iType == TGlobalEnum.SKILL_TYPE.ACTIVE) {
			return TLocalizationSystem.Instance.GetText("SKILLDESC_" + iID);
		}
		else if (iType == TGlobalEnum.SKILL_TYPE.LEADER || iType == TGlobalEnum.SKILL_TYPE.FRIEND
			|| iType == TGlobalEnum.SKILL_TYPE.PASSIVE_1 || iType == TGlobalEnum.SKILL_TYPE.PASSIVE_2) {
			return TLocalizationSystem.Instance.GetText("STATEDESC_" + iID);
		}
		return string.Empty;
	}

	#endregion
	#region 建立 怪物資料( typeof TDictionary<SKILL_TYPE, TSkillBase> )



	/// <summary>
	/// Builds a standalone member from role data and an experience total; it returns null when the
	/// role data is null.
	/// </summary>
	public static TPlayerData.TMember CreateMemberForTemp(TRoleDataCenter.TRoleData iData, Int32 iExp) {
		if (iData == null) {
			return null;
		}
		
		TPlayerData.TMember Monster = new TPlayerData.TMember();
		if (Monster == null) {
			TDebug.Error("無法建立怪物物件");
			return	null;
		}
		
		
		Monster.SetID(iData.DataID);
		
		
		Monster.ResetByExp(iExp);//怪物ID，經驗值

		return Monster;
	}
	#endregion
	
	#region 進化資料查詢

	/// <summary>
	/// All three overloads find the role, then query upgrade data by the role's UpgradeID, the
	/// given type and its Rare; a missing role gives null.
	/// </summary>
	public static TUpgradeDataCenter.TUpgradeData2 GetUpgradeData(string iRoleID, TGlobalEnum.UPGRADE_TYPE iType) {
		TRoleDataCenter.TRoleData c = TRoleDataCenter.Instance.GetData(iRoleID);
		if (c == null) {
			return null;			
		}

		return TUpgradeDataCenter.Instance.GetData(c.UpgradeID, iType, c.Rare);
	}
	
	public static TUpgradeDataCenter.TUpgradeData2 GetUpgradeData(int iRoleDataIndex, TGlobalEnum.UPGRADE_TYPE iType) {
		TRoleDataCenter.TRoleData c = TRoleDataCenter.Instance.GetData(iRoleDataIndex);
		if (c == null) {
			return null;			
		}

		return TUpgradeDataCenter.Instance.GetData(c.UpgradeID, iType, c.Rare);
	}
	
	public static TUpgradeDataCenter.TUpgradeData2 GetUpgradeData(TRoleDataCenter.TRoleData iRoleData, TGlobalEnum.UPGRADE_TYPE iType) {
		if (iRoleData == null) {
			return null;
		}
		return TUpgradeDataCenter.Instance.GetData(iRoleData.UpgradeID, iType, iRoleData.Rare);
	}

	public static string LevelLabel(int iLevel, TRoleDataCenter.TRoleData iRoleData, TPlayerData.TMember iMember = null) {
		if (iRoleData == null) {
			return String.Empty;
		}

		// When a member is given and the sort mode is LIFE or POWER, the label shows HP or base
		// attack instead of the level.
		if (iMember != null) {
			if (TSequenceAndFilter.se_SequenceType == TGlobalEnum.SEQUENCE_TYPE.LIFE) {
				return iMember.m_HP.ToString();
			}
			else if (TSequenceAndFilter.se_SequenceType == TGlobalEnum.SEQUENCE_TYPE.POWER) {
				return iMember.m_BaseAtk.ToString();
			}
		}

		// For example, with MaxLV 50, level 50 or higher gives "Lv. MAX" and level 12 gives "Lv.
		// 12".
		if (iLevel >= iRoleData.MaxLV) {
			return "Lv. MAX"; 
		}
		return "Lv. " + iLevel.ToString();
	}
	public static string RoleNumber(TRoleDataCenter.TRoleData iRoleData, int iCount) 
	{
			if (iRoleData == null) {
				return String.Empty;
			}

			string strNumber = iRoleData.Number.ToString();
			string strMonsterNumber = "No.";
			// Left-pads with zeros up to iCount digits, so Number 7 with iCount 3 gives "No.007";
			// numbers longer than iCount are not padded or cut.
			for (int i = 0; i < iCount - strNumber.Length; ++i) {
				strMonsterNumber = strMonsterNumber + "0";
			}
			strMonsterNumber = strMonsterNumber + strNumber;

			return strMonsterNumber;
	}
	#endregion
	public static string RaceToSpriteName(int iRace) {
		if (iRace == (int)RACE_TYPE.HUMAN)
			return "Icon_King";
		else if (iRace == (int)RACE_TYPE.ELF)
			return "Icon_Goblin";
		else if (iRace == (int)RACE_TYPE.BEAST)
			return "Icon_Beast";
		else if (iRace == (int)RACE_TYPE.GOD)
			return "Icon_Angel";
		else if (iRace == (int)RACE_TYPE.DEVIL)
			return "Icon_Evil";
		else if (iRace == (int)RACE_TYPE.DRAGON)
			return "Icon_Dragon";   
		else if (iRace == (int)RACE_TYPE.EXP)
			return "Icon_Strengthen";   
		else if (iRace == (int)RACE_TYPE.MOMEY)
			return "Icon_Sell";   
		else if (iRace == (int)RACE_TYPE.SKILLUP)
			return "Icon_Skill";   
		else if (iRace == (int)RACE_TYPE.EVOLUTION)
			return "Icon_Evolution";   
		return String.Empty;
	}

	/// <summary>
	/// Positions 1 to 13 map to fixed labels, and every other value returns an empty string.
	/// </summary>
	public static string RolePositionDesc(int iPosition) {
		if (iPosition == 1) {
			return "平均型"; //普遍型   
		}
		else if (iPosition == 2) {
			return "生命型"; //生命型 
		}
		else if (iPosition == 3) {
			return "力量型"; //力量型 
		}
		else if (iPosition == 4) {
			return "技能控場型"; //控場型   
		}
		else if (iPosition == 5) {
			return "技能恢復型"; //恢復型   
		}
		else if (iPosition == 6) {
			return "技能神威型"; //神威型   
		}
		else if (iPosition == 7) {
			return "經驗強化型";
		}
		else if (iPosition == 8) {
			return "金錢販售型";
		}
		else if (iPosition == 9) {
			return "技能升級型";
		}
		else if (iPosition == 10) {
			return "進化礦物型";
		}	
		else if (iPosition == 11) {
			return "進化神影型";
		}	
		else if (iPosition == 12) {
			return "進化軟膠型";
		}	
		else if (iPosition == 13) {
			return "進化蛋白型";
		}	
		return String.Empty;
	}
	
	
	/// <summary>
	/// The same race codes as RaceToSpriteName, mapped to filter-button sprite names instead.
	/// </summary>
	public static string RaceToSpriteName2(int iRace) {
		if (iRace == (int)RACE_TYPE.HUMAN)
			return "btn_filter_human";
		else if (iRace == (int)RACE_TYPE.ELF)
			return "btn_filter_faerie";
		else if (iRace == (int)RACE_TYPE.BEAST)
			return "btn_filter_beast";
		else if (iRace == (int)RACE_TYPE.GOD)
			return "btn_filter_angel";
		else if (iRace == (int)RACE_TYPE.DEVIL)
			return "btn_filter_demon";
		else if (iRace == (int)RACE_TYPE.DRAGON)
			return "btn_filter_dragon";
		else if (iRace == (int)RACE_TYPE.EXP)
			return "btn_filter_evolution";
		else if (iRace == (int)RACE_TYPE.MOMEY)
			return "btn_filter_sell";
		else if (iRace == (int)RACE_TYPE.SKILLUP)
			return "btn_filter_material";
		else if (iRace == (int)RACE_TYPE.EVOLUTION)
			return "btn_filter_strengthen";


		return String.Empty;
	}
	

	#region 時間轉換

	#region 計算購買點卡平台
	/// <summary>
	/// 是否為支援點卡平台
	/// APP 改成 ANDROID + IOS 
	/// platform  0未知,1其他,2安卓,3IOS
	/// </summary>
	public static bool BOPlatformCheck(int iPlatform) {
		// True only for the ANDROID and IOS platform codes.
		if (
		(iPlatform == (int)SYSTEM_PLATFORM_TYPE.ANDROID) ||
		(iPlatform == (int)SYSTEM_PLATFORM_TYPE.IOS)
		) {
			return true;
		} else {
			return false;

		}

	}
	#endregion

	public static long GetNowTimeTick() {
		long lNowTimeTick = 0;
		// Current UTC ticks shifted by the game's time-zone span; the DateTime values built from
		// it here have an unspecified kind.
		lNowTimeTick = DateTime.UtcNow.Ticks + TSystem.s_TimeZoneSpan.Ticks;
		return lNowTimeTick;
	}

	/// <summary>
	/// 指定活動是否在期間內
	/// </summary>
	/// <returns></returns>
	public static bool IsTimeOK(long iFrom, long iTo, int iTimeZone) {
		// Both bounds are inclusive, so a window whose start is after its end is never open.
		DateTime dtFrom = TCoreTools.PHPTimeToCSharpTime(iFrom, iTimeZone);
		DateTime dtTo = TCoreTools.PHPTimeToCSharpTime(iTo , iTimeZone);

		long lTimeTick = TTools.GetNowTimeTick();
		if (lTimeTick >= dtFrom.Ticks && lTimeTick <= dtTo.Ticks) {
			return true;
		}
		return false;
	}

	public static long ActiveNextCheckTime() {
		// Adds 30 minutes and drops the seconds: a shifted time of 10:15:40 gives 10:45:00.
		long lTime = GetNowTimeTick();
		TimeSpan ts = new TimeSpan(0, 30, 0);
		DateTime dt = new DateTime(lTime + ts.Ticks);
		dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
		return dt.Ticks;
	}

	/// <summary>
	/// Same as ActiveNextCheckTime with any offset: at 10:15:40, an offset of (1, 0, 30) gives
	/// 11:16:10, which becomes 11:16:00.
	/// </summary>
	public static long NextCheckTime(int iH, int iM, int iS) {
		long lTime = GetNowTimeTick();
		TimeSpan ts = new TimeSpan(iH, iM, iS);
		DateTime dt = new DateTime(lTime + ts.Ticks);
		dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
		return dt.Ticks;
	}

	/// <summary>
	/// Adds 24 hours to the shifted time and truncates to midnight, so any time of day gives the
	/// start of the following day, tagged as UTC kind.
	/// </summary>
	public static long GetNextDay() {
		TimeSpan ts = TTools.Get24Hour();
		DateTime dt = new DateTime(ts.Ticks + TTools.GetNowTimeTick());
		dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0 , DateTimeKind.Utc);
		return dt.Ticks;
	}

	/// <summary>
	/// Unlike the other helpers, this starts from raw UTC, truncates to the next whole hour, and
	/// only then adds the zone span. A span such as 5h30m therefore lands on the half hour.
	/// </summary>
	public static long GetNextHour() {
		TimeSpan ts = TTools.Get1Hour();
		DateTime dt = new DateTime(ts.Ticks + DateTime.UtcNow.Ticks);
		dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0 , DateTimeKind.Utc);
		return dt.Ticks + TSystem.s_TimeZoneSpan.Ticks;
	}


	#endregion

	/// <summary>
	/// The round trip through NUMBER_TYPE leaves the index equal to iNumber.
	/// </summary>
	public static string NumberToSymbolName(int iNumber) {
		NUMBER_TYPE SymbolType = (NUMBER_TYPE)iNumber;
		return TGlobal.s_SymbolArray[(int)SymbolType];
	}

	/// <summary>
	/// Splits a value into tens and units sprite names: 7 gives fontC_0 and fontC_7, 42 gives
	/// fontC_4 and fontC_2, and 123 gives fontC_12 and fontC_3.
	/// </summary>
	public static void ValueToStorePlusValue(int iValue, ref string oTenValue, ref string oSingleValue) {
		if (iValue < 10) {
			oTenValue = "fontC_0";
			oSingleValue = "fontC_" + iValue.ToString();
		}
		else {
			int iTen = iValue / 10;
			int iSingle = iValue % 10;
			oTenValue = "fontC_" + iTen.ToString();
			oSingleValue = "fontC_" + iSingle.ToString();
		}
	}

	public static string RewardIconSpriteName(int iRewardType) {
		if (iRewardType == (int)EVENTREWARD_TYPE.Diamond) {
			return "Common_Diamand";
		}
		else if (iRewardType == (int)EVENTREWARD_TYPE.Coin) {
			return "Common_Coin";
		}
		else if (iRewardType == (int)EVENTREWARD_TYPE.COMPANION) {
			return "Common_PartnerCoin";
		}
        else if (iRewardType == (int)EVENTREWARD_TYPE.MONSTER) {
			return "Icon_Compansion";
		}
        else if (iRewardType == (int)EVENTREWARD_TYPE.FRIEND) {
			return "Icon_AddFriends";
		}
        else if (iRewardType == (int)EVENTREWARD_TYPE.POWER) {
			return "Icon_StaminaRecover";
		}

		return String.Empty;
		
	}


	/// <summary>
	/// Returns x offsets that alternate positive and negative, starting from the centre.
	/// </summary>
	public static float[] SortIconPos(int iWedth , int iCount , float iInterval) {
		
		// An even count uses half the width plus the interval as its step, so with width 100,
		// interval 10 and count 4 the step is 60 and the result is [60, -60, 180, -180].
		int iRemainder = iCount % 2;
		float[] fPosArray = new float[iCount];

		if (iRemainder == 0) {
			//當數量等於偶數
			float fRealWedth = (iWedth / 2.0f) + iInterval;
			int iBigIndex = 1;
			
			for (int i = 0; i < fPosArray.Length; i++) {
				int iPosIndex = i % 2;
				if (iPosIndex == 0) {  //等於0代表為正 
					float fPos = 0;
					if (i == 0){
						fPos = fRealWedth;
					}
					else {
						 fPos = (i +1)* fRealWedth;
					}
					
					fPosArray[i] = fPos;
				}
				else {  // 為負
					float fPos = 0 ;
					if (iBigIndex == 1) {
						fPos = iBigIndex * -fRealWedth;
					}
					else {
						fPos = (iBigIndex * 2 - 1) * -fRealWedth;
					}
					
					iBigIndex++;
					fPosArray[i] = fPos;
				}
			}
			
			
		}
		else {//為奇數
			
			// An odd count puts the first icon at 0 and steps by the full width plus the interval:
			// width 100, interval 10 and count 3 give [0, -110, 110].
			float fRealWedth = (iWedth) + iInterval;
			int iBigIndex = 1;
			int iBigIndex_P = 0;
			for (int i = 0; i < fPosArray.Length; i++) {
				int iPosIndex = i % 2;
				if (iPosIndex == 0) {  //等於0代表為正 
					
					float fPos = (iBigIndex_P) * fRealWedth;
					iBigIndex_P++;
					fPosArray[i] = fPos;
				}
				else {  // 為負
					
					float fPos = (iBigIndex) * -fRealWedth;
					
					iBigIndex++;
					fPosArray[i] = fPos;
				}
			}
			
			
		}

		return fPosArray;

	}


	public static string CountDown(DateTime iLastTime) {
		string strTime = string.Empty;
		// Remaining time until iLastTime, measured on the shifted clock used by GetNowTimeTick.
		TimeSpan Diff = new TimeSpan(iLastTime.Ticks - TTools.GetNowTimeTick());
		// Days, hours and minutes are not zero-padded unless they are zero; only the seconds are
		// padded to two digits. So 1 day 5 h 3 min 7 s gives "1D:5H:3M:07S".
		if (Diff.Days > 0) {
			strTime = Diff.Days.ToString() + "D:";
		}
		else {
			strTime = "00D:";
		}
		
		
		if (Diff.Hours > 0) {
			strTime = strTime + Diff.Hours.ToString() + "H:";
		}
		else {
			strTime += "00H:";
		}
		
		
		if (Diff.Minutes > 0) {
			strTime = strTime + Diff.Minutes.ToString() + "M:";
		}
		else {
			strTime += "00M:";
		}
		
		if (Diff.Seconds > 9) {
			strTime = strTime + Diff.Seconds.ToString() + "S";
		}
		else {
			strTime = strTime + "0" + Diff.Seconds.ToString() + "S";
		}
		
		return strTime;
	}

	
}
