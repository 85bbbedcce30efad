// The team and the backpack played from the main menu by their scripts (data/seed/team.play, data/seed/team-backbag.play), the store
// seeded with data/seed/team.json: a player whose tutorial is finished, with ten members over a limit of eight.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Start.Tests
{
    public class TeamServers : SeededServers
    {
        /// <summary>
        /// The base constructor is given team.json, so this fixture starts from the team seed
        /// rather than the default players.
        /// </summary>
        public TeamServers() : base("team.json")
        {
        }

        public List<string> PlayFile(string name)
        {
            return Play(Lines(name));
        }

        // The lines of the log's n-th `show` (from 1).
        public static List<string> Show(List<string> log, int n)
        {
            return Shows(log)[n - 1];
        }
    }

    public class TeamTests : IClassFixture<TeamServers>
    {
        private readonly TeamServers m_Servers;

        public TeamTests(TeamServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void TeamIsSwitchedAndEditedAndTheOfferRoleChanged()
        {
            // TeamTests and BackbagTests each get their own TeamServers from xUnit, so the two
            // scripts do not share a store.
            List<string> log = m_Servers.PlayFile("team.play");

            // The first show has the refusal to leave a team without a leader.
            Assert.Contains(TeamServers.Show(log, 1), l => l.EndsWith("WarningUI(Clone)/Information: A team needs a leader."));
            Assert.Contains(TeamServers.Show(log, 2), l => l.EndsWith("Team(Clone)/MemberSwitch/TargetMember/MemberName: Leaf Guard"));
            Assert.Contains(TeamServers.Show(log, 3), l => l.EndsWith("Team(Clone)/CENTER/Leader/HeadRoot/HeadPic: R0003"));
            // Removed in the multi select, the leader's slot is cleared in the centre group that shows team 2.
            Assert.Contains(TeamServers.Show(log, 4), l => l.EndsWith("Team(Clone)/CENTER/Leader/Level: "));
            Assert.Contains(TeamServers.Show(log, 5), l => l.EndsWith("Team(Clone)/CENTER/Member2/HeadRoot/HeadPic: R0004"));
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("MAINMENU(Clone)/OfferRoleHead: R0002"));
            // Spaces and line breaks are removed so the checks do not depend on how the store is
            // formatted. This also removes spaces inside string values.
            string store = m_Servers.Store().Replace(" ", string.Empty).Replace("\n", string.Empty);
            Assert.Contains("\"SelectTeam\":1,", store);
            Assert.Contains("\"OfferSN\":2,", store);
            // Only the start of the stored Teams array is checked.
            Assert.Contains("\"Teams\":[1,2,3,4,3,4,-1,", store);
        }
    }

    public class BackbagTests : IClassFixture<TeamServers>
    {
        private readonly TeamServers m_Servers;

        public BackbagTests(TeamServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void BackpackBuysSlotsLocksSellsPowersUpEvolvesSortsAndFiltersAndKeepsItAfterARestart()
        {
            List<string> log = m_Servers.PlayFile("team-backbag.play");

            // With ten members over a limit of eight, opening the backpack shows the full-bag
            // warning with the limit.
            Assert.Contains(TeamServers.Show(log, 1), l => l.EndsWith("BagsFullWarning(Clone)/MaxCount: 8"));
            Assert.Contains(TeamServers.Show(log, 2), l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 63"));
            Assert.Contains(TeamServers.Show(log, 3), l => l.EndsWith("RoleInfo(Clone)/Lock: RoleInfo_LockOn"));
            // Two members are selected for sale out of the ten.
            Assert.Contains(TeamServers.Show(log, 4), l => l.EndsWith("Backbag(Clone)/SellCountLabel: 2 / 10"));
            Assert.Contains(TeamServers.Show(log, 5), l => l.EndsWith("WarningUI(Clone)/Information: Coins got: 400"));
            Assert.Contains(TeamServers.Show(log, 6), l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 1400"));
            // The power-up in the seventh show is refused for lack of coins. The checks on the
            // ninth show then find it done.
            Assert.Contains(TeamServers.Show(log, 7), l => l.EndsWith("WarningUI(Clone)/Information: Not enough coins to power up."));
            List<string> poweredUp = TeamServers.Show(log, 9);
            Assert.Contains(poweredUp, l => l.EndsWith("PowerUpScript/CurrentLevel: 2/30"));
            Assert.Contains(poweredUp, l => l.EndsWith("PowerUpScript/TotalExp: 150"));
            Assert.Contains(poweredUp, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 1300"));
            List<string> evolved = TeamServers.Show(log, 12);
            Assert.Contains(evolved, l => l.EndsWith("RoleInfo(Clone)/RoleName: Slime King"));
            Assert.Contains(evolved, l => l.EndsWith("RoleInfo(Clone)/Level: 1"));
            Assert.Contains(TeamServers.Show(log, 14), l => l.EndsWith("Backbag(Clone)/SortText: 稀有度"));
            // Takes only the head lines of the backpack tiles, in screen order.
            List<string> sorted = TeamServers.Show(log, 14).Where(l => l.Contains("MonsterGroup/Tile") && l.Contains("/Head: ")).ToList();
            // Substring(l.Length - 5) keeps the last five characters, so "…/Head: R0005" becomes
            // "R0005". This relies on role IDs being five characters long.
            Assert.Equal(new[] { "R0001", "R0002", "R0003", "R0005", "R0005", "R0004" }, sorted.Select(l => l.Substring(l.Length - 5)));
            List<string> filtered = SeededServers.LastShow(log).Where(l => l.Contains("MonsterGroup/Tile") && l.Contains("/Head: ")).ToList();
            Assert.Equal(new[] { "R0002", "R0004" }, filtered.Select(l => l.Substring(l.Length - 5)));

            // After a restart: the slots bought, the gems paid, the sold and eaten members gone, the evolved member as shown.
            List<string> again = m_Servers.Play("wait module MAINMENU", "wait BulletinUI(Clone)/Source(Clone)", "tap BulletinUI(Clone)/OK", "wait 1",
                "tap BACKBAG", "wait MonsterGroup/Tile", "wait 1", "show");
            List<string> backpack = SeededServers.LastShow(again);
            Assert.DoesNotContain(backpack, l => l.Contains("BagsFullWarning"));
            Assert.Contains(backpack, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 63"));
            // The coins shown after the restart are 800, while the ninth show had 1300.
            Assert.Contains(backpack, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 800"));
            // The list keeps its sort by rarity (the device's saved choice).
            Assert.Equal(new[] { "R0001", "R0002", "R0003", "R0005", "R0005", "R0004" },
                backpack.Where(l => l.Contains("MonsterGroup/Tile") && l.Contains("/Head: ")).Select(l => l.Substring(l.Length - 5)));
            // The text after ": " is taken, so "…/Level: Lv. 2" becomes "Lv. 2". The second tile
            // is the powered-up member.
            Assert.Equal(new[] { "Lv. 1", "Lv. 2", "Lv. 1", "Lv. 1", "Lv. 1", "Lv. 1" },
                backpack.Where(l => l.Contains("MonsterGroup/Tile") && l.Contains("/Level: ")).Select(l => l.Substring(l.IndexOf(": ") + 2)));
            string store = m_Servers.Store().Replace(" ", string.Empty).Replace("\n", string.Empty);
            // The bought slots are kept in the stored MonsterLimit.
            Assert.Contains("\"MonsterLimit\":18,", store);
            Assert.Contains("{\"SN\":5,\"RoleID\":\"R0005\",\"Exp\":0,", store);
            // The member with SN 2 keeps the 150 exp from its power-up.
            Assert.Contains("{\"SN\":2,\"RoleID\":\"R0002\",\"Exp\":150,\"Status\":1,", store);
            // The members with SN 6 and SN 9 are absent from the store.
            Assert.DoesNotContain("\"SN\":6,", store);
            Assert.DoesNotContain("\"SN\":9,", store);
        }
    }
}
