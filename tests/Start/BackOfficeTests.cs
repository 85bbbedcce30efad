// The back office's content (data/servers/backoffice.json) played by data/seed/backoffice.play on the player of
// data/seed/players.json: its pictures (each `snap` stops the host unless the picture is shown), lines, events and bonuses.
using System.Collections.Generic;
using Xunit;

namespace Start.Tests
{
    /// <summary>
    /// IClassFixture shares one seeded SeededServers among all tests of this class.
    /// </summary>
    public class BackOfficeTests : IClassFixture<SeededServers>
    {
        private readonly SeededServers m_Servers;

        public BackOfficeTests(SeededServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void TheBackOfficesContentIsShownAndTheStoryStageBuffHalvesTheEnergyTaken()
        {
            // The shows indexes below follow the order of the script's snaps.
            List<string> log = m_Servers.Play(SeededServers.Lines("backoffice.play"));
            List<List<string>> shows = SeededServers.Shows(log);

            Assert.DoesNotContain(log, l => l.StartsWith("Exception:"));
            Assert.Contains(shows[0], l => l.EndsWith("Source(Clone)/Content: Stand-in back office on 127.0.0.1."));
            // The first picture must not carry last season's title.
            Assert.DoesNotContain(shows[0], l => l.EndsWith("Title: [ Last season ]"));
            Assert.Contains(shows[1], l => l.EndsWith("MarqueeSource0/Label: The rune festival is on: story stages take half the energy."));
            Assert.Contains(shows[1], l => l.EndsWith("MAINMENU(Clone)/GACHA/Count/CountLabel: !"));
            Assert.Contains(shows[2], l => l.Contains("HighRareGacha/TimeLabel/Time: Rune festival summon\\nEnds in "));
            Assert.Contains(shows[3], l => l.EndsWith("GemObj/IAP_1/TenValue: fontC_1"));
            Assert.Contains(shows[4], l => l.EndsWith("IAPCheckUI(Clone)/Content: Gem pack 1，bonus [FF0000]10[-] gems"));
            Assert.Contains(shows[5], l => l.EndsWith("CoinObj/TWO/PlusValue: +500"));
            Assert.Contains(shows[6], l => l.EndsWith("RoleStage/EventDesc: Story energy halved"));
            // The menu's 16 of 23 and the stored Energy of 16 agree, so the energy taken reached
            // the game server's store.
            Assert.Contains(shows[7], l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: 16/23"));
            Assert.Contains("\"Energy\": 16", m_Servers.Store());
        }
    }
}
