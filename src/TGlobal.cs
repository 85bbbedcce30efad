/*
 * Holds shared game settings and cross-scene state as public static members with no methods: fixed
 * tuning numbers as constants, name tables as arrays, and mutable fields for the current
 * selection, battle mode, snapshot flags and compete counters. Any code may read or overwrite the
 * static fields, and nothing here resets them, so each value lasts until some caller writes
 * another.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TGlobal 
{
	/// <summary>
	/// Members marked const are fixed at compile time and cannot be assigned, while the static
	/// fields lower down can be changed while the game runs.
	/// </summary>
	public const string		FALE_ID							= "M01030001";
	public const string		JIL_ID							= "M02030004";
	public const string		NEO_ID							= "M03030007";

	/// <summary>
	/// The suffix encodes the value with a decimal point after its first digit: 005 reads 0.05, 075
	/// reads 0.75 and 125 reads 1.25, while a single digit such as 2 is the whole number.
	/// </summary>
	public const float		BLENDING_TIME_005				= 0.05f;
	public const float		BLENDING_TIME_01				= 0.1f;
	public const float		BLENDING_TIME_02				= 0.2f;
	public const float		BLENDING_TIME_025				= 0.25f;
	public const float		BLENDING_TIME_05				= 0.5f;
	public const float		BLENDING_TIME_075				= 0.75f;
	public const float		BLENDING_TIME_1					= 1f;
	public const float		BLENDING_TIME_125				= 1.25f;
	public const float		BLENDING_TIME_15				= 1.5f;
	public const float		BLENDING_TIME_2					= 2f;
	public const float		BLENDING_TIME_3					= 3f;
	public const float		BLENDING_TIME_4					= 4f;

	public const int		TEAM_NAME_MAX_LENGTH			= 8;
	/// <summary>
	/// 360 equals 6 × 60, but the two are separate constants, so editing one leaves the other
	/// unchanged.
	/// </summary>
	public const int		ENERGY_RECOVER_TIME				= 6;
	public const int		ENERGY_RECOVER_TIME_SECOND		= 360;
	public const int		GACHA_MAX						= 10;
	public const int		SELL_COUNT_MAX					= 10;
	public const int		EAT_COUNT_MAX					= 5;
	public const int		SUPREME_LEVEL_MAX				= 5;
	public const int		SUPREME_LEVEL_MIN				= 1;
	public const int		ID_FORMAT_COUNT					= 3;
	public const string		ID_FORMAT_STR					= ". ";
	public const int		FILTER_NUM						= 5;
	/// <summary>
	/// The fixed values 3, 6 and 9 all lie within the range from MIN_NORMAL_CD (1) to MAX_NORMAL_CD
	/// (9).
	/// </summary>
	public const int		CD_3							= 3;
	public const int		CD_6							= 6;
	public const int		CD_9							= 9;
	public const int		MIN_NORMAL_CD					= 1;
	public const int		MAX_NORMAL_CD					= 9;
	public const int		PROBABILITY_0					= 0;
	public const int		PROBABILITY_30					= 30;
	public const int		PROBABILITY_45					= 45;
	public const int		PROBABILITY_100					= 100;
	public const int		WOOD_BOX_MAX_LAYER				= 3;
	public const int		HEART_SYMBOL_SIZE				= 42;
	public const int		TREASURE_BOX_SYMBOL_SIZE		= 36;
	public const int		DECORATOR_SPRITE_BASE_INDEX		= 1;
	public const string		EMPTY_ROLE_PASSIVE				= "pt0000000";
	public const int		LEADERBORAD_LIST_COUNT			= 20;
	public const int		MAX_MAIL_REWART_COUNT			= 5;
	/// <summary>
	/// With these values, five grants of FRIEND_ASSIST_POINT (2) or ten of PLAYER_ASSIST_POINT (1)
	/// reach the 10 of both MAX_ASSIST_POINT and ASSIST_REQUEST_NEED_POINT.
	/// </summary>
	public const int		MAX_ASSIST_POINT				= 10;
	public const int		FRIEND_ASSIST_POINT				= 2;
	public const int		PLAYER_ASSIST_POINT				= 1;
	public const int		ASSIST_REQUEST_NEED_POINT		= 10;
	public const int		ASSIST_TIME_LIMIT				= 20;
	public const int		ASSIST_NEED_ENERGY_POINT		= 10;

	/// <summary>
	/// Every selection field starts null and s_SelectStoryStageType starts at its enum's zero
	/// value; s_UDID has no initializer, so it starts null rather than empty like the island fields
	/// below.
	/// </summary>
	public static TStageDataCenter.TStageData								s_SelectStage								= null;
	public static TSpecialStageDataCenter.TStageData						s_SelectSpecialStage						= null;
	public static TPlayerData.TStageData									s_SelectPlayerStage							= null;
	public static TPlayerData.TStoryStageData								s_SelectPlayerStoryStage					= null;
	public static TGlobalEnum.STORY_STAGE_TYPE 								s_SelectStoryStageType;
	public static TBattleFriend 											s_SelectBattleFriend 						= null;
	public static TBuffInfo													s_SelectBuffStageInfo						= null;
	public static TBuffStageDataCenter.TBuffStageData						s_SelectBuffStageData						= null;
	public static string													s_UDID;

	/// <summary>
	/// Twenty-three names in a fixed order; inserting or removing one shifts the position of every
	/// later entry, so code that picks entries by index would get different names.
	/// </summary>
	public static string[] s_FilterAry	 			= new string[]{	"btn_filter_fire", "btn_filter_water", "btn_filter_wood", "btn_filter_light", "btn_filter_dark", 
																	"btn_filter_human", "btn_filter_faerie", "btn_filter_beast", "btn_filter_angel", "btn_filter_demon", "btn_filter_dragon",
																	"btn_filter_evolution", "btn_filter_sell", "btn_filter_material", "btn_filter_strengthen", "btn_filter_stone1", "btn_filter_stone2",
																	"btn_filter_stone3", "btn_filter_stone4", "btn_filter_stone5", "btn_filter_stone6", "btn_filter_stone7", "Common_AtkCD" };
	/// <summary>
	/// Fifteen names, the last four without the SORT_ prefix; the same ordering rule applies as for
	/// s_FilterAry.
	/// </summary>
	public static string[] s_SortNameAry			= new string[]{	"SORT_RECENT", "SORT_RARITY", "SORT_ATTRIBUTE", "SORT_RACE", "SORT_HP", 
																	"SORT_ATTACK", "SORT_RUNE", "SORT_SPEED", "SORT_AMELIORABLE", "SORT_EVOLVE", "SORT_QUEST",
																    "FRIEND", "ADVENTURER", "SORT_PRESET", "LAST_LOGIN"};

	public static float 		s_MOVEBLENDINGTIME 				= 0.2f;				// Symbol 軌道搬移時間
	public static float 		s_GENERATEBLENDINGTIME 			= 0.25f;			// Symbol 特效消失時間

	public static float			s_EpsilonTime					= 0.05f;			// 縮放淡出時間
	/// <summary>
	/// Holds the same 0.5 as BLENDING_TIME_05, but as a static field it can be reassigned at
	/// runtime while the constant cannot.
	/// </summary>
	public static float			s_BLENDING_TIME					= 0.5f;

	public static float 		s_PRESS_TIME					= 0.35f;			// 按壓時間

	/// <summary>
	/// Eleven powers of two, where index i holds 2 to the power i + 1, so index 0 is 2 and index 10
	/// is 2048; s_SymbolArray below also has eleven entries.
	/// </summary>
	public static int[] 		s_NumberArray 					= { 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048 };
	public static string[] 		s_SymbolArray					= { "SymbolBoard1", "SymbolBoard2", "SymbolBoard3", "SymbolBoard4", "SymbolBoard5",
																	"SymbolBoard6", "SymbolBoard7", "SymbolBoard8", "SymbolBoard9", "SymbolBoardStone",
																	"SymbolBoardSpike" };
	/// <summary>
	/// Listed in descending order, so index 0 is WoodBox3 and index 2 is WoodBox1.
	/// </summary>
	public static string[] 		s_WoodBoxArray					= { "WoodBox3", "WoodBox2", "WoodBox1" };
	public static string 		s_SymbolHeart					= "SymbolHeart";
	public static string		s_SymbolTreasureBox				= "SymbolTreasureBox";
	public static string[]		s_SymbolTreasureBoxArray		= { "SymbolTreasureBox1", "SymbolTreasureBox2", "SymbolTreasureBox3" };
	public static string[]		s_SymbolBrokenArray				= { "SymbolBroken2", "SymbolBroken3" };
	
	public static string[] 		s_AtkSymbolArray				= { "Symbol1", "Symbol2", "Symbol3", "Symbol4", "Symbol5", "Symbol6", "Symbol7", "Symbol8" };
	public static TGlobalEnum.NUMBER_TYPE	MAXSYMBOL			= TGlobalEnum.NUMBER_TYPE.NUMBER_256;

	/// <summary>
	/// Fifteen status names in a fixed order, from UNIVERSAL at index 0 to BOOST at index 14.
	/// </summary>
	public static string[]		s_SymbolStatus					= { "UNIVERSAL", "HEART", "BUSH", "STONE", "WOOD_BOX", "MIST", "BLACK_HOLE", 
																	"SPIKE","HOT_MELT","FREEZE","VINE","CRYSTALLIZE","CORROSION","BOMB","BOOST"};

	public static int 			m_AdventurerPoint				= 10;
	public static int 			m_FriendPoint					= 20;

	public static string 		s_SelectLevel					= "BS0101001";
	public static string 		s_SelectMonsterGroupID			= "g1001";
	public static TGlobalEnum.BATTLE_TYPE	s_BattleType		= TGlobalEnum.BATTLE_TYPE.NORMAL;
	public static TGlobalEnum.COMPETE_MODE_TYPE	s_CompeteModeType		= TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
	public static string		s_SelectIslandID				= string.Empty;
	public static string		s_SelectIslandName				= string.Empty;
	public static string        s_SelectIslandEvent             = string.Empty;

	public static float			s_UISliderTime					= 0.15f;
	public static int			s_LevelMax						= 99;

	public static int			s_HeadPicWidth					= 114;
	public static int			s_HeadPicHeight					= 114;

	public static int			s_SKILL_FONT_SIZE				= 26;
	
	public static Color			s_DarkColor						= new Color(0.25f, 0.25f, 0.25f, 1.00f);

	public static int			s_RolePicSize					= 114;

	public static int			s_ThousandBase					= 1000;
	public static int 			s_MaxMonstersPerStage			= 5;

	public static float			s_FireSkillDmgDelay				= 1.0f;
	public static float			s_WaterSkillDmgDelay			= 1.0f;
	public static float			s_WoodSkillDmgDelay				= 1.0f;
	public static float			s_LightSkillDmgDelay			= 1.6f;
	public static float			s_DarkSkillDmgDelay				= 1.0f;

	public static int			s_SkillIDLength					= 9;

	/// <summary>
	/// Vector3 is a struct, so reading this field yields a copy, while assigning to one of its
	/// components through the field changes the shared value.
	/// </summary>
	public static Vector3		s_DefaultEnemyPos				= new Vector3( 0, 30, 500 );

	public static string		s_DataPath						= string.Empty;
	public static string		s_SnapshotName					= "Capsule.sav";		// 快照正式版
	public static string		s_GapTweenSnapshotName			= "GapTweenCapsule.sav";// 快照專用於Tween Gap間
	
	public static int			s_SnapshotStageID				= 0;
	public static int			s_SnapshotCurWave				= 1;					// 當前波數 - base 1
	public static int			s_SnapshotTotalWave				= 1;
	public static bool			s_IsSnapshotSaved				= false;
	public static bool			s_IsSnapshotExists				= false;
	public static bool			s_IsGapTweenSnapshotExists		= false;
	public static bool			s_IsBattleEstablish				= false;


	/// <summary>
	/// The four-slot array is created once with the class and shared by every reader, so a change
	/// to one element is seen everywhere.
	/// </summary>
	public static TPlayerData.TMember[]	s_SnapshotMember		= new TPlayerData.TMember[4];

	public static string        s_TempDir                       = "TMP";

	/// <summary>
	/// Despite their upper-case names these are static fields, not constants, and can be
	/// reassigned.
	/// </summary>
	public static Vector3		HEART_DECORATOR_POS				= new Vector3( 0f, 3f, 0.0f );
	public static Vector3		TREASURE_BOX_DECORATOR_POS		= new Vector3( -13f, -12f, 0.0f );

	public static bool			s_IsGameOver					= false;
	public static string		s_ContinueFromState				= string.Empty;

	public static bool			s_IsWaitAds						= false;

	/// <summary>
	/// Compete counters start at 0 and nothing in this class clears them.
	/// </summary>
	public static int			s_Compete_TotalAtk				= 0;
	public static int			s_Compete_KillCount				= 0;
	public static int			s_Compete_Wave					= 0;
	public static int			s_Compete_Round					= 0;
	public static int			s_Compete_LastTime				= 0;
}
