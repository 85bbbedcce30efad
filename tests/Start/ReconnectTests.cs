// A connection that drops during play: the player seeded in data/seed/battle.json plays data/seed/reconnect.play; at
// its helper list (the script's `show`) the servers program ends and starts again on the same ports and store. BATTLECHECK
// finds the connection dropped: the game asks the back office again, connects again and logs in again (TCSend_ReLogin), and
// the battle it asked for goes on.
using System.Collections.Generic;
using Xunit;

namespace Start.Tests
{
    public class ReconnectTests : IClassFixture<BattleServers>
    {
        private readonly BattleServers m_Servers;

        public ReconnectTests(BattleServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void ADroppedConnectionIsCheckedConnectedAndLoggedInAgainAndTheBattleAskedForGoesOn()
        {
            m_Servers.RestartServersAt = "=== show";
            List<string> log = m_Servers.Play(SeededServers.Lines("reconnect.play"));

            StartFlowTests.AssertInOrder(log, "Network Is Disconnect ---- Now Check Network", "data got from BO with SUCCESS",
                "Connected Callback Invoke", "Network Is Disconnect ---- TCSend_ReLogin", "TSSend_BattleLevel", "Network Is Disconnect ---- ReLoginOK");
            Assert.Contains(StartFlowTests.Snapshot(m_Servers.ServersLog), l => l == "[game] TCSend_ReLogin (player 100000001)");
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("BattleUI2(Clone)/WaveInfo: 1/2"));
        }
    }
}
