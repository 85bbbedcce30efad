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

        protected EventServers(string seed, string serverFile = null, string serverText = null) : base(seed, serverFile, serverText)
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

    // The same player, the back office's consecutive table repeating its last day: coins, gems, coins.
    public class RepeatLoginRewardServers : EventServers
    {
        public RepeatLoginRewardServers() : base("hevent-login.json", "loginreward.json", "[{ \"from_date\": 0, \"to_date\": 0, " +
            "\"reward_type\": \"consecutive\", \"circulation_way\": \"repeat_last\", \"set_reward\": [{ \"type\": \"consecutive\", \"value\": [" +
            "{ \"item_id\": \"2\", \"item_count\": \"100\", \"item_note\": \"\" }, { \"item_id\": \"1\", \"item_count\": \"5\", \"item_note\": \"\" }, " +
            "{ \"item_id\": \"2\", \"item_count\": \"300\", \"item_note\": \"\" }] }] }]")
        {
        }
    }

    public class AchievementMailServers : EventServers
    {
        public AchievementMailServers() : base("achievement-mail.json")
        {
        }
    }

    public class StagesPassedServers : EventServers
    {
        public StagesPassedServers() : base("battle-pass.json")
        {
        }
    }

    // The reached achievement is announced once, listed finished, and still finished after a restart.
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

    // The points page, an exchange refused by the game for too few points, one that delivers its reward and marks its slot,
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
            Assert.Contains(log, l => l.EndsWith("LeaderboardGroup/NoRewardTips: 尚未進入獎勵名次。"));
            Assert.Contains(log, l => l.EndsWith("LeaderboardGroup/Panel/Source(Clone)/PlayerName: Seeded"));
            Assert.Contains(log, l => l.EndsWith("LeaderboardRewardUI(Clone)/Panel/Source/Reward0/Num: 100"));
            string seeded = m_Servers.Seeded();
            Assert.Contains("\"RankPoint\": 50,", seeded);
            Assert.Contains("\"Gems\": 75,", seeded);
        }
    }

    // The rewards of the achievements reached come as mails and are credited when claimed; the hidden one's mail, made
    // after the mailbox was read, at the next start.
    public class AchievementMailTests : IClassFixture<AchievementMailServers>
    {
        private readonly AchievementMailServers m_Servers;

        public AchievementMailTests(AchievementMailServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void ReachedAchievementsRewardsAreMailedAndCreditedWhenClaimed()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("achievement-mail.play"));

            Assert.Contains(log, l => l.EndsWith("Mail(Clone)/Title: [成就獎勵] Reach level 5"));
            List<string> screen = SeededServers.LastShow(log);
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 1000500"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 70"));

            log = m_Servers.Play(SeededServers.Lines("achievement-mail-next.play"));

            Assert.Contains(log, l => l.EndsWith("Mail(Clone)/Title: [成就獎勵] A million coins"));
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 80"));
            Assert.Contains("\"Gems\": 80,", m_Servers.Seeded());
        }
    }

    // A player at 9 stages cleared (data/seed/battle-pass.json, battle.json's player) wins a 10th: "Clear 10 stages" is
    // reached, and its mail (50 friend points) is claimed at the next start.
    public class StagesPassedTests : IClassFixture<StagesPassedServers>
    {
        private readonly StagesPassedServers m_Servers;

        public StagesPassedTests(StagesPassedServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void TheTenthStageWonReachesClearTenStages()
        {
            List<string> log = m_Servers.Play(SeededServers.Lines("battle.play"));

            Assert.Contains(log, l => l.EndsWith("AchievementBoardUI(Clone)/AchName: Clear 10 stages"));
            Assert.Contains("\"PassCount\": 10,", m_Servers.Seeded());

            log = m_Servers.Play(SeededServers.Lines("achievement-mail-next.play"));

            Assert.Contains(log, l => l.EndsWith("Mail(Clone)/Title: [成就獎勵] Clear 10 stages"));
            Assert.Contains("\"FriendPoint\": 100,", m_Servers.Seeded());
        }
    }

    // A board whose table repeats its last day draws each day's own prize while the days are within the table.
    public class RepeatLoginRewardTests : IClassFixture<RepeatLoginRewardServers>
    {
        private readonly RepeatLoginRewardServers m_Servers;

        public RepeatLoginRewardTests(RepeatLoginRewardServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void EachDayOfTheTableShowsItsOwnPrize()
        {
            List<string> board = SeededServers.LastShow(m_Servers.Play(SeededServers.Lines("hevent-login.play").TakeWhile(l => l != "tap LoginOK").ToArray()));
            Assert.Contains(board, l => l.EndsWith("LoginRewardUI(Clone)/Day0/Pic: img_rewardCoin"));
            Assert.Contains(board, l => l.EndsWith("LoginRewardUI(Clone)/Day1/Pic: img_rewardStone"));
            Assert.Contains(board, l => l.EndsWith("LoginRewardUI(Clone)/Day2/Pic: img_rewardCoin"));
        }
    }

    // The login reward shown and taken (the mailbox opens), the event list's row, then a scenario replayed line by line
    // back to the main menu, and again, left by its Skip at the first line.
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
            // The event list (hevent-event.play up to its row), then back.
            script.AddRange(SeededServers.Lines("hevent-event.play").SkipWhile(l => !l.StartsWith("tap MAINMENU(Clone)/ACTIVITY")).TakeWhile(l => l != "tap Classify"));
            script.AddRange(new[] { "tap EventUI(Clone)/BACK", "wait 3", "tap MAINMENU(Clone)/VILLAGE", "wait 3" });
            script.AddRange(SeededServers.Lines("hevent-scenario.play").SkipWhile(l => !l.StartsWith("tap PICTURE")));
            script.Add("tap ScenarioListRoot(Clone)/Panel/Source");
            script.AddRange(SeededServers.Lines("scenario-skip.play").SkipWhile(l => !l.StartsWith("wait module SCENARIO")));
            List<string> log = m_Servers.Play(script.ToArray());

            Assert.Contains(log, l => l.EndsWith("LoginRewardUI(Clone)/Title: Login bonus"));
            Assert.Contains(log, l => l.EndsWith("LoginRewardUI(Clone)/Day6/DayLabel: Day 7"));
            // The stamped days' reward mail, claimed: 100 coins (day 1 in a row) and 20 gems (day 4 in all).
            Assert.Contains(log, l => l.EndsWith("Mail(Clone)/Title: [系統獎勵] Login reward"));
            string seeded = m_Servers.Seeded();
            Assert.Contains("\"Coins\": 1000000,", seeded);
            Assert.Contains("\"Gems\": 85,", seeded);
            Assert.Contains(log, l => l.EndsWith("LoginRewardUI(Clone)/Title: Login reward"));
            Assert.Contains(log, l => l.EndsWith("ActivityClassify/Panel/Classify/TypeName: 活動"));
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
