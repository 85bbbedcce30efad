using System.Xml.Serialization;

/// <summary>
/// 全域Enum表
/// </summary>
public class TGlobalEnum
{
    /// <summary>
    /// 使用者類型
    /// </summary>
	public enum ACCUNT_TYPE
    {
        /// <summary>
        /// The comment on NONE describes an ordinary player, so 0 is a real account type and not
        /// "unset".
        /// </summary>
        NONE = 0,				//一般玩家
        NORMAL,
        FACEBOOK_ACCUNT,
        MAX

    }

    /// <summary>
    /// 遊戲初始流程
    /// </summary>
    public enum GAME_INITIAL_TYPE
    {
        /// <summary>
        /// These steps are listed in the order the start-up flow runs, so code that compares steps
        /// with &lt; or &gt; relies on this order; a new step has to go in its place in the
        /// sequence.
        /// </summary>
        NONE = 0,               // 無
        CHECK_VERSION,          // 檢查版本
        CHECK_VERSION_OK,       // 版本OK
        CHECK_VERSION_FAIL,     // 版本檢查失敗
        VERSION_NEED_UPDATE,    // 需要更新版本
        CHECK_FILES,            // 檢查檔案
        CHECK_FILES_OK,         // 檔案檢查OK
        CHECK_FILES_FAIL,       // 檔案檢查失敗
        CONNECT_SERVER,         // 連線伺服器
        CONNECT_SERVER_OK,      // 連線成功
        CONNECT_SERVER_FAIL,    // 連線失敗
        LOGIN,                  // 登入
        LOGIN_OK,               // 登入OK
        LOGIN_FAIL,             // 登入失敗
        CREATE_ACCUNT,          // 建立帳號
        CREATE_ACCUNT_OK,       // 建立帳號OK
        SYNCHRONIZE_PLAYER_DATA,// 同步化玩家資料
        SYNCHRONIZE_PLAYER_DATA_OK,// 同步化玩家資料OK
        UPDATE_DATA,            // 更新資料
        UPDATE_DATA_OK,         // 更新資料OK
        UPDATE_DATA_FAIL,       // 更新資料FAIL
        LOAD_GAME_DATA,         // 讀取遊戲資料
        LOAD_GAME_DATA_OK,      // 讀取遊戲資料OK
        INITIAL,                // 初始化
        INITIAL_OK,             // 初始化OK
        GAME_TITLE,             // 進入標題畫面
        CREATE_ROLE,            // 進入創角示現畫面
        MAIN_MENU,              // 進入主選單畫面
        /// <summary>
        /// TUTORIAL_1 to TUTORIAL_7 here belong to the start-up flow and are a separate list from
        /// TUTORIAL_TYPE, whose values are offset by its NONE member.
        /// </summary>
        TUTORIAL_1,             // 弱弱-遊戲首次啟動 - 廣告1
        TUTORIAL_2,             // 弱弱-遊戲首次啟動 - 廣告2
        TUTORIAL_3,             // 弱弱-遊戲首次啟動 - 廣告3
        TUTORIAL_4,             // 弱弱-遊戲首次啟動 - 創角等待idle
        TUTORIAL_5,             // 弱弱-遊戲首次啟動 - 進入教學戰鬥
        TUTORIAL_6,             // 弱弱-遊戲首次啟動 - 教學完成
        TUTORIAL_7,             // 弱弱-遊戲首次啟動 - 抽取卡片
        GACHA,                  // 進入抽取畫面
        RESUME_BATTLE,          // 回復戰鬥場景
        RESUME_WAIT,            // 回復等待場景
        MAX
    }

    /// <summary>
    /// 模組類型
    /// </summary>
    public enum MODULE_TYPE
    {
        NONE = 0,       //無
        TRONPYLOGO,     //TRONPYLOGO
        INITIAL,        //初始模組
        TITLE,          //標題頁面
        MAINMENU,       //MAINMENU
        BATTLE,         //戰鬥系統 
        RESULT,         //戰局結算
        SCENARIO,       //劇情戰鬥
        SCENARIO_POST,  //劇情事後編輯
        CREATE_ROLE,    //創角示現2
        RECONNECT,      //重新連線
        MAINTAIN,       //開啟維護模式
        MAX
    }

    /// <summary>
    /// 帳號轉移狀態
    /// </summary>
    public enum ACCOUNT_TRANSFER_TYPE
    {
        /// <summary>
        /// FAIL is 0, so a default value reads as a failed transfer.
        /// </summary>
        FAIL = 0,
        SUCCESS,
        ONLINE,
        MAX
    }


    /// <summary>
    /// 登入狀態
    /// </summary>
    public enum LOGIN_TYPE
    {
        /// <summary>
        /// LOGIN_OK is 0, so a default value reads as success.
        /// </summary>
        LOGIN_OK = 0,
        NO_ACCUNT,        //無帳號
        MAX
    }

    /// <summary>
    /// 未知階段類型
    /// </summary>
    public enum SEQUENCE_TYPE
    {
        /// <summary>
        /// TIME is fixed at 0 and the other sort keys follow in order.
        /// </summary>
        TIME = 0,
        RARE,               // 稀有度
        PROPERTY,           // 屬性
        RACE,               // 種族
        LIFE,               // 生命
        POWER,              // 力量
        SYMBOL,             // 符號
        SPEED,              // 速度
        STRENGTHEN,         // 強化
        EVOLUTION,          // 進化
        SKILL_LIBERATION,   // 技能開放
        FRIEND,             // 朋友
        ADVENTURER,         // 冒險者
        PRESET,             // 預設
        LAST_LOGIN,         // 最後登入日期
        MAX,
    }

    /// <summary>
    /// 傷害類型
    /// </summary>
    public enum DAMAGE_MODE
    {
        /// <summary>
        /// NORMAL to DEAD_ATK are the bits 1, 2, 4, 8 and 16, so these modes can be OR-ed together;
        /// MAX is 0x11, the same as NORMAL | DEAD_ATK, so it cannot serve as an upper bound for
        /// combined values.
        /// </summary>
        NONE = 0,
        NORMAL = 0x01,      //一般攻擊
        CRITICAL = 0x02,    //強烈一擊
        SKILL = 0x04,       //技能攻擊
        BOSS = 0x08,        //魔王攻擊
        DEAD_ATK = 0x10,    //自行死亡攻擊
        MAX = 0x11,
    };

    /// <summary>
    /// 攻擊模式
    /// </summary>
    public enum ATK_MODE
    {
        /// <summary>
        /// These flags run 0x01 to 0x40 and can be combined; MAX is 0x41, which equals NORMAL |
        /// OVER_HP, so comparing against MAX does not bound combined modes.
        /// </summary>
        NONE = 0,
        NORMAL = 0x01,          //一般攻擊
        CRITICAL = 0x02,        //強烈一擊
        SKILL = 0x04,           //技能攻擊
        BOSS = 0x08,            //強制BOSS傷害
        KILL_TARGET = 0x10,     //秒殺目標傷害
        ALL_DAMAGE = 0x20,      //全部傷害 常態攻擊範圍 各有不同/(單/橫/直行/列) 
        /// <summary>
        /// OVER_HP only marks that the condition applies; the percentage it compares against is not
        /// part of this value.
        /// </summary>
        OVER_HP = 0x40,         //(百分比%) HP剩餘 >= 此值  
        MAX = 0x41,
    }

    /// <summary>
    /// 攻擊傷害值轉換
    /// </summary>
    public enum ATTACK_DAMAGE_TRANSFORM
    {
        NONE,
        ATTACK_FOCUS,           //集中攻擊
        ATTACK_MAX_DISTRIBUTE,  //全體攻擊滿血先死
        ATTACK_EQUALLY,         //全體平均攻擊
        MAX,
    }

    /// <summary>
    /// 傷害區別
    /// 
    /// </summary>
    public enum ATTACK_SIDE
    {
        /// <summary>
        /// PLAYER is 0 and ENEMY is 1; MAX is 2, the number of sides.
        /// </summary>
        PLAYER,		// 玩家
        ENEMY,		// 敵人
        MAX,
    }

    /// <summary>
    /// 屬性關係
    /// </summary>
    public enum ATTRIBUTE_RELATION
    {
        NONE = 0,
        POWER_UP,					// 星星印章-"攻"之"牛"------火>草>水>火
        POWER_DOWN,					// 星星印章-"武"之"盔"------那麼草相對火會比較弱	
        MAX
    };

    /// <summary>
    /// 屬性類型定義
    /// </summary>
    public enum ATTRIBUTE_TYPE
    {
        /// <summary>
        /// FIRE to DARK are 1 to 5, one above FILTER_TYPE's 0 to 4 and not the bit values of
        /// BUFFSTAGE_PARAMETER.
        /// </summary>
        NONE = 0,		// 無
        FIRE,			// 火
        WATER,			// 水
        WOOD,			// 木
        LIGHT,			// 光
        DARK,			// 闇
        MAX
    };

    /// <summary>
    /// 戰鬥數值類型
    /// </summary>
    public enum BATTLE_PROPERTY
    {
        /// <summary>
        /// HP, BASE_ATK and ATK carry explicit values 0 to 2 and the rest count up from them, so
        /// these values can be used as fixed indices; inserting a member shifts every later
        /// property.
        /// </summary>
        HP = 0,
        BASE_ATK = 1,
        ATK = 2,				// 攻擊
        DEF,					// 防禦
        CRITICAL,				// 爆擊機率	
        DAMAGED,				// 受傷倍乘	
        DAMAGE,					// 傷害倍乘			
        ATK_SKILL,				// 攻擊技能
        CURE_SKILL,				// 回復技能
        GUARD_SKILL,			// 防禦技能
        ALL_SKILL,				// 全系列技能
        SKILL_1_CD,				// 技能1	
        SKILL_1_RATE,			// 技能1	
        SKILL_2_CD,				// 技能2
        SKILL_2_RATE,			// 技能2		
        ACT_ROUND,				// 行動回合數		
        RECOVER,				// 符號回復
        DYNAMIC_ATK_AMP,		// 動態攻擊
        /// <summary>
        /// These two members take their names from TARGET_NUMBER_TYPE and TARGET_SIDE_TYPE, and
        /// their values are used like those enums.
        /// </summary>
        TARGET_NUMBER_TYPE,		// 指定目標數量  TARGET_NUMBER_TYPE
        TARGET_SIDE_TYPE,		// 指定目標陣營  TARGET_SIDE_TYPE
        FIXED_DAMAGE,			// 固定傷害數值 
        SUCKING_BLOOD,			// 吸血 ---
        SACRIFICE,				// 犧牲	
        LEVEL,					// 等級
        CRITICAL_DAMAGE,		// 爆擊傷害倍數
        SINGLE_COMBO,			// 單一Combo數
        ALL_COMBO,				// 總攻擊Combo數
        MAX_SUPREME_LIMIT,		// 最高發揮的攻擊力上限(不爆擊)
        ATK_TRANSFER,			// 攻擊力轉換率(攻擊力貢獻1成到至回復數值)
        EXTRA_DAMAGE,			// 額外傷害(當回復屬性數過多時)
        EXTRA_RECORVER,			// 額外回復(當回復屬性數過多時)
	    CAST_TIMES_NORMAL_ATTACK,	// 可攻擊次數
        CAST_TIMES_SKILL,			// 可使用次數
        CAST_TIMES_MOVE_ROUND,		// 可行動輪數
        MAX,
    }

    /// <summary>
    /// 戰鬥類型
    /// </summary>
    public enum BATTLE_TYPE
    {
        NORMAL = 0,
        ACTIVITY,
        ROLE,
        HARD,
        COMPETE,
        MAX
    }

    /// <summary>
    /// 種族類型
    /// </summary>
    public enum RACE_TYPE
    {
        NONE = 0,
        HUMAN,      // 人
        ELF,        // 妖精
        BEAST,      // 獸
        GOD,        // 神族
        DEVIL,      // 惡魔
        DRAGON,     // 龍
        EXP,        // 經驗值
        MOMEY,      // 金錢
        SKILLUP,    // 技能飼料
        EVOLUTION,  //進化禮
        MAX,
    };

    /// <summary>
    /// 技能種類
    /// </summary>
    public enum SKILL_TYPE
    {
        ACTIVE,     // 主動技
        LEADER,     // 隊長
        FRIEND,     // 朋友
        PASSIVE_1,  // 被動技1
        PASSIVE_2,  // 被動技2
        MAX,
    }

    /// <summary>
    /// 技能屬性類型
    /// </summary>
    public enum ACTIVESKILL_TYPE
    {
        NONE = 0,
        ATKDAMAGE,      //傷害倍率技
        DEFRECOVER,     //防禦回復技
        SYMBOL,         //符號生成技
        BOARD,          //重排盤面技
        SPECIAL,        //特殊技能
        MULTIPLE,       //複數技能
        MAX,
    }

    /// <summary>
    /// 被動技能類型
    /// </summary>
    public enum PASSIVE_TYPE
    {
        NONE = 0,
        ABILITY,        //能力
        ATK,            //攻擊
        DEF_RECOVER,    //防禦回復
        SYMBOL,         //符號
        BOARD,          //盤面
        TYPE_CHANGE,    //類型轉換
        ACT_LIMIT,      //行動限制
        ATK_FEEDBACK,   //攻擊回饋
        DAMAGE_FEEDBACK,//傷害回饋
        COMPLEX,        //複數
        SPECIAL,        //特殊
        ROLE_PASSIVE,   //角色被動
        MAX
    }

    /// <summary>
    /// 被動技能發動時機
    /// </summary>
    public enum PASSIVE_RUN_TYPE
    {
        /// <summary>
        /// NONE is 0, so NONE cannot be found with a bit test; adding a timing means taking the
        /// next free shift, 1 &lt;&lt; 13.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Each timing is a separate bit from 1 up to 4096 (1 &lt;&lt; 12), so a passive can carry
        /// several timings at once, and a test has to be (value &amp; flag) != 0.
        /// </summary>
        START = 1 << 0,     //開始時發動技能
        POST_WAVE = 1 << 1,     //波後發動技能                    
        POST_ROUND = 1 << 2,     //回合後發動技能                    
        SYMBOL_SLIDE = 1 << 3,     //符號滑完時發動技能                    
        PRE_ROLE_ATK = 1 << 4,     //角色攻擊前發動技能
        POST_ROLE_ATK = 1 << 5,     //角色攻擊後發動技能
        PRE_DAMAGE = 1 << 6,     //傷害計算前發動技能
        POST_DAMAGE = 1 << 7,     //傷害計算後發動技能
        PRE_SKILL = 1 << 8,     //技能使用前發動技能
        POST_SUBLIMATE = 1 << 9,     //符號昇華終結後發動技能
        /// <summary>
        /// Unlike the other timings, POST_ALL_ROLE_ATTACK and SKILL_KILL have no comment, but they
        /// are still bits 10 and 12.
        /// </summary>
        POST_ALL_ROLE_ATTACK = 1 << 10,
        ROLE_PASSIVE = 1 << 11,    //角色被動發動
        SKILL_KILL = 1 << 12,
    }

    /// <summary>
    /// 發動類型
    /// </summary>
    public enum CONDITIONCHECK_TYPE
    {
        /// <summary>
        /// Members are 0, 1 and 2; their XML doc comments say passive and active.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// 被動發動
        /// </summary>
        PASSIVE,
            /// <summary>
        /// 主動發動
        /// </summary>
        ACTIVE,
        MAX,
    }

    /// <summary>
    /// 回合時間
    /// </summary>
    public enum TIME_MODE
    {
        ALL_LEVEL = 0,  //關卡當局
        ROUND,          //回合時間
        WAVE,           //波時間
        ATTACK,         //攻擊時時間
        AFTER_ATK,      //攻擊完後
        SWITCH_CONDITION,//切換 
        SWITCH_ROUND,   //切換 ROUND                
        MAX,
    }

    /// <summary>
    /// 時間型攻擊參數
    /// </summary>
    public enum TIME_PARAMETER
    {
        SWITCH_USE_AGAIN = 0,       //再使用
        SWITCH_ATTACH_TARGER_DEATH, //攻擊對象死亡
        SWITCH_NONE_COMBO,          //無COMBO連鎖
        MAX,
    }

    /// <summary>
    /// BUFF類型
    /// </summary>
    public enum BUFF_TYPE
    {
        NONE = 0,
        /// <summary>
        /// Every BUFF_TYPE member is numbered explicitly, so these values stay the same when
        /// members are reordered, but they must not be reused.
        /// </summary>
        ATK_UP = 1,             //攻擊力上升
        ATK_DOWN = 2,           //攻擊力下降
        DAMAGE_UP = 3,          //傷害上升
        DAMAGE_DOWN = 4,        //傷害下降
        DAMAGED_UP = 5,         //受傷上升
        DAMAGED_DOWN = 6,       //受傷減低
        DEF_UP = 7,             //減免上升
        DEF_DOWN = 8,           //減免下降
        ATTACK_ALL = 9,         //攻擊對象全部
        ADDICT = 10,            //上癮狀態
        DEATH = 11,             //死亡狀態
    }

    /// <summary>
    /// BUFF類別 - 0 純加成/ 1 百分比倍數
    /// </summary>
    public enum BUFF_CATEGORY
    {
        /// <summary>
        /// Matches the summary: ADDSUB is 0 and MULTIPLY is 1, the numbers stored with a buff.
        /// </summary>
        ADDSUB = 0,
        MULTIPLY,
    }

    /// <summary>
    /// 位置類型
    /// </summary>
    public enum ROLEPOSITION_TYPE
    {
        NONE = 0,
        AVERAGE,            // 平均力量   LIF  mod:3, POW  mod:3, SKILL  mod:3, EVO_STONE mod:1
        LIFE,               // 生命 右腳 5 EVO_SHADOW mod:3, CANON テ mod:-3
        POWER,              // 力量 左腳 2 EVO_EGG mod:3, EXP mod:-3 
        SYMBOL,             // (SYMBOLS 母數設置為5)
        RECOVER,            // 回復 左手 3
        CANON,              // 砲台 右手 4 
        EXP,                // 經驗
        MONEY,              // 金錢
        SKILL,              // 技能
        EVO_STONE,          // 進化石
        EVO_SHADOW,         // 進化影
        EVO_EGG,            // 進化蛋
        EVO_WORN,            // 進化蟲
        MAX
    };

    /// <summary>
    /// 條件種類
    /// </summary>
    public enum CONDITION_TYPE
    {
        NONE = 0,
        ROLE_ABILITY,		// 角色能力
        ENEMY_ABILITY,		// 敵人能力
        BATTLE_STATE,		// 戰鬥狀態
        SYMBOL_BOARD,       // 符號版圖
        TIME_WAVE,          // 波時間狀態
        COMPLEX_CONDITION,  // 複數條件
        ATTACK_TARGET,      // 攻擊對象
        ATTACKED_BY,        // 被攻擊
        MAX
    }

    /// <summary>
    /// 角色能力條件
    /// </summary>
    public enum CONDITION_ROLEABILITY
    {
        NONE = 0,
        RARE,           // 稀有度
        RACE,           // 種族
        POSTION,        // 位置
        ATTRIBUTE,      // 屬性
        SYMBOL,         // 角色符號
        ROLE,           // 角色
        MEMBER_TYPE,    // 玩家類型  
        MAX
    }

    /// <summary>
    /// 角色能力條件-玩家類型參數
    /// </summary>
    public enum CONDITION_ROLEABILITY_MEMBER
    {
        MASTER = 1,     // 隊長
        MEMBER,         // 隊員
    }

    /// <summary>
    /// 敵人能力條件
    /// </summary>
    public enum CONDITION_ENEMYABILITY
    {
        NONE = 0,
        RARE,           // 稀有度
        RACE,           // 種族
        ATTRIBUTE,      // 屬性
        ROLE,           // 敵人
        LEVEL,			// 等級
        MAX
    }

    /// <summary>
    /// 目標種類
    /// </summary>
    public enum TARGET_TYPE
    {
        NONE = 0,
        ROLE_SIDE,			// 玩家陣營
        ENEMY_SIDE,			// 敵人陣營
        SYMBOL,				// 符號
        EMPTY_BOARD,		// 空格
        MAX
    }

    /// <summary>
    /// 玩家可指定攻擊目標參數
    /// </summary> 
    public enum TARGET_ROLE_PARAMETER
    {
        NONE = 0,
        CONDITION,			// 指定目標
        ALL,				// 所有
        MYSELF,				// 自己
        OTHERS,				// 別人
        MEMBER_TYPE,		// 玩家類型
        TEAM,       		// 隊伍
        MAX
    }

    /// <summary>
    /// 敵人可指定攻擊目標參數
    /// </summary>
    public enum TARGET_ENEMY_PARAMETER
    {
        NONE = 0,			    // 無
        CONDITION,              // 指定目標
        ALL,                    // 所有
        COUNT,                  // 隨機組數
        MYSELF,                 // 自己
        OTHERS,                 // 別人
        RANDOM,					//隨機陣亡者
        MAX
    }

    /// <summary>
    /// 符號版圖可指定攻擊目標參數
    /// </summary>
    public enum TARGET_SYMBOL_BOARD_PARAMETER
    {
        NONE = 0,
        CONDITION,				// 指定目標
        ALL,					// 所有
        RANDOM,					// 隨機
        POSITION,				// 位置			
        MEMBER_SYMBOL_CHECK,	// 檢查玩家符號格數數量
        DESIGNATE,				// 指定符號指定位置
        MAX
    }

    /// <summary>
    /// 目標類型
    /// </summary> 
    public enum TARGET_NUMBER_TYPE
    {
        /// <summary>
        /// SINGLE is 0, so a default value targets one.
        /// </summary>
        SINGLE = 0,
        ALL,
        MAX
    }

    /// <summary>
    /// 對象來源是敵方或者是我方
    /// </summary>
    public enum TARGET_SIDE_TYPE
    {
        /// <summary>
        /// ENEMY starts at 1, so a TARGET_SIDE_TYPE left at its default value 0 matches no member.
        /// </summary>
        ENEMY = 1,
        SELF,
        MAX
    }

    /// <summary>
    /// 對應類型
    /// </summary> 
    public enum COMPARE_TYPE
    {
        NONE = 0,
        BIG_EQUAL,			// 大於等於
        EQUAL,				// 等於
        SMALL_EQUAL,		// 小於等於
        MAX
    }

    /// <summary>
    /// 生命值枚舉
    /// </summary>
    public enum HP_MOVE_TYPE
    {
        NONE = 0,
        UP,
        DOWN,
        MAX
    }

    /// <summary>
    /// 成員定義
    /// </summary> 
    public enum MEMBER_TYPE
    {
        /// <summary>
        /// The three members and the friend take 0 to 3, so MAX is 4 and can size a team array;
        /// MEMBER_FRIEND is always the last slot.
        /// </summary>
        MEMBER_ONE = 0,		//成員1
        MEMBER_TWO,			//成員2
        MEMBER_THREE,		//成員3
        MEMBER_FRIEND,		//成員好友
        MAX,
    }

    /// <summary>
    /// 隊伍數量
    /// </summary> 
    public enum TEAM_TYPE
    {
        /// <summary>
        /// Five teams 0 to 4, so MAX is 5 and serves as a count.
        /// </summary>
        TEAM_ONE = 0,		//隊伍1
        TEAM_TWO,			//隊伍2
        TEAM_THREE,			//隊伍3
        TEAM_FOUR,			//隊伍4
        TEAM_FIVE,			//隊伍5
        MAX,
    }

    /// <summary>
    /// 好友類型
    /// </summary>
    public enum FRIEND_TYPE
    {
        NONE = 0,			//無
        ADVENTURER,			//冒險者
        FRIEND,				//玩家好友/GUEST
        MAX,
    }

    /// <summary>
    /// 角色狀態使用型態
    /// </summary>
    public enum ROLE_USE_TYPE
    {
        NONE = 0,
        USED,              //使用中，非我方使用不判斷角色id
        MAX
    }

    /// <summary>
    /// 稀有度類型
    /// </summary>
    public enum RARE_TYPE
    {
        NONE = 0,
        /// <summary>
        /// STAR_n has the value n because NONE takes 0.
        /// </summary>
        STAR_1,			//☆1
        STAR_2,			//☆2
        STAR_3,			//☆3
        STAR_4,			//☆4
        STAR_5,			//☆5
        STAR_6,			//☆6
        MAX
    }

    /// <summary>
    /// 合圖機率結果
    /// </summary>
    public enum POWERUP_RESULT_TYPE
    {
        NORMAL,			//一般
        BIG_BANG,		//BIGBANG
        MAX,
    }

    /// <summary>
    /// 關卡類型
    /// </summary>
	public enum STAGE_TYPE
    {
        NONE = 0,
        /// <summary>
        /// Explicit 1 to 3 fix these values to stored stage data.
        /// </summary>
        MAINLINE = 1,   //主線劇情
        BRANCHLINE = 2, //支線劇情
        ROLESTORY = 3,  //角色故事
        MAX
    }

    /// <summary>
    /// 關卡狀態
    /// </summary>
    public enum STAGE_STATUS
    {
        NONE = 0,
        NEW,            //新關卡
        PLAY,           //遊玩中
        CLEAR,          //已通關
        MAX
    }

    /// <summary>
    /// 升級類型
    /// </summary>
    public enum UPGRADE_TYPE
    {
        NONE = 0,
        EXP,            //經驗值升級
        FEED,           //餵養飼料
        SELL,           //販賣道具
        FRIEND,         //交友
        MAX
    }

    /// <summary>
    /// ROLE搜尋過濾器類別
    /// </summary>
    public enum FILTER_TYPE
    {
        /// <summary>
        /// The order is elements, then races, then numbers, then cooldowns; the values are not the
        /// same as ATTRIBUTE_TYPE or RACE_TYPE, which begin with NONE at 0, so mapping between them
        /// needs an offset.
        /// </summary>
        FIRE = 0,	    //火屬性
        WATER,          //水屬性
        WOOD,           //木
        LIGHT,          //光
        DARK,           //闇
        HUMAN,          //人
        ELF,            //妖
        BEAST,          //獸
        GOD,            //神族
        DEVIL,          //惡魔族
        DRAGON,         //龍
        EXP,            //經驗值
        MONEY,          //金錢
        SKILLUP,        //技能值
        EVOLUTION,      //進化用
        NUMBER_2,       //2
        NUMBER_4,       //4
        NUMBER_8,       //8
        NUMBER_16,      //16
        NUMBER_32,      //32
        NUMBER_64,      //64
        NUMBER_128,     //128
        CD_3,           //冷卻時間
        CD_6,           //冷卻時間
        CD_9,           //冷卻時間
        MAX
    };

    /// <summary>
    /// 驗證錯誤類型
    /// </summary>
    public enum ERROR_TYPE
    {
        NORMAL = 0,                             //一般錯誤訊息
        SERVER_ERROR,                           //伺服器錯誤
        DATABASE_ERROR,                         //database存取錯誤
        CREATE_ACCUNT_AREADY_ACCUNT,            //創造帳號已經存在
        NO_PLAYER_DATA,                         //沒有玩家資料
        NO_FRIEND_DATA,                         //沒有朋友資料
        NO_TEAM_MEMBER_DATA,                    //沒有隊伍成員資料
        NO_STAGE_DB_DATA,                       //沒有關卡資料
        CREATE_ROLE_FAIL,                       //創角失敗
        CLIENT_IS_NULL,                         //客端不存在
        USER_IS_NULL,                           //使用者不存在
        AGENT_IS_NULL,                          //暫態資訊不存在
        NO_STAGE_DATA,                          //關卡資料無對應的stage
        NO_MONSTERGROUP_DATA,                   //關卡資料找不對MonsterGroup
        ENERGY_NOT_ENOUGH,                      //體力不足
        NO_BATTLE_DATA,                         //戰鬥資料找不到
        NOT_ENOUGH_FRIEND_POINT,                //不夠交友幣
        NOT_ENOUGH_STONE_POINT,
        NOT_ENOUGH_GEM_POINT,                   //不夠通行幣
        NOT_ROLEDATA_IN_XML,                    //在Xml沒有對應的角色資料
        NOT_UPGRATEDATA_IN_XML,                 //不知道參數的UpGrade資料
        NO_ACHIEVEMENT_DATA,                    //沒有成就資料
        NO_MAIL_DATA,                           //沒有信件資料
        NO_CASHFLOW_DATA,                       //沒有交易資料
        MAX,
    }

    /// <summary>
    /// 型態請求錯誤代碼類型
    /// </summary>
    public enum RETURN_TYPE
    {
        NONE = 0,                               //無
        SUCCESS,                                //成功
        HAS_BEEN,                               //已經被交友申請
        OVER,                                   //超過交友人數
        ITSELF,                                 //申請自己
        MAX,
    }

    /// <summary>
    /// buff圖示
    /// </summary>
    public enum BUFFSTAGE_TYPE
    {
        NONE = 0,
        STAMINA,        //體力
        EXP,            //經驗
        COIN,           //金錢
        DROP,           //掉落
        MAX
    }

    /// <summary>
    /// buff圖示對象
    /// </summary>
    public enum BUFFSTAGE_TARGET
    {
        NONE = 0,
        STAGE,
        ISLAND,
        ACTIVITY,
        MAX
    }

    /// <summary>
    /// buff屬性
    /// </summary>
    public enum BUFFSTAGE_PARAMETER
    {
        NONE = 0,
        /// <summary>
        /// The elements are single bits (1, 2, 4, 8, 16), so one value can cover several, e.g. FIRE
        /// | WOOD is 5; MAX is 17, which is just DARK + 1, not a bit.
        /// </summary>
        FIRE = 1,
        WATER = 2,
        WOOD = 4,
        LIGHT = 8,
        DARK = 16,
        MAX
    }

    /// <summary>
    /// buff道具類型
    /// </summary>
    public enum BUFFITEM_TYPE
    {
        NONE = 0,
        GEM,            //通行幣
        COIN,           //金錢
        MAX
    }

    /// <summary>
    /// 累積
    /// </summary>
    public enum ACCUMULATE
    {
        NONE = 0,
        ACCUMULATE,
        NOT_ACCUMULATE,
        MAX
    }

    /// <summary>
    /// 異常狀態類型
    /// </summary>
    public enum SYMBOL_STATUS_TYPE
    {
        NONE = 0,
        HOT_MELT,       //熱熔
        FREEZE,         //凍結
        VINE,           //藤蔓
        CRYSTALLIZE,    //結晶
        CORROSION,      //腐蝕
        BOMB,           //爆彈
        BOOST,          //強化(攻擊力上升)
        MAX,
    }

    /// <summary>
    /// 符號類型
    /// </summary>
    public enum SYMBOL_TYPE
    {
        /// <summary>
        /// Each member's value is the number shown on the tile, so casting to int gives the face
        /// value directly; MAX is 257, one above the largest tile and not a power of two.
        /// </summary>
        NUMBER_2 = 2,
        NUMBER_4 = 4,
        NUMBER_8 = 8,
        NUMBER_16 = 16,
        NUMBER_32 = 32,
        NUMBER_64 = 64,
        NUMBER_128 = 128,
        NUMBER_256 = 256,
        MAX = 257
    }

    /// <summary>
    /// 數字類型
    /// </summary>
    public enum NUMBER_TYPE
    {
        /// <summary>
        /// Unlike SYMBOL_TYPE, these are 0-based indices: NUMBER_n stands at log2(n) - 1, e.g.
        /// NUMBER_8 is 2; values from 8 on are not numbers.
        /// </summary>
        NUMBER_2 = 0,	//2
        NUMBER_4 = 1,   //4
        NUMBER_8 = 2,   //8
        NUMBER_16 = 3,  //16
        NUMBER_32 = 4,  //32
        NUMBER_64 = 5,  //64       
        NUMBER_128 = 6, //128 
        NUMBER_256 = 7, //256 
        /// <summary>
        /// Everything from UNIVERSAL (8) on is not a number, so NUMBER_256 (7) marks the end of the
        /// number range.
        /// </summary>
        UNIVERSAL = 8,	//萬用字          
        STONE = 9,	    //石頭
        SPIKE = 10,	    //尖刺
        TOTEM = 11,		//神像           
        WOOD_BOX = 12,	//木箱          
        SHIELD,         //盾牌
        POWER,          //力量
        MAX
    }
    /// <summary>
    /// 符號類型
    /// </summary>
    public enum SYMBOL_CATEGORY
    {
        NUMBER,		    //數字
        HEART,			//愛心         
        TREASURE_BOX,	//寶箱			
        TOTEM,			//神像          
    }

    /// <summary>
    /// 額外計算回復類型
    /// </summary>
    public enum EXTRA_RECORVER_TYPE
    {
        NONE = 0,
        DAMAGE,			//傷害
        DEFENSE,		//防禦
        RECORVER,       //回復
        MAX

    }

    /// <summary>
    /// 計次類型
    /// </summary>
    public enum CAST_TIMES_TYPE
    {
        NONE,
        NORMAL_ATTACK,	// 一般攻擊
        SKILL,			// 技能使用
        MOVE_ROUND,		// 移動輪數
        MAX
    }

    /// <summary>
    /// CD模式類型
    /// </summary>
    public enum CDMODE_TYPE
    {
        /// <summary>
        /// FIXED and RANDOM alternate, so an even value is fixed and an odd value is random, and
        /// value / 2 picks normal attack, skill 1 or skill 2.
        /// </summary>
        FIXED_NORMAL_ATTACK = 0,
        RANDOM_NORMAL_ATTACK,
        FIXED_SKILL1,
        RANDOM_SKILL1,
        FIXED_SKILL2,
        RANDOM_SKILL2,
        MAX,

    }

    /// <summary>
    /// 活動關卡類型
    /// </summary>
    public enum ACTIVITY_STAGE_TYPE
    {
        NONE = 0,
        DAILY,          //每日活動	
        EMERGENCY,      //緊急事件		
        ONE_WEEK,       //一週活動		
        TWO_WEEK,       //二週活動		
        END_ARRIVAL,    //有意義結束流程剩餘時間
        ENDLESS,        //無限塔(不做活動切換額外的獨立活動)				
        BLUE_EVENT,     //藍色犬田副本(不做活動切換額外的獨立活動)
        MULTI_COWORK,   //多人傷害最大(不做活動切換額外的獨立活動)
        MULTI_COMPETITION,//多人競技活動(不做活動切換額外的獨立活動)
        MAX
    }

    /// <summary>
    /// 故事關卡種類
    /// </summary>
    public enum STORY_STAGE_TYPE
    {
        NONE = 0,
        STAGE_1, //一般故事關卡
        STAGE_2, //困難故事關卡
    }

    /// <summary>
    /// 課金點類型
    /// </summary>
    public enum PURCHASE_TYPE
    {
        NORMAL = 0, //一般
        FAVORABLE_1,//首購1
        FAVORABLE_2,//再購1
        FAVORABLE_3,//首購2
        MAX,
    }

    /// <summary>
    /// 商店購買項目
    /// </summary>
    public enum IAP_TYPE
    {
        /// <summary>
        /// IAP_1 has the value 0, so the number in each name is its value plus one.
        /// </summary>
        IAP_1 = 0,
        IAP_2,
        IAP_3,
        IAP_4,
        IAP_5,
        IAP_6,
        IAP_7,
        IAP_8,
        IAP_9,
        MAX
    }

    /// <summary>
    /// 商店金幣類型
    /// </summary>
    public enum STORE_COIN_TYPE
    {
        NONE = 0,
        /// <summary>
        /// ONE is 1 because NONE takes 0, unlike IAP_TYPE, where the first item is 0.
        /// </summary>
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        MAX
    }

    /// <summary>
    /// 抽取儲存庫類型
    /// </summary>
    public enum GACHA_TYPE
    {
        /// <summary>
        /// 交友抽取
        /// </summary>
        FRIEND_GACHA=0,
        /// <summary>
        /// 高機率稀有度
        /// </summary>
        HIGH_RARE_GACHA,
        /// <summary>
        /// 特殊抽取方式
        /// </summary>
        SPECIAL_GACHA,
        /// <summary>
        /// 第一夥伴初期抽取
        /// </summary>
        FIRST_GACHA,
        /// <summary>
        /// MAX here is 4, the number of gacha pools.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// 競技場模式類型
    /// </summary>
    public enum COMPETE_MODE_TYPE
    {
        NORMAL,     //一般角逐
        HOLD,      //抵抗陷阱
        WISDOM,    //智慧占領
        STORM,       //暴風追擊
        SURMOUNT,       //超越極限

        /// <summary>
        /// Members have no explicit values, so NORMAL is 0 and MAX is 5.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// 陷阱類型
    /// </summary>
    public enum TRAP_TYPE
    {
        /// <summary>
        /// BUSH is fixed at 0, and MIST and BLACK_HOLE follow as 1 and 2.
        /// </summary>
        BUSH = 0,       //草叢
        MIST,           //迷霧
        BLACK_HOLE,     //黑洞
        MAX
    }

    /// <summary>
    /// 角色進化階段類型
    /// </summary>
    public enum EVOMODE_TYPE
    {
        /// <summary>
        /// MODE_n has the value n - 1, and MAX is 3, which makes it the number of evolution stages.
        /// </summary>
        MODE_1 = 0,
        MODE_2 = 1,
        MODE_3 = 2,
        MAX = 3,
    }

    /// <summary>
    /// 成就類型
    /// </summary>
    public enum ACHIEVEMENT_TYPE
    {
        /// <summary>
        /// NONE is fixed at 0 and the rest count up from it.
        /// </summary>
        NONE = 0,
        LEVEL,  //等級 
        LOGIN,  //登入
        STAGE,  //關卡
        SPECIAL,//活動
        INVITECODE, //分享 shareInfo 邀請碼
        HIDE,   //隱藏成就
        MAX
    }

    /// <summary>
    /// 成就的獎勵類型
    /// </summary>
    public enum ACHIEVEMENT_REWARD
    {
        /// <summary>
        /// NONE is not numbered explicitly here but still takes 0, like in the P1 to P3 enums
        /// below.
        /// </summary>
        NONE,
        COIN_GEM,
        ROLE,
        BEHAVIOR,
        MAX
    }

    /// <summary>
    /// 成就的獎勵配置p1
    /// </summary>
    public enum ACHIEVEMENT_REWARD_P1
    {
        NONE,
        GEM,
        COIN,
        FRIEND,
        MAX
    }
    
    /// <summary>
    /// 成就的獎勵配置p2
    /// </summary>
    public enum ACHIEVEMENT_REWARD_P2
    {
        NONE,
        GOLD_4UP,
        SILVER_1_3,
        MAX
    }

    /// <summary>
    /// 成就的獎勵配置p3
    /// </summary>
    public enum ACHIEVEMENT_REWARD_P3
    {
        NONE,
        EXTEND_BACKBAG_LIMIT,
        EXTEND_FRIEND_LIMIT,
        RECOVER_ENERGY,
        MAX
    }

    /// <summary>
    /// 分享排名獎勵類型
    /// </summary>
    public enum RANK_REWARD
    {
        /// <summary>
        /// NONE is fixed at 0.
        /// </summary>
        NONE = 0,   //無
        COIN_GEM,   //金鑽
        ROLE_COUNT,//角色欄位 
        ROLE_SKILL,//夥伴技
        BEHAVIOR,  //行為
        MAX
    }

    /// <summary>
    /// 成就的達成類型
    /// </summary>
    public enum REACH_ACH
    {
        NONE,       //無
        MONEY,      //金錢
        BEHAVIOR,   //行為
        GACHA,      //抽取
        BATTLE_DATA,//出戰
        BATTLE_MEMBER,//出戰隊伍
        LEADERBOARD,//個人競技
        RANK_EXCHANGE,//分享排行/固定序號
        SELL,       //販賣數量
        MEMBER,     //擁有角色
        MAX
    }    
    
    /// <summary>
    /// 成就的顯示 - 給客戶端判定
    /// </summary>
    public enum ACHIEVEMENT_SHOW
    {
        /// <summary>
        /// HIDE is 0, so a default value hides the achievement.
        /// </summary>
        HIDE,   //隱藏
        SHOW,   //顯示
        ACHIEVEMENT_SUCCESS,   //達成後顯示
        MAX
    }

    /// <summary>
    /// 副本類型
    /// </summary>
    public enum ISLAND_TYPE
    {
        /// <summary>
        /// The members are in order with I999 and I1000 right after I006, so their values are 6 and
        /// 7 and not the numbers in their names.
        /// </summary>
        I001,
        I002,
        I003,
        I004,
        I005,
        I006,
        I999,
        I1000,
        PALACE,
        MAX
    }

    /// <summary>
    /// Login獎勵類型
    /// </summary>
    public enum LOGIN_REWARD_TYPE
    {
        /// <summary>
        /// CONSECUTIVE is fixed at 0, and MONTHLY and TOTAL follow as 1 and 2.
        /// </summary>
        CONSECUTIVE=0, //連續登入獎勵
        MONTHLY        ,//月MonthlyPoint獎勵
        TOTAL          ,//累計Login次數獎勵
        MAX
    }

    /// <summary>
    /// 獎勵循環類型
    /// </summary>
    public enum REWARD_CIRCULATION_TYPE
    {
        /// <summary>
        /// NONE is 0 and means no repeat after the last reward.
        /// </summary>
        NONE = 0,
        LOOP,           //循環
        REPEAT_LAST,    //重複最後一項
    }

    /// <summary>
    /// 信件類型
    /// </summary>
    public enum MAIL_TYPE
    {
        /// <summary>
        /// SYSTEM_MSG is fixed at 0, and the other mail types count up from it.
        /// </summary>
        SYSTEM_MSG=0,       //系統訊息
        SYSTEM_REWARD,      //系統獎勵
        ACHIEVEMENT,        //成就
        SPECIAL_EVENT,      //特殊活動
        REDEEM_CODE,        //兌換碼
        ADS,                //廣告
        LEADERBOARD,        //領區排行
        ASSIST,             //協助
        MAX
    }

    /// <summary>
    /// 系統信件類型
    /// </summary>
    public enum SYSMAIL_TYPE
    {
        NONE = 0,
        GEM,                //通行幣
        COIN,               //交友幣
        FRIEND,             //朋友
        ROLE,               //角色
        EXTEND_BACKBAG_LIMIT,//背包擴充
        EXTEND_FRIEND_LIMIT,//朋友欄位擴充
        RECOVER_ENERGY,     //補充體力
        MAX
    }

    /// <summary>
    /// 信件獎勵種類
    /// </summary>
    public enum REWARD_TYPE
    {
        NONE = 0,
        MONEY = 1,          //金錢(P1: 1 曜石, 2 金幣)
    }

    /// <summary>
    /// 各種獎勵抽取種類
    /// </summary>
    public enum ADS_REWARD_TYPE
    {
        /// <summary>
        /// The reward amounts are only in the names and comments; the values are positions from 0,
        /// so a new reward should go at the end.
        /// </summary>
        ADS_REWARD_GEM_3 = 0,   //3顆金鑽
        ADS_REWARD_COIN_1000,   //1000金幣
        ADS_REWARD_ENERGY,      //體力
        ADS_REWARD_BACKBAG,     //背包
        ADS_REWARD_FRIEND,      //朋友欄位
        ADS_REWARD_GEM_10,      //10顆金鑽
        ADS_REWARD_COIN_5000,   //5000金幣
        ADS_REWARD_COIN_10000,  //10000金幣
        ADS_REWARD_GEM_20,      //20顆金鑽
        ADS_REWARD_SOLDIER,     //菜鳥隊長
        ADS_REWARD_MINISTER,    //中堅隊長
        ADS_REWARD_KING,        //王牌隊長
        ADS_REWAED_CONTINUE,    //廣告完成獎勵
        MAX
    }

    /// <summary>
    /// 廣告類型
    /// </summary>
    public enum ADS_TYPE
    {
        /// <summary>
        /// FINISH is 0, so a default value counts as a watched ad.
        /// </summary>
        FINISH, //觀看並完成
        SKIP,   //略過
        FAIL,    //失敗
        MAX
    }

    /// <summary>
    /// 協助類型
    /// </summary>
    public enum ASSIST_TYPE
    {
        NONE = 0,
        ASSIST_ATKUP,       //攻擊力上升
        ASSIST_DEFUP,       //防禦力上升                
        ASSIST_DAMAGE,      //傷害數值上升
        ASSIST_RECOVERY,    //回復數值上升
        MAX

    }

    /// <summary>
    /// 協助步驟
    /// </summary>
    public enum ASSIST_STEP_TYPE
    {
        NONE = 0,
        FIRST,      //還沒送體                
        NEED_GEM,   //已經送予可以宣告                
        /// <summary>
        /// USED_GEM is fixed at 4, which leaves 3 unused; the values are not bit flags and not
        /// consecutive, so no code can assume the steps are in order.
        /// </summary>
        USED_GEM = 4,   //已經使用                  

    }

    /// <summary>
    /// 確認tend-request的暫態
    /// </summary>
    public enum EXCHANGE_TYPE
    {
        /// <summary>
        /// Testing a flag with HasFlag(ITEM_0) is true for every value, so ITEM_0 has to be checked
        /// by equality.
        /// </summary>
        ITEM_0 = 0,
        ITEM_1 = 1 << 0,
        ITEM_2 = 1 << 1,
        ITEM_3 = 1 << 2,
        ITEM_4 = 1 << 3,
        ITEM_5 = 1 << 4,
        ITEM_6 = 1 << 5,
        /// <summary>
        /// ITEM_1 through ITEM_6 are single bits, 1, 2, 4 through 32, so they can be combined with
        /// |; ITEM_0 is the empty set, and MAX is 33 (ITEM_6 + 1), which is the same as ITEM_1 |
        /// ITEM_6 and not a bound.
        /// </summary>
        MAX
    }

    /// <summary>
    /// logo種類
    /// </summary>
    public enum PUBLISH_TYPE
    {
        FENVELIN,     //Fenvelin
        CAPCOM,     //卡普空
        SONY,       //索尼
        SQUARE_ENIX,//史克威爾艾尼克斯
        MAX
    }

    /// <summary>
    /// 支援設備類型
    /// </summary>
    public enum PLATFORM_TYPE
    {
        /// <summary>
        /// NONE is 0, so a PLATFORM_TYPE field that is never set reads as NONE and matches neither
        /// IOS nor ANDRIOD; BOTH is a value of its own and not IOS and ANDRIOD combined as flags.
        /// </summary>
        NONE = 0,
        IOS,        //IOS
        ANDRIOD,    //ANDRIOD
        BOTH,       //THIS ARE BOTH
        MAX
    }

    /// <summary>
    /// 副本類型
    /// </summary>
    public enum LEVEL_TYPE
    {
        /// <summary>
        /// NONE is fixed at 0.
        /// </summary>
        NONE = 0,
        BIGBOSS,        //CG BOSS 
        BOSS,           //BOSS 怪物
        NORMAL,         //一般怪物
        MAX
    }

    /// <summary>
    /// 語系支援類型
    /// </summary>
    public enum LOCALIZATION_TYPE
    {
        /// <summary>
        /// CHT is 0, so a default value selects Traditional Chinese.
        /// </summary>
        CHT,        // 繁體中文
        ENG,        // 英文                
        JPN,        // 日文
        CHS,        // 簡體中文
        MAX
    };

    /// <summary>
    /// Tutorial新手任務類型
    /// </summary>
    public enum TUTORIAL_TYPE
    {
        NONE = 0,
        /// <summary>
        /// TUTORIAL_1 here is 1 because NONE takes 0, while GAME_INITIAL_TYPE.TUTORIAL_1 has a
        /// different number, so the two cannot be cast into each other.
        /// </summary>
        TUTORIAL_1,
        TUTORIAL_2,
        TUTORIAL_3,
        TUTORIAL_4,
        TUTORIAL_5,
        TUTORIAL_6,
        TUTORIAL_7,
        CREATE_ROLE,
        GACHA,
        FINISH,
        MAX
    }

    /// <summary>
    /// 角色顯示層類型
    /// </summary>
    public enum LAYER_TYPE
    {
        /// <summary>
        /// GAMEUI starts at 8 and each later member counts up by one, so BATTLESCENE is 9, BOARD is
        /// 10 and ROLESHOW is 14; inserting a member shifts every value after it.
        /// </summary>
        GAMEUI = 8,     //遊戲選單 
        BATTLESCENE,    //戰鬥場景
        /// <summary>
        /// Unity allows 32 layers, numbered 0 to 31, so this enum can reach at most 31, and any
        /// number used here has to match a layer index that exists.
        /// </summary>
        BOARD,          //盤面符號：把它拉在角色上方是因為有特別把圖移上去，還有面板是底圖，凍結、濕濘、雲在上方，避免降低畫面可看度暫移面板圖，移動時確保移動符號在圖層上的最上方 
        PLAYER,         //角色                
        ENEMY,          //魔王           
        EFFECT,         //攻擊(包含傷害數字)/死亡/生成/出場消失/技能被動發動/spcial時間在臉上的效果                
        /// <summary>
        /// ROLESHOW is the last member and there is no MAX, so this enum has no count member.
        /// </summary>
        ROLESHOW,       //角色秀角色
    };

    /// <summary>
    /// 連線狀態
    /// </summary>
    public enum ONLINE_TYPE
    {
        /// <summary>
        /// WAIT_CONNECT is 0, the state before any connection attempt.
        /// </summary>
        WAIT_CONNECT = 0,   //等待連線
        CONNECT,            //連線中
        DISCONNECT,         //斷線
        MAX
    }

    /// <summary>
    /// 掉落物類型
    /// </summary>
    public enum DROP_ITEM_TYPE
    {
        NONE = 0,
        ROLE,           //角色
        MONEY,          //金錢
        MAX
    }

    /// <summary>
    /// 角色被動動作
    /// </summary>
    public enum ROLE_PASSIVE_ACTION
    {
        NONE = 0,
        ATTACK,         //攻擊
        RECOVER,        //回復
        SYMBOL,         //符號
        SPECIAL,        //特殊
        SKILL,          //技能
    }

    /// <summary>
    /// 角色被動防禦選項
    /// </summary>
    public enum ROLE_PASSIVE_DEFENSE_OPTION
    {
        NONE = 0,
        NOT_IGNORE,     //不無視防禦
        IGNORE,         //無視防禦
    }

    /// <summary>
    /// 角色被動敵人數量
    /// </summary>
    public enum ROLE_PASSIVE_ENEMY_COUNT
    {
        NONE = 0,
        ALL,            //全體
        RANDOM_SINGLE,  //隨機單體
        LOCK_OR_RANDOM, //鎖定或隨機
    }

    /// <summary>
    /// 角色被動數值基準
    /// </summary>
    public enum ROLE_PASSIVE_NUMBER_BASE
    {
        NONE = 0,
        ATTACK,         //攻擊力
        FIXED,          //固定值
        MAX_HP,         //最大生命
        ACCU_ATTACK,    //累積攻擊
        SKILL_MINUS_HP, //技能扣除生命
    }

    /// <summary>
    /// 角色被動技能選項
    /// </summary>
    public enum ROLE_PASSIVE_SKILL_OPTION
    {
        NONE = 0,
        ATK,            //攻擊力
        FIXEDVALUE,     //固定值
        HP_MAX,         //最大生命
        HP,             //生命
        HP_DOWN_MAX,    //扣除最大生命
        HP_DOWN_FIXED,  //扣除固定生命
    }

    /// <summary>
    /// 角色被動特殊動作
    /// </summary>
    public enum ROLE_PASSIVE_SPECIAL_ACTION
    {
        NONE = 0,
        SKILLCD,        //技能冷卻
        ROUNDCD,        //回合冷卻
    }

    /// <summary>
    /// 角色被動特殊選項
    /// </summary>
    public enum ROLE_PASSIVE_SPECIAL_OPTION
    {
        NONE = 0,
        VALUE_1,
        VALUE_2,
    }

    /// <summary>
    /// 角色被動符號動作
    /// </summary>
    public enum ROLE_PASSIVE_SYMBOL_ACTION
    {
        NONE = 0,
        GENERATE,       //生成
    }

    /// <summary>
    /// 音效分類
    /// </summary>
    public enum SOUND_TYPE
    {
        /// <summary>
        /// COMMON is fixed at 0.
        /// </summary>
        COMMON = 0,     //共用
        BATTLE,         //戰鬥
        SCENARIO,       //劇情
        MAX
    }

    /// <summary>
    /// 背景音樂
    /// </summary>
    public enum BGM_TYPE
    {
        /// <summary>
        /// The names follow group digits and a running number, but the values are just positions
        /// from 0; inserting a track shifts every later value and changes anything stored by
        /// number.
        /// </summary>
        BGM01001 = 0,
        BGM01002,
        BGM01003,
        BGM02001,
        BGM02002,
        BGM02003,
        BGM02004,
        BGM02005,
        BGM03001,
        BGM03002,
        BGM03003,
        BGM03004,
        BGM03005,
        BGM03006,
        BGM03007,
        BGM03008,
        MAX
    }

    /// <summary>
    /// 音效
    /// </summary>
    public enum SE_TYPE
    {
        /// <summary>
        /// Like BGM_TYPE, these values are list positions from 0; a new effect has to go at the end
        /// of its group or after MAX, or every later stored number shifts.
        /// </summary>
        SE01001 = 0,
        SE01002,
        SE01003,
        SE01004,
        SE01005,
        SE01006,
        SE01007,
        SE01008,
        SE01009,
        SE01010,
        SE01011,
        SE01012,
        SE01013,
        SE01014,
        SE01015,
        SE01016,
        SE01017,
        SE02001,
        SE02002,
        SE02003,
        SE02004,
        SE02005,
        SE02006,
        SE02007,
        SE02008,
        SE02009,
        SE02010,
        SE02011,
        SE02012,
        SE02013,
        SE02014,
        SE02015,
        SE02016,
        SE02017,
        SE02018,
        SE02019,
        SE02020,
        SE02021,
        SE02022,
        SE02023,
        SE02024,
        SE02025,
        SE02026,
        SE02027,
        SE02028,
        SE02029,
        SE02030,
        SE02031,
        SE02032,
        SE02033,
        SE02034,
        SE02035,
        SE02036,
        SE02037,
        SE02038,
        SE02039,
        SE02040,
        SE02041,
        SE02042,
        SE02043,
        SE02044,
        SE02045,
        SE02046,
        SE02047,
        SE02048,
        SE02049,
        SE02050,
        SE02051,
        SE02052,
        SE02053,
        SE02054,
        SE02055,
        SE02056,
        SE03001,
        SE03002,
        SE03003,
        MAX
    }
}
