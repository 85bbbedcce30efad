// Stand-in game server's answers for the store and the ad rewards: each purchase the game makes with gems is stored as the game's own
// client took it (the prices and amounts of TFenvelinCloudData, the game's server settings, linked into this program), and an ad gets
// its TSSend_Ads from the request.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj).
#if T2048_GAME_SERVER
using System;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        // TGlobalEnum values the store and ad requests carry and the ad reply sends.
        private const int GACHA_FRIEND = 0, GACHA_HIGH_RARE = 1;
        private const int COIN_ONE = 1, COIN_TWO = 2, COIN_THREE = 3, COIN_FOUR = 4, COIN_FIVE = 5;
        private const int ADS_FINISH = 0;
        private const int SYSMAIL_NONE = 0;
        private const int ADS_REWARD_CONTINUE = 12, ADS_REWARD_MAX = 13;

        // The price of count draws of the gacha type, as TGachaUI.Gacha takes it.
        private static void PayGacha(Player p, int gachaType, int count)
        {
            if (gachaType == GACHA_FRIEND)
            {
                p.FriendPoint -= TFenvelinCloudData.FRIEND_GACHA_POINT * count;
            }
            else if (gachaType == GACHA_HIGH_RARE)
            {
                p.Gems -= TFenvelinCloudData.GEM_GACHA_POINT * count;
            }
        }

        // Coin type, bonus: the tier's gems are paid and its coins (and the bonus the game shows) added, as TStoreBuyCoinCheckUI does.
        private static void BuyCoin(Request r, Context c)
        {
            int type = r.I();
            int plus = r.I();
            int[] gems = { 0, TFenvelinCloudData.USE_GEM_ITEM_1, TFenvelinCloudData.USE_GEM_ITEM_2, TFenvelinCloudData.USE_GEM_ITEM_3,
                TFenvelinCloudData.USE_GEM_ITEM_4, TFenvelinCloudData.USE_GEM_ITEM_5 };
            int[] coins = { 0, TFenvelinCloudData.COIN_ITEM_1, TFenvelinCloudData.COIN_ITEM_2, TFenvelinCloudData.COIN_ITEM_3,
                TFenvelinCloudData.COIN_ITEM_4, TFenvelinCloudData.COIN_ITEM_5 };
            if (type < COIN_ONE || type > COIN_FIVE)
            {
                return;
            }
            c.Player.Gems -= gems[type];
            c.Player.Coins += coins[type] + plus;
        }

        // The energy is refilled by the player's maximum and its timers cleared, as TStoreCheckUI (and TEnergyWarning) does.
        private static void EnergyRecover(Request r, Context c)
        {
            Player p = c.Player;
            p.Gems -= TFenvelinCloudData.ENERGY_GEM;
            p.Energy += p.MaxEnergy;
            p.EnergyUseTime = 0;
            p.EnergyRecoverTime = 0;
        }

        // Ten more backpack slots (the store's and TBagsFullUI's "more slots"), and five more friend slots (the store's and
        // TFriendFullWarning's), paid in gems as the game takes them.
        private static void AddBags(Request r, Context c)
        {
            c.Player.Gems -= TFenvelinCloudData.BACKBAG_EXPAND_GEM;
            c.Player.MonsterLimit += TFenvelinCloudData.GEM_GET_BACKBACK_LIMIT * TFenvelinCloudData.BUY_BACKPACK_BASE;
        }

        private static void AddFrindSlot(Request r, Context c)
        {
            c.Player.Gems -= TFenvelinCloudData.FRIEND_EXPAND_GEM;
            c.Player.FriendLimit += TFenvelinCloudData.GEM_GET_FRIEND_LIMIT;
        }

        // Ad type (finish, skip, fail): an ad not watched to its end gets no reward; one watched after a game over gets the continue.
        // No ad reward table is kept here, so a watched ad after a result gets none either.
        private static void Ads(Request r, Context c, bool gameOver)
        {
            int type = r.I();
            bool continues = type == ADS_FINISH && gameOver;
            c.Send(new TSSend_Ads().I(SYSMAIL_NONE).I(0).B(continues ? ADS_REWARD_CONTINUE : ADS_REWARD_MAX).S(string.Empty));
            Console.WriteLine("[game] ad (type " + type + (gameOver ? ", game over" : ", result") + "): " + (continues ? "the battle continues" : "no reward"));
        }
    }
}
#endif
