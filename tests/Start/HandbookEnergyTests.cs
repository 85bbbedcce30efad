// The role handbook and the energy refill offer played through the host (data/seed/energy.json): energy.play opens the
// handbook (the got roles with head and number, a held cell's role card, BACK, the options after it) and refills the energy
// of a stage card's offer for gems; energy-broke.play, the player with one gem, is refused with the NEED_DIAMOND warning.
using System.Collections.Generic;
using Xunit;

namespace Start.Tests
{
    public class EnergyServers : SeededServers
    {
        public EnergyServers() : base("energy.json")
        {
        }
    }

    public class HandbookEnergyTests : IClassFixture<EnergyServers>
    {
        private readonly EnergyServers m_Servers;

        public HandbookEnergyTests(EnergyServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void TheHandbookListsTheGotRolesAndTheStageCardRefillsTheEnergyForGemsOrAsksForGems()
        {
            List<List<string>> shows = SeededServers.Shows(m_Servers.Play(SeededServers.Lines("energy.play")));
            Assert.Contains(shows[0], l => l.EndsWith("Village(Clone)/TopBaner/BanerText: Role handbook"));
            Assert.Contains(shows[0], l => l.EndsWith("RoleManualPanel(Clone)/Panel/Role(Clone)/Frame/Label: No. 004"));
            Assert.Contains(shows[0], l => l.EndsWith("RoleManualPanel(Clone)/Panel/Role(Clone)/Frame/Head: R0004"));
            Assert.Equal(2, shows[0].FindAll(l => l.EndsWith("RoleManualPanel(Clone)/Panel/Role(Clone)/Empty: ")).Count);
            Assert.Contains(shows[1], l => l.EndsWith("RoleInfo(Clone)/RoleName: Tide Archer"));
            Assert.Contains(shows[2], l => l.EndsWith("Village(Clone)/TopBaner/BanerText: Picture center"));
            Assert.Contains(shows[2], l => l.EndsWith("GameSetting(Clone)/SettingOK: SettingOK"));
            Assert.Contains(shows[3], l => l.EndsWith("EnergyWarning(Clone)/STAMINA_FULL_MSG: Refill your energy to full?"));
            Assert.Contains(shows[4], l => l.EndsWith("WarningUI(Clone)/Information: Your energy is full."));
            Assert.Contains(shows[4], l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: [FFFF00]25[-]/23"));
            Assert.Contains(shows[4], l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 63"));
            // No other player than the friend Broke: the system friend (an adventurer) answers, the friend follows.
            Assert.Contains(shows[6], l => l.EndsWith("FriendGroup/Friend/FriendType: 冒險者"));
            Assert.Contains(shows[6], l => l.EndsWith("FriendGroup/Friend(Clone)/FriendName: Broke"));
            Assert.Matches("\"Name\": \"Seeded\",[^}]*\"Energy\": 25,[^}]*\"Gems\": 63,", m_Servers.Store());

            shows = SeededServers.Shows(m_Servers.PlayAs("broke-device", SeededServers.Lines("energy-broke.play")));
            Assert.Contains(shows[0], l => l.EndsWith("WarningUI(Clone)/Title: Not enough gems"));
            Assert.Contains(shows[0], l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: 2/23"));
            Assert.Matches("\"Name\": \"Broke\",[^}]*\"Energy\": 2,[^}]*\"Gems\": 1,", m_Servers.Store());
        }
    }
}
