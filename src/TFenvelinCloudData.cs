using UnityEngine;

// <summary>
// <para>Name: TFenvelinCloudData</para>
// <para>Function: server data </para>
// <para>Creation Date: 2014/5/7 </para>
// </summary>
public class TFenvelinCloudData
{
	/// <summary>
	/// Server-side economy settings; each value is a static field that can be changed at runtime.
	/// </summary>
	public static int FRIEND_GACHA_POINT = 200;       /// need 200 point to exchange one friend gacha 
	public static int GEM_GACHA_POINT    = 10;    /// need 10 point to exchange one gem gacha 
	public static int POWERUP_NEED_COST_FACTOR = 100;
	public static int BATTLE_CONTINUE_GEM = 2;
    public static int STAGE_STAMINA = 1000;  ///< only 1000 can battle in a charater
    public static int LEVEL_UP_BOOST_RATE = 200; ///< exp boost rate
    public static float LEVEL_UP_BOOST_POWER = 1.5f;  ///< exp boost rate
	public static float POWERUP_SAME_PROPERTY_BONUS = 1.5f;
	// <summary> Gem consumed when energy is recovered </summary>
	public static int ENERGY_GEM = 2;
	// <summary> Maximum amount of mail </summary>
	public static int MAIL_MAX = 100;
	// <summary> Gem consumed when the backpack is expanded </summary>
	public static int BUY_BACKPACK_BASE = 2;
	public static int BACKBAG_EXPAND_GEM = 2;
	// <summary> Gem consumed when a friend is expanded </summary>
	public static int FRIEND_EXPAND_GEM  = 1; // Gem cost to expand one FRIEND slot (max 200)
	// <summary> Daily Gem earning can be earned from friends limit</summary>
	public static int GEM_GET_FRIEND_LIMIT = 5;
	// <summary> Daily Gem earining can be earned by freeing up room </summary>
	public static int GEM_GET_BACKBACK_LIMIT = 5;
	// <summary> The following is a store item, the amount of gem consumed </summary>
    public static int STORE_ITEM_1 = 2;  
    public static int STORE_ITEM_2 = 4;
    public static int STORE_ITEM_3 = 7;
    public static int STORE_ITEM_4 = 11;
    public static int STORE_ITEM_5 = 18;
    public static int STORE_ITEM_6 = 33;
    public static int STORE_ITEM_7 = 58;
    public static int STORE_ITEM_8 = 128;
    public static int STORE_ITEM_9 = 198;
	// <summary> The following is a store item, the amount of gem produced </summary>
	public static int STORE_ITEM_BONUS1 = 0;  
	public static int STORE_ITEM_BONUS2 = 0;
	public static int STORE_ITEM_BONUS3 = 0;
	public static int STORE_ITEM_BONUS4 = 0;
	public static int STORE_ITEM_BONUS5 = 0;
	public static int STORE_ITEM_BONUS6 = 0;
	public static int STORE_ITEM_BONUS7 = 0;
	public static int STORE_ITEM_BONUS8 = 0;
	public static int STORE_ITEM_BONUS9 = 0;
	// <summary> Store item get in game money </summary>
	public static int USE_GEM_ITEM_1 = 1;
	public static int USE_GEM_ITEM_2 = 2;
	public static int USE_GEM_ITEM_3 = 4;
	public static int USE_GEM_ITEM_4 = 7;
	public static int USE_GEM_ITEM_5 = 13;
	// <summary> Exchange money for the game money </summary>
    public static int COIN_ITEM_1 = 5000;
    public static int COIN_ITEM_2 = 12000;
    public static int COIN_ITEM_3 = 25000;
    public static int COIN_ITEM_4 = 50000;
    public static int COIN_ITEM_5 = 100000;
	// <summary> Exchange money for the game money , bonus</summary>
    public static int COIN_ITEM_BONUS1 = 0;
    public static int COIN_ITEM_BONUS2 = 0;
    public static int COIN_ITEM_BONUS3 = 0;
    public static int COIN_ITEM_BONUS4 = 0;
    public static int COIN_ITEM_BONUS5 = 0;
	// <summary> Favorite for more quantity of Gem free </summary>
	public static int FAVORABLE_GEM_BONUS_1 = 0;
    public static int FAVORABLE_GEM_BONUS_2 = 3;
    public static int FAVORABLE_GEM_BONUS_3 = 10;
	// <summary> bound size </summary>
	public static int BACKBAG_MAX = 1000;
	public static int FRIEND_MAX = 200;
}
