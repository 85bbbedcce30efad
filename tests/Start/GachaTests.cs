// The gacha and the store played by their scripts (data/seed/gacha.play, data/seed/store.play) through the host, and what the game
// server keeps of them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Start.Tests
{
    // The store seeded with data/seed/gacha.json: a finished player with 110 gems and 240 friend points.
    public class GachaServers : SeededServers
    {
        public GachaServers() : base("gacha.json")
        {
        }
    }

    internal static class GachaPlay
    {
        // The seeded player as the game server saved it.
        public static JsonElement Player(SeededServers servers)
        {
            // The store's JSON root is an array of players, and the seeded one is its first
            // element.
            return JsonDocument.Parse(servers.Store()).RootElement[0];
        }

        // The show that holds a line ending with `end`.
        public static List<string> ShowWith(List<string> log, string end)
        {
            // FirstOrDefault gives null when no show matches, and the assertion then prints the
            // whole log.
            List<string> show = SeededServers.Shows(log).FirstOrDefault(s => s.Any(l => l.EndsWith(end)));
            Assert.True(show != null, "no show with " + end + "\n" + string.Join("\n", log));
            return show;
        }
    }

    public class GachaTests : IClassFixture<GachaServers>
    {
        private readonly GachaServers m_Servers;

        public GachaTests(GachaServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void SingleMultiAndFriendDrawsArePaidAndKeptAndTheSpentGemsAskForMore()
        {
            // A single draw takes the gems from 110 to 100 and a ten-role draw takes them to 0. A
            // further gem draw is refused, and a friend draw takes the points from 240 to 40.
            List<string> log = m_Servers.Play(SeededServers.Lines("gacha.play"));

            Assert.Contains(GachaPlay.ShowWith(log, "HighRareGacha/GachaValueLabel: Gems: 100 pt"), l => l.Contains("GachaEffect2(Clone)/RoleHeadModeRoot/Head0/HeadPic: R"));
            List<string> multi = GachaPlay.ShowWith(log, "HighRareGacha/GachaValueLabel: Gems: 0 pt");
            // Head0 to Head9 are the ten roles of the multi draw.
            Assert.Contains(multi, l => l.Contains("GachaEffect2(Clone)/RoleHeadModeRoot/Head9/HeadPic: R"));
            Assert.Contains(GachaPlay.ShowWith(log, "WarningUI(Clone)/Title: Not enough gems"), l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 0"));
            // LastShow is the final picture, taken after the friend draw.
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("FriendGacha/GachaValueLabel: Friend points: 40 pt"));

            JsonElement player = GachaPlay.Player(m_Servers);
            Assert.Equal(0, player.GetProperty("Gems").GetInt32());
            Assert.Equal(40, player.GetProperty("FriendPoint").GetInt32());
            // The 4 members the player starts with, plus one from the single draw, ten from the
            // multi draw and one from the friend draw.
            Assert.Equal(4 + 1 + 10 + 1, player.GetProperty("Members").GetArrayLength());
        }
    }

    public class StoreTests : IClassFixture<SeededServers>
    {
        private readonly SeededServers m_Servers;

        public StoreTests(SeededServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void RefusedGemPurchaseChangesNothingWhileCoinsSlotsAndEnergyAreBoughtAndKept()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("store.play"));

            // The refused purchase is logged, and the warning's picture still shows 65 gems.
            Assert.Contains(log, l => l.Contains("Purchase not paid"));
            Assert.Contains(GachaPlay.ShowWith(log, "WarningUI(Clone)/Information: The purchase was not completed."),
                l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 65"));
            Assert.Contains(GachaPlay.ShowWith(log, "StoreSuccessCheckUI(Clone)/Content: Backpack slots: 60"), l => l.EndsWith("PlayerCoins: 9321"));
            Assert.Contains(log, l => l.EndsWith("StoreSuccessCheckUI(Clone)/Content: Friend slots: 25"));
            // The stored energy of 17 + 23 shows here as 40 over a maximum of 23, in yellow,
            // beside the warning that energy is already full.
            Assert.Contains(GachaPlay.ShowWith(log, "StoreWarningCheckUI(Clone)/Content: Your energy is already full."), l => l.EndsWith("PlayerEnergy: [FFFF00]40[-]/23"));
            List<string> feedback = GachaPlay.ShowWith(log, "StoreFeedbackUI(Clone)/Board/Tier/Price: 100 gems bought");
            Assert.Contains(feedback, l => l.EndsWith("Board/Tier(Clone)/FeedbackStone: X 80"));

            JsonElement player = GachaPlay.Player(m_Servers);
            // Four gem spends of 1, 2, 1 and 2 from the 65 the refused purchase left untouched, 59
            // in all.
            Assert.Equal(65 - 1 - 2 - 1 - 2, player.GetProperty("Gems").GetInt32());
            // 4321 + 5000 = 9321, the coins the slot picture shows.
            Assert.Equal(4321 + 5000, player.GetProperty("Coins").GetInt32());
            Assert.Equal(60, player.GetProperty("MonsterLimit").GetInt32());
            Assert.Equal(25, player.GetProperty("FriendLimit").GetInt32());
            Assert.Equal(17 + 23, player.GetProperty("Energy").GetInt32());
        }
    }

    // The store seeded with data/seed/battle.json, for a whole battle before the ad.
    public class AdsServers : SeededServers
    {
        public AdsServers() : base("battle.json")
        {
            // A MaxSeconds of 240 for a play that fights a whole battle before the ad.
            MaxSeconds = 240;
        }
    }

    public class AdsTests : IClassFixture<AdsServers>
    {
        private readonly AdsServers m_Servers;

        public AdsTests(AdsServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void FailedAdAfterAWonBattleIsAnsweredWithNoRewardAndThePauseSchedulesTheEnergyNotification()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("ads.play"));

            // The end of the TSSend_Ads handler in the log; the later checks search from this
            // index.
            int answered = log.IndexOf("[Action End]--TSSend_Ads");
            Assert.True(answered > 0, string.Join("\n", log));
            List<string> reward = GachaPlay.ShowWith(log, "AdsCheckUI(Clone)/RewardBoard/Icon: ");
            // The reward picture has no CheckBoard line, so no reward was shown.
            Assert.DoesNotContain(reward, l => l.Contains("CheckBoard"));
            // FindIndex gives -1 when no line matches, so this holds only if the menu is entered
            // after the ad reply.
            Assert.True(log.FindIndex(answered, l => l == "[T2048Host] module MAINMENU entered") > answered);
            int pause = log.IndexOf("[OnApplicationPause] : true");
            // Pausing schedules the energy and season notifications, and resuming cancels all 3.
            Assert.Contains(log.Skip(pause), l => l.StartsWith("[notifications] scheduled") && l.EndsWith("Your energy is full: time for a battle! (2 scheduled)"));
            Assert.Contains(log.Skip(pause), l => l.StartsWith("[notifications] scheduled") && l.EndsWith("Season event(2029/1/1 00:00:00 ~ 2029/2/1 00:00:00) / 〝Rune tide〞 is on now! (3 scheduled)"));
            Assert.Contains(log.Skip(log.IndexOf("[OnApplicationPause] : false")), l => l == "[notifications] 3 cancelled");
            // The battle's gem (I001/3's DropDiamond) and no ad reward.
            Assert.Equal(65 + 1, GachaPlay.Player(m_Servers).GetProperty("Gems").GetInt32());
        }
    }
}
