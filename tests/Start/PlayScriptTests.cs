// The host played by a script from the main menu: the player seeded in data/seed/players.json, whose tutorial is finished.
using System.Collections.Generic;
using Xunit;

namespace Start.Tests
{
    public class PlayScriptTests : IClassFixture<SeededServers>
    {
        private readonly SeededServers m_Servers;

        public PlayScriptTests(SeededServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void FinishedPlayerReadsTheMainMenuAndClosesTheBulletinWithItsOkButton()
        {
            // The script waits for the main menu module and for the bulletin's content, closes the
            // bulletin with its OK button, waits, then takes one `show`.
            List<string> log = m_Servers.Play("wait module MAINMENU", "wait BulletinUI(Clone)/Source(Clone)", "tap BulletinUI(Clone)/OK", "wait 2", "show");

            List<string> screen = SeededServers.LastShow(log);
            // These lines are the seeded player's values. PalyerGems is the node's name as the
            // host writes it.
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerName: Seeded"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 4321"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 65"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: 17/23"));
            Assert.DoesNotContain(screen, l => l.Contains("BulletinUI"));
        }
    }
}
