// The board battle, played through the host. A won battle: the player seeded in data/seed/battle.json (I001 stages
// 1-2 cleared, stage 3 open) plays data/seed/battle.play from the main menu to a won battle (member 0's active skill cast
// on the way), its result and the main menu again. A lost one: data/seed/battle-defeat.json (stage 4 open, 2 gems) plays
// data/seed/battle-defeat.play on a device whose gem offer was bought today: continue for the 2 gems, lose again, continue
// without gems (the store warning), give up.
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Start.Tests
{
    public class BattleServers : SeededServers
    {
        public BattleServers() : base("battle.json")
        {
        }
    }

    public class BattleDefeatServers : SeededServers
    {
        public BattleDefeatServers() : base("battle-defeat.json")
        {
        }
    }

    public class BattleTests : IClassFixture<BattleServers>, IClassFixture<BattleDefeatServers>
    {
        private readonly BattleServers m_Servers;
        private readonly BattleDefeatServers m_DefeatServers;

        public BattleTests(BattleServers servers, BattleDefeatServers defeatServers)
        {
            m_Servers = servers;
            m_DefeatServers = defeatServers;
        }

        [Fact]
        public void AWonBattleCountsItsCoinsTakesItsEnergyAndOpensTheNextAndTheHardStage()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("battle.play"));

            Assert.Contains(log, l => l.EndsWith("Member0/SkillAction0/SkillName: Strike"));
            Assert.Contains(log, l => l.Contains("victory from generate"));
            Assert.Contains(log, l => l.EndsWith("StageGroup/Stage/Waves: 2WAVES"));
            Assert.Contains(log, l => l.EndsWith("Adventure(Clone)/TopBaner/BanerText: 選擇助戰夥伴"));
            Assert.Contains(log, l => l.EndsWith("RESULT(Clone)/COIN/Value1: +200"));
            Assert.Contains(log, l => l.EndsWith("RESULT(Clone)/GEM/Value1: +1"));
            List<string> screen = SeededServers.LastShow(log);
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 4521"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: 12/23"));
            string store = m_Servers.Store();
            Assert.Contains("\"Coins\": 4521", store);
            Assert.Contains("\"Energy\": 12", store);
            Assert.Contains("\"Gems\": 66", store);
            // The system friend Guide (an adventurer) helped: its 10 friend points on the seeded 40.
            Assert.Contains("\"FriendPoint\": 50", store);
            Assert.Matches("\"ID\": \"I001\",\\s*\"Number\": 4,\\s*\"Status\": 1", store);
            Assert.Matches("\"HardStages\": \\[\\s*\\{\\s*\"ID\": \"I001\",\\s*\"Number\": 1", store);
        }

        [Fact]
        public void ALostBattleContinuesForTwoGemsWarnsWithoutGemsAndIsGivenUp()
        {
            string device = Path.Combine(m_DefeatServers.Temp, "seed-device");
            Directory.CreateDirectory(device);
            File.Copy(Path.Combine(StartFlowTests.Root, "data", "seed", "battle-defeat-prefs.json"), Path.Combine(device, "PlayerPrefs.json"));

            List<string> log = m_DefeatServers.Play(SeededServers.Lines("battle-defeat.play"));

            Assert.Contains(log, l => l.EndsWith("BattleUI2(Clone)/HPLabel: 0/1303"));
            // After the Continue: the team's HP and the heal's floating number, each in its own label.
            List<string> continued = SeededServers.Shows(log)[2];
            Assert.Contains(continued, l => l.EndsWith("BattleUI2(Clone)/HPLabel: 1303/1303"));
            Assert.Contains(continued, l => l.EndsWith("BattleUI2(Clone)/HPChange(Clone): +1303"));
            Assert.Contains(log, l => l.EndsWith("StoreWarningCheckUI(Clone)/Title: Not enough gems"));
            List<string> screen = SeededServers.LastShow(log);
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 0"));
            string store = m_DefeatServers.Store();
            Assert.Contains("\"Gems\": 0", store);
            Assert.DoesNotContain("\"Battle\": {", store);
        }
    }
}
