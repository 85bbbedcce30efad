// A new player's tutorials played by their script (data/seed/tutorial.play, a new device on an empty store) through the host, and
// what the game server keeps of them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Start.Tests
{
    // The servers for the new player: the seeded store holds only another device's player.
    public class TutorialServers : SeededServers
    {
        public TutorialServers()
        {
            MaxSeconds = 600;
        }
    }

    public class TutorialTests : IClassFixture<TutorialServers>
    {
        private readonly TutorialServers m_Servers;

        public TutorialTests(TutorialServers servers)
        {
            m_Servers = servers;
        }

        // Tutorial 1's battle, tutorial 2's power up (a rare material asks first), evolution, team and adventure, tutorial 3's battle, the create role (an
        // empty name refused and nothing sent), tutorial 4's mail and first gacha: FINISH on both sides, and the next start goes
        // to the main menu.
        [Fact]
        public void ANewPlayerPlaysEveryTutorialToTheEnd()
        {
            List<string> log = m_Servers.PlayAs("tutorial-new", SeededServers.Lines("tutorial.play"));

            Assert.Contains("victory from generate", log);
            Assert.Contains("label  Managers/MaskUI/WarningUI(Clone)/Information: A rare partner will be used up. Power up?", log);
            Assert.Contains("[Action End]--TSSend_PowerUp", log);
            Assert.Contains("label  TSystem/GameUISystem/RoleInfo(Clone)/RoleName: Flame Lord", log);
            Assert.Contains("[T2048Host] module SCENARIO entered", log);
            Assert.Contains(GachaPlay.ShowWith(log, "WarningUI(Clone)/Title: Team name"), l => l.EndsWith("WarningUI(Clone)/Information: A name has 1 to 8 characters."));
            Assert.Single(log, l => l == "[Action End]--TSSend_CreateRole");
            Assert.Contains("[T2048Host] start-up step GACHA", log);
            Assert.Contains(log, l => l.StartsWith("label  GachaEffect2(Clone)/FirstGachaCheck/Info: 確定選擇"));
            Assert.DoesNotContain(SeededServers.LastShow(log), l => l.Contains("Tutorial4(Clone)"));
            JsonElement player = JsonDocument.Parse(m_Servers.Store()).RootElement.EnumerateArray().First(p => p.GetProperty("UDID").GetString() == "tutorial-new");
            Assert.Equal(10, player.GetProperty("Tutorial").GetInt32());
            Assert.Equal("Hero", player.GetProperty("Name").GetString());
            Assert.Equal(0, player.GetProperty("Mails").GetArrayLength());
            List<string> roles = player.GetProperty("Members").EnumerateArray().Select(m => m.GetProperty("RoleID").GetString()).ToList();
            Assert.Contains("R0006", roles);
            Assert.Contains("M02030004", roles);

            List<string> again = m_Servers.PlayAs("tutorial-new", "wait module MAINMENU", "wait BulletinUI(Clone)/OK", "tap BulletinUI(Clone)/OK", "wait 1");
            Assert.Contains("[T2048Host] start-up step MAIN_MENU", again);
            Assert.DoesNotContain(again, l => l.Contains("module BATTLE") || l.Contains("start-up step TUTORIAL") || l.Contains("module CREATE_ROLE"));
        }
    }
}
