// Stand-in game server's answers for achievements, the login reward, events, story and compete stages, the leaderboard and rank
// points: the reached achievements from the achievement table against the store's player (their rewards by mail), the hidden
// achievement counters and rewards kept in the store, the back office's leaderboard entries from the game's tables and its login
// reward tables from data/servers/loginreward.json (the stamped days' items by mail).
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj).
#if T2048_GAME_SERVER
using System;
using System.Collections.Generic;
using System.Linq;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        // TGlobalEnum.ACHIEVEMENT_TYPE and REACH_ACH values.
        private const int ACH_LEVEL = 1, ACH_LOGIN = 2, ACH_STAGE = 3;
        private const int REACH_MONEY = 1, REACH_BEHAVIOR = 2, REACH_GACHA = 3, REACH_BATTLE_DATA = 4, REACH_LEADERBOARD = 6;

        // The hidden achievement counters of each reported type, in the order the request sends them (TCSend_RequestHideAchievementData).
        private static readonly int[][] s_HiddenCounters =
        {
            new[] { REACH_BATTLE_DATA, 4 }, new[] { REACH_GACHA, 2 }, new[] { REACH_BEHAVIOR, 1 }, new[] { REACH_LEADERBOARD, 2 }
        };

        // ---- achievements ----

        // The achievement rows whose condition (level, logins, stages passed against AchNumber) the player meets and that it has not
        // got yet: sent once, then kept in the store.
        private static void ReachAchievements(Request r, Context c)
        {
            Player p = c.Player;
            List<string> reached = Tables.Rows("achievement").Where(x => !p.Achievements.Contains(x["AchID"]) && Meets(p, x.Int("AchType"), x.Int("AchNumber")))
                .Select(x => x["AchID"]).ToList();
            p.Achievements.AddRange(reached);
            reached.ForEach(id => AchievementMail(p, id));
            Reply reply = new TSSend_Achievement().I(reached.Count);
            reached.ForEach(id => reply.S(id));
            c.Send(reply);
        }

        private static bool Meets(Player p, int type, int number)
        {
            return type == ACH_LEVEL ? p.Rank >= number : type == ACH_LOGIN ? p.LoginCount >= number : type == ACH_STAGE && p.PassCount >= number;
        }

        // The login form (the int 1 alone) asks for the counters kept; the other forms report a type's counters, which are kept.
        private static void HideAchievementData(Request r, Context c)
        {
            r.S();
            int type = r.I();
            List<int> values = new List<int>();
            while (values.Count + 1 < r.GetIntCount())
            {
                values.Add(r.I());
            }
            if (type != REACH_MONEY || values.Count > 0)
            {
                c.Player.HiddenCounters[type.ToString()] = values;
                return;
            }
            Reply reply = new TSSend_HideAchievementData();
            foreach (int[] kind in s_HiddenCounters)
            {
                List<int> kept;
                c.Player.HiddenCounters.TryGetValue(kind[0].ToString(), out kept);
                for (int i = 0; i < kind[1]; i++)
                {
                    reply.I(kept != null && i < kept.Count ? kept[i] : 0);
                }
            }
            c.Send(reply);
        }

        // The hidden achievements the game reached are kept; the reply names those it had not got before.
        private static void HideAchievementReward(Request r, Context c)
        {
            int count = r.I();
            List<string> got = new List<string>();
            for (int i = 0; i < count; i++)
            {
                string id = r.S();
                if (!c.Player.HiddenAchievements.Contains(id) && !got.Contains(id))
                {
                    got.Add(id);
                }
            }
            c.Player.HiddenAchievements.AddRange(got);
            got.ForEach(id => AchievementMail(c.Player, id));
            Reply reply = new TSSend_HideAchievementReward().I(got.Count);
            got.ForEach(id => reply.S(id));
            c.Send(reply);
        }

        // The reward of an achievement got (its row's type and parameters, as the mail's reward), by a mail of the game's ACHIEVEMENT
        // type under the achievement's ID (the mail's title is its text).
        private static void AchievementMail(Player p, string achID)
        {
            Row row = Tables.Find("achievement", "AchID", achID);
            if (row != null)
            {
                AddMail(p, MAIL_ACHIEVEMENT, achID, string.Empty, string.Empty, new List<Reward>
                {
                    new Reward { Type = row.Int("RewardTypeA"), P1 = row.Int("RewParameterA1"), P2 = row.Int("RewParameterA2"), P3 = row["RewParameterA3"] }
                });
            }
        }

        // ---- login reward ----

        // A login on a later day than the one recorded counts a day (in a row when it was the day before), and the days the login
        // reward's boards will stamp give their items by mail, there before the game asks for its mail (the board then opens the
        // mailbox); an account's first recorded day counts none and gives no reward.
        private static void LoginDay(Player p)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (p.LastLoginDay == today)
            {
                return;
            }
            if (p.LastLoginDay.Length == 0)
            {
                p.LastRewardDay = today;
            }
            else
            {
                p.LoginStreak = p.LastLoginDay == DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") ? p.LoginStreak + 1 : 1;
                p.LoginDays++;
                List<Reward> rewards = new List<Reward>();
                foreach (LoginRewardTable table in LoginRewardTables().Where(t => t.set_reward.Count > 0))
                {
                    int day = table.reward_type == "consecutive" ? p.LoginStreak : p.LoginDays;
                    List<Dictionary<string, string>> items = table.set_reward[0].value;
                    if (day >= 1 && day <= items.Count)
                    {
                        rewards.Add(new Reward { Type = REWARD_CURRENCY, P1 = int.Parse(items[day - 1]["item_id"]), P2 = int.Parse(items[day - 1]["item_count"]) });
                    }
                }
                if (rewards.Count > 0)
                {
                    AddMail(p, MAIL_SYSTEM_REWARD, "Login" + today, "Login reward", string.Empty, rewards);
                }
            }
            p.LastLoginDay = today;
        }

        private static List<LoginRewardTable> LoginRewardTables()
        {
            return ServerData<List<LoginRewardTable>>("loginreward.json");
        }

        // The back office's login reward for a player (by player id or the back office's id of its device): on the first request of a
        // day it logged in, the tables of data/servers/loginreward.json (a consecutive and a total table of the board's seven days),
        // with its days in a row and in all; else no table.
        public static Dictionary<string, object> LoginRewards(string id)
        {
            lock (s_Lock)
            {
                Player p = Store.Players.FirstOrDefault(x => x.PlayerID == id || BackOffice.PlayerId(x.UDID) == id);
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                bool due = p != null && p.LastLoginDay == today && p.LastRewardDay != today;
                List<LoginRewardTable> tables = LoginRewardTables();
                if (due)
                {
                    p.LastRewardDay = today;
                    Store.Save();
                }
                return new Dictionary<string, object>
                {
                    { "login_reward", due ? tables.ToArray<object>() : new object[0] },
                    { "login_consecutive_times", (p != null ? p.LoginStreak : 0).ToString() }, { "login_total_times", (p != null ? p.LoginDays : 0).ToString() }
                };
            }
        }

        // ---- story stages ----

        // TGlobalEnum.BATTLE_TYPE.ROLE (a battle of a role's story stage, whose island is the role ID) and COMPETE; the compete island
        // and the monster group of its stage (TCompeteUI).
        private const int BATTLE_ROLE = 2, BATTLE_COMPETE = 4;
        private const string COMPETE_ISLAND = "I006", COMPETE_GROUP = "gm0605";

        // Each role the player has whose role row names story stages (SkillOnStage1/2, the stage numbers) gets its story entry, the
        // stages it names open; the compete stages are open.
        private static void OpenEventStages(Player p)
        {
            foreach (Row compete in Tables.Rows("normalstage").Where(x => x["IslandID"] == COMPETE_ISLAND && x["MonsterGroupID"] == COMPETE_GROUP))
            {
                if (!p.Stages.Any(s => s.ID == COMPETE_ISLAND && s.Number == compete.Int("StageNumber")))
                {
                    p.Stages.Add(new StageState { ID = COMPETE_ISLAND, Number = compete.Int("StageNumber"), Status = STAGE_NEW });
                }
            }
            foreach (string roleID in p.Members.Select(m => m.RoleID).Distinct())
            {
                Row role = Tables.Find("role", "DataID", roleID);
                if (role == null || role.Int("SkillOnStage1") == 0 && role.Int("SkillOnStage2") == 0 || p.Stories.Any(s => s.RoleID == roleID))
                {
                    continue;
                }
                p.Stories.Add(new StoryState
                {
                    RoleID = roleID, Stage1 = role.Int("SkillOnStage1") != 0 ? STAGE_NEW : 0, Stage2 = role.Int("SkillOnStage2") != 0 ? STAGE_NEW : 0
                });
            }
        }

        // A story stage won: the role's stage (1 or 2, by its role row) is cleared in the story entry, not among the stages (true). A
        // compete battle won gives the exp its result carries as rank points; its stage is cleared as the others (false).
        private static bool ClearEventStage(Player p, Battle battle)
        {
            if (battle.Type == BATTLE_COMPETE)
            {
                p.RankPoint += battle.Exp;
                p.RankPointTotal += battle.Exp;
            }
            if (battle.Type != BATTLE_ROLE)
            {
                return false;
            }
            Row role = Tables.Find("role", "DataID", battle.Island);
            StoryState story = p.Stories.FirstOrDefault(s => s.RoleID == battle.Island);
            if (role == null || story == null)
            {
                return true;
            }
            if (role.Int("SkillOnStage1") == battle.Stage)
            {
                story.Stage1 = STAGE_CLEAR;
            }
            else if (role.Int("SkillOnStage2") == battle.Stage)
            {
                story.Stage2 = STAGE_CLEAR;
            }
            return true;
        }

        // ---- leaderboard, rank points ----

        // TGlobalEnum.SYSMAIL_TYPE values an exchange gives.
        private const int SYSMAIL_GEM = 1, SYSMAIL_COIN = 2, SYSMAIL_FRIEND = 3, SYSMAIL_ROLE = 4;
        private const int LEADERBOARD_ROWS = 20;

        // The back office's leaderboard: one, open now, with the game's first exchange and reward tables.
        public static object[] Leaderboards(int platform)
        {
            Row exchange = Tables.First("rankexchange");
            Row reward = Tables.First("rankreward");
            return new object[]
            {
                new Dictionary<string, object>
                {
                    { "platform", platform }, { "from_date", 1767225600L }, { "to_date", 1893456000L },
                    { "xml_id_1", exchange != null ? exchange["ExchaID"] : string.Empty }, { "xml_id_2", reward != null ? reward["RankID"] : string.Empty }
                }
            };
        }

        // The store's players by total rank points (the first twenty), the player's own place among them, its points and the game's
        // first exchange table.
        private static void Leaderboard(Request r, Context c)
        {
            Row exchange = Tables.First("rankexchange");
            List<Player> board = Store.Players.OrderByDescending(x => x.RankPointTotal).ToList();
            List<Player> shown = board.Take(LEADERBOARD_ROWS).ToList();
            Reply reply = new TSSend_LeaderboardAndPoint().I(board.IndexOf(c.Player) + 1).I(c.Player.RankPoint).I(c.Player.RankPointTotal).I(shown.Count)
                .S(exchange != null ? exchange["ExchaID"] : string.Empty);
            for (int i = 0; i < shown.Count; i++)
            {
                Member offered = shown[i].Offered();
                reply.I(shown[i].Rank).I(i + 1).I(offered != null ? Level(offered.RoleID, offered.Exp) : 0).I(shown[i].RankPointTotal)
                    .S(shown[i].PlayerID).S(shown[i].Name).S(offered != null ? offered.RoleID : string.Empty);
            }
            c.Send(reply);
        }

        // Type, price, parameter 2, exchange type (and for a role: one int, the role ID): the price the request names is paid from the
        // points the store holds when they cover it, and the reward is given: gems, coins or friend points (the player's data sent
        // again), or parameter 2 copies of the role (TSSend_AddNewTeamMember).
        private static void RankPointExchange(Request r, Context c)
        {
            Player p = c.Player;
            int type = r.I();
            int price = r.I();
            int count = r.I();
            r.I();
            if (type == SYSMAIL_ROLE)
            {
                r.I();
            }
            string roleID = r.S();
            bool ok = price >= 0 && p.RankPoint >= price;
            if (ok)
            {
                p.RankPoint -= price;
                p.Gems += type == SYSMAIL_GEM ? count : 0;
                p.Coins += type == SYSMAIL_COIN ? count : 0;
                p.FriendPoint += type == SYSMAIL_FRIEND ? count : 0;
                if (type == SYSMAIL_ROLE && roleID.Length > 0)
                {
                    bool isNew;
                    SendNewMembers(c, Enumerable.Range(0, Math.Max(count, 1)).Select(i => p.AddMember(roleID, 0, out isNew)).ToList());
                }
                SendPlayerData(c);
            }
            c.Send(new TSSend_RankPointExchange().B(ok ? 1 : 0).I(p.RankPoint));
        }
    }
}

namespace Fenvelin.Network.T2048
{
    public sealed class TSSend_HideAchievementData : Reply { }
    public sealed class TSSend_HideAchievementReward : Reply { }
}
#endif
