// A new player's tutorials played by their scripts (data/seed/tutorial1.play on a new device; data/seed/tutorial3.play,
// tutorial-create.play and tutorial4.play from a player seeded at tutorial 3) through the host, and what the game server keeps of them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Start.Tests
{
    // The store seeded with data/seed/tutorial3.json: a player on seed-device whose tutorial is at TUTORIAL_3.
    public class TutorialServers : SeededServers
    {
        public TutorialServers() : base("tutorial3.json")
        {
            MaxSeconds = 240;
        }
    }

    public class TutorialTests : IClassFixture<TutorialServers>
    {
        private readonly TutorialServers m_Servers;

        public TutorialTests(TutorialServers servers)
        {
            m_Servers = servers;
        }

        private JsonElement Player(string device)
        {
            return JsonDocument.Parse(m_Servers.Store()).RootElement.EnumerateArray().First(p => p.GetProperty("UDID").GetString() == device);
        }

        // A new account fights tutorial 1 with the preset role and the guide's helper: the guided swipes, the free ones until the
        // second wave, member 0's skill kills it; the victory ends tutorial 1 on both sides and the main menu follows.
        [Fact]
        public void ANewPlayerWinsTutorialOneAndMovesOnToTutorialTwo()
        {
            List<string> log = m_Servers.PlayAs("tutorial-new", GachaPlay.Lines("tutorial1.play"));

            Assert.Contains("victory from generate", log);
            Assert.Contains("[T2048Host] module MAINMENU entered", log);
            JsonElement player = Player("tutorial-new");
            Assert.Equal(2, player.GetProperty("Tutorial").GetInt32());
            Assert.Equal("R0001", player.GetProperty("Members")[0].GetProperty("RoleID").GetString());
        }

        // Tutorial 3's battle is won and its result leads to the create role, which refuses an empty name without sending it and
        // creates the picked role with the typed name; tutorial 4 claims the reward mail and keeps the first draw: FINISH on both
        // sides, and the next start goes to the main menu.
        [Fact]
        public void TutorialThreeTheCreateRoleAndTheFirstGachaFinishTheTutorial()
        {
            List<string> log = m_Servers.Play(GachaPlay.Lines("tutorial3.play").Concat(GachaPlay.Lines("tutorial-create.play"))
                .Concat(GachaPlay.Lines("tutorial4.play")).ToArray());

            Assert.Contains(GachaPlay.ShowWith(log, "WarningUI(Clone)/Title: Team name"), l => l.EndsWith("WarningUI(Clone)/Information: A name has 1 to 8 characters."));
            Assert.Single(log, l => l == "[Action End]--TSSend_CreateRole");
            Assert.Contains("victory from generate", log);
            Assert.Contains("[T2048Host] module CREATE_ROLE entered", log);
            Assert.Contains("[T2048Host] start-up step GACHA", log);
            Assert.Contains(log, l => l.StartsWith("label  GachaEffect2(Clone)/FirstGachaCheck/Info: "));
            Assert.DoesNotContain(SeededServers.LastShow(log), l => l.Contains("Tutorial4(Clone)"));
            JsonElement player = Player("seed-device");
            Assert.Equal(10, player.GetProperty("Tutorial").GetInt32());
            Assert.Equal("Hero", player.GetProperty("Name").GetString());
            Assert.Equal(0, player.GetProperty("Mails").GetArrayLength());
            List<string> roles = player.GetProperty("Members").EnumerateArray().Select(m => m.GetProperty("RoleID").GetString()).ToList();
            Assert.Contains("M02030004", roles);

            List<string> again = m_Servers.Play("wait module MAINMENU", "wait BulletinUI(Clone)/OK", "tap BulletinUI(Clone)/OK", "wait 1");
            Assert.DoesNotContain(again, l => l.Contains("start-up step GACHA") || l.Contains("module CREATE_ROLE"));
        }
    }
}
