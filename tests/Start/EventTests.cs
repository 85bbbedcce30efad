// Achievements, points and rank exchange, the login reward and the scenario replay played by their scripts (data/seed/hevent-*.play)
// on the finished player of data/seed/hevent.json ("Seeded", level 5, 150 of 300 rank points; "Rival" 420 points), or of
// data/seed/hevent-login.json (the same, last logged in on an earlier day).
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Start.Tests
{
    public class EventServers : SeededServers
    {
        public EventServers() : base("hevent.json")
        {
        }

        protected EventServers(string seed) : base(seed)
        {
        }

        // The store's first player (the seeded one), as JSON text up to the next player.
        public string Seeded()
        {
            string store = Store();
            int next = store.IndexOf("\"PlayerID\": \"100000002\"", System.StringComparison.Ordinal);
            return next < 0 ? store : store.Substring(0, next);
        }
    }

    public class LoginRewardServers : EventServers
    {
        public LoginRewardServers() : base("hevent-login.json")
        {
        }
    }

    // Job 11: the reached achievement is announced once, listed finished, and still finished after a restart.
    public class AchievementTests : IClassFixture<EventServers>
    {
        private readonly EventServers m_Servers;

        public AchievementTests(EventServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void ReachedAchievementIsAnnouncedOnceAndStaysFinishedAfterARestart()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("hevent-achievements.play"));

            Assert.Contains(log, l => l.EndsWith("AchievementBoardUI(Clone)/AchName: Reach level 5"));
            List<string> list = SeededServers.LastShow(log);
            Assert.Contains(list, l => l.EndsWith("AchievementRoot(Clone)/Board/Source/CompletePic: Achievement_finished"));
            Assert.Contains(list, l => l.EndsWith("/Source(Clone)/Percent: 13%"));
            Assert.Contains("\"A001\"", m_Servers.Seeded());

            log = m_Servers.Play(SeededServers.Lines("hevent-achievements.play").Where(l => !l.Contains("AchName")).ToArray());

            Assert.DoesNotContain(log, l => l.Contains("AchievementBoardUI(Clone)/AchName"));
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("AchievementRoot(Clone)/Board/Source/CompletePic: Achievement_finished"));
        }
    }

    // Job 12: the points page, an exchange refused by the game for too few points, one that delivers its reward and marks its slot,
    // and the leaderboard of the store's players.
    public class RankExchangeTests : IClassFixture<EventServers>
    {
        private readonly EventServers m_Servers;

        public RankExchangeTests(EventServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void ExchangeDeliversItsRewardAndTheLeaderboardListsTheStore()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("hevent-leaderboard.play"));

            Assert.Contains(log, l => l.EndsWith("WarningUI(Clone)/Information: Not enough rank points"));
            Assert.Single(log, l => l == "[Action End]--TSSend_RankPointExchange");
            Assert.Contains(log, l => l.EndsWith("RankExchangeCheckUI(Clone)/Content: Exchanged: gems"));
            Assert.Contains(log, l => l.EndsWith("PointActivity/UsePoint: 50"));
            Assert.Contains(log, l => l.EndsWith("PointActivity/Board/Slot0/Get: "));
            Assert.Contains(log, l => l.EndsWith("LeaderboardGroup/Panel/Source/PlayerName: Rival"));
            Assert.Contains(log, l => l.EndsWith("LeaderboardGroup/Panel/Source(Clone)/PlayerName: Seeded"));
            string seeded = m_Servers.Seeded();
            Assert.Contains("\"RankPoint\": 50,", seeded);
            Assert.Contains("\"Gems\": 75,", seeded);
        }
    }

    // Job 13: the login reward shown and taken (the mailbox opens), then a scenario replayed line by line back to the main menu,
    // and again, left by its Skip at the first line.
    public class LoginRewardAndScenarioTests : IClassFixture<LoginRewardServers>
    {
        private readonly LoginRewardServers m_Servers;

        public LoginRewardAndScenarioTests(LoginRewardServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void LoginRewardIsTakenThenTheScenarioIsReplayedToTheMainMenu()
        {
            List<string> script = SeededServers.Lines("hevent-login.play").ToList();
            script.AddRange(new[] { "tap MAINMENU(Clone)/VILLAGE", "wait 3" });
            script.AddRange(SeededServers.Lines("hevent-scenario.play").SkipWhile(l => !l.StartsWith("tap PICTURE")));
            script.Add("tap ScenarioListRoot(Clone)/Panel/Source");
            script.AddRange(SeededServers.Lines("scenario-skip.play").SkipWhile(l => !l.StartsWith("wait module SCENARIO")));
            List<string> log = m_Servers.Play(script.ToArray());

            Assert.Contains(log, l => l.EndsWith("LoginRewardUI(Clone)/Title: Login bonus"));
            Assert.Contains(log, l => l.EndsWith("LoginRewardUI(Clone)/Day6/DayLabel: Day 7"));
            Assert.Contains(log, l => l.EndsWith("LoginRewardUI(Clone)/Title: Login reward"));
            Assert.Contains(log, l => l.Contains("MailRoot(Clone)/Count"));
            Assert.Contains(log, l => l.EndsWith("SC001(Clone)/Dialog/DialogLabel: The island is quiet tonight."));
            Assert.Contains(log, l => l.EndsWith("SC001(Clone)/Dialog/DialogLabel: Runes glow on the shore..."));
            int skipped = log.FindLastIndex(l => l == "[T2048Host] module SCENARIO entered");
            int last = log.FindLastIndex(l => l == "[T2048Host] module MAINMENU entered");
            Assert.True(last > skipped && skipped > log.FindIndex(l => l == "[T2048Host] module SCENARIO entered"));
            Assert.DoesNotContain(log.GetRange(skipped, last - skipped), l => l.EndsWith("DialogLabel: Runes glow on the shore..."));
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("ScenarioListRoot(Clone)/Panel/Source/Label: Prologue"));
        }
    }
}
