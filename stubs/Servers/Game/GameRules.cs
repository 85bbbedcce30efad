// Stand-in game server's answers: one handler per TCSend_ request, which stores what the request carries in the player store and
// sends the TSSend_ replies the game waits for, laid out as each TSSend_ file of the game lists its fields.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System;
using System.Collections.Generic;
using System.Linq;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static class GameRules
    {
        // TGlobalEnum values the replies carry.
        private const int LOGIN_OK = 0, NO_ACCUNT = 1;
        private const int TUTORIAL_1 = 1, TUTORIAL_2 = 2, TUTORIAL_3 = 3, CREATE_ROLE = 8, GACHA = 9, FINISH = 10;
        private const int STAGE_NEW = 1, STAGE_CLEAR = 3;
        private const int FRIEND_ADVENTURER = 1, FRIEND_FRIEND = 2;
        private const int BATTLE_ACTIVITY = 1, BATTLE_HARD = 3;
        private const int RETURN_NONE = 0, RETURN_SUCCESS = 1, RETURN_ITSELF = 4;
        private const int REWARD_MONEY = 1, REWARD_ROLE = 2;
        private const int UPGRADE_EXP = 1, UPGRADE_FEED = 2, UPGRADE_SELL = 3;
        private const int SYSMAIL_ROLE = 4;
        // The game's own power-up constants (TFenvelinCloudData).
        private const int POWERUP_NEED_COST_FACTOR = 100;
        private const float POWERUP_SAME_PROPERTY_BONUS = 1.5f;
        private const int MARQUEE_KEEP = 10;
        private static readonly TimeSpan ENERGY_RECOVER = TimeSpan.FromMinutes(5);

        // The order of TPlayer.TutorialNextStep: the step after the one the game says it finished.
        private static readonly Dictionary<int, int> s_NextTutorial = new Dictionary<int, int>
        {
            { TUTORIAL_1, TUTORIAL_2 }, { TUTORIAL_2, TUTORIAL_3 }, { TUTORIAL_3, CREATE_ROLE }, { CREATE_ROLE, GACHA }, { GACHA, FINISH }
        };

        private static readonly object s_Lock = new object();
        private static readonly Random s_Random = new Random();
        private static Dictionary<string, Action<Request, Context>> s_Handlers;

        public static PlayerStore Store { get; private set; }
        public static Tables Tables { get; private set; }

        private sealed class Context
        {
            public TSClient Session;
            public Player Player;

            public void Send(Reply reply)
            {
                Session.SendAction(reply);
            }
        }

        public static void Init(PlayerStore store, Tables tables)
        {
            Store = store;
            Tables = tables;
            s_Handlers = new Dictionary<string, Action<Request, Context>>
            {
                { "TCSend_Login", Login },
                { "TCSend_ReLogin", ReLogin },
                { "TCSend_CreateAccunt", CreateAccunt },
                { "TCSend_RequestSynchronizePlayerData", (r, c) => SendPlayerData(c) },
                { "TCSend_RequestSynchronizeTeamMemberData", (r, c) => SendMembers(c) },
                { "TCSend_RequestSynchronizeTeamData", (r, c) => SendTeams(c) },
                { "TCSend_RequestSynchronizeFriendData", (r, c) => SendFriendList(c, new TSSend_SynchronizeFriendData(), c.Player.Friends) },
                { "TCSend_RequestSynchronizeInviteFriendData", (r, c) => SendFriendList(c, new TSSend_SynchronizeInviteFriendData(), c.Player.Invites) },
                { "TCSend_RequestSynchronizeStageData", (r, c) => SendStages(c) },
                { "TCSend_RequestSynchronizeBattleFriend", BattleFriends },
                { "TCSend_RequestSynchronizeAchievementData", Achievements },
                { "TCSend_RequestSynchronizeMailData", (r, c) => SendMails(c) },
                { "TCSend_RequestMail", (r, c) => SendMails(c) },
                { "TCSend_RequestStoreFeedbackData", StoreFeedback },
                { "TCSend_RequestSynchronizeRoleRecord", (r, c) => SendRoleRecord(c) },
                { "TCSend_RequestAllData", AllData },
                { "TCSend_Marquee", Marquee },
                { "TCSend_CheckMail", CheckMail },
                { "TCSend_TutorialStepFinish", TutorialStepFinish },
                { "TCSend_RequestAchievement", (r, c) => c.Send(new TSSend_Achievement().I(0)) },
                { "TCSend_RequestHideAchievementData", HideAchievementData },
                { "TCSend_HideAchievementReward", HideAchievementReward },
                { "TCSend_CreateRole", CreateRole },
                { "TCSend_FirstGacha", FirstGacha },
                { "TCSend_Gacha", Gacha },
                { "TCSend_TeamSelect", (r, c) => c.Player.SelectTeam = Math.Clamp(r.B(), 0, 4) },
                { "TCSend_TeamEdit", TeamEdit },
                { "TCSend_ChangeTeamName", (r, c) => c.Player.Name = r.S() },
                { "TCSend_ChangeOfferRole", (r, c) => c.Player.OfferSN = r.I() },
                { "TCSend_LockMember", LockMember },
                { "TCSend_SellMember", SellMember },
                { "TCSend_PowerUp", PowerUp },
                { "TCSend_Evolution", Evolution },
                { "TCSend_RequestBattleLevel", BattleLevel },
                { "TCSend_RequestActivityBattleLevel", BattleLevel },
                { "TCSend_RequestBattleResult", BattleResult },
                { "TCSend_BattleFail", (r, c) => c.Player.Battle = null },
                { "TCSend_BattleExit", (r, c) => c.Player.Battle = null },
                { "TCSend_RecoverEnergy", RecoverEnergy },
                { "TCSend_StoryStage", StoryStage },
                { "TCSend_InviteFriendByID", InviteFriend },
                { "TCSend_InviteFriend", InviteFriend },
                { "TCSend_AcceptInviteFriend", AcceptInviteFriend },
                { "TCSend_RejectInviteFriend", (r, c) => c.Player.Invites.Remove(r.S()) },
                { "TCSend_DeleteFriend", DeleteFriend },
                { "TCSend_InviteCode", InviteCode },
                { "TCSend_RedeemCode", (r, c) => c.Send(new TSSend_RedeemCode().I(0).I(1)) },
                { "TCSend_LeaderboardAndPoint", Leaderboard },
                { "TCSend_RankPointExchange", RankPointExchange },
                { "TCSend_AccountTransferSet", AccountTransferSet },
                { "TCSend_AccountTransferChange", AccountTransferChange },
                { "TCSend_BuyGem", BuyGem },
                { "TCSend_AssistRequest", AssistRequest },
                { "TCSend_AssistList", AssistList },
                { "TCSend_Assist", Assist },
                { "TCSend_AssistCheck", (r, c) => SendAssistCheck(c) },
                { "TCSend_AssistUse", AssistUse },
                { "TCSend_DebugAddCoinGem", DebugAddCoinGem },
                { "TCSend_DebugAddNewRole", DebugAddNewRole },
                { "TCSend_DebugOpenAllLevel", DebugOpenAllLevel },
                { "TCSend_DebugSetRoleLevel", DebugSetRoleLevel },
            };
        }

        // Requests with nothing to store or answer here: they pass without a reply (the game waits for none).
        private static bool IsQuiet(string action)
        {
            return action == "TCSend_RebuildBattle" || action == "TCSend_BattleContinue" || action == "TCSend_AddBags" || action == "TCSend_AddFrindSlot"
                || action == "TCSend_BuyCoin" || action == "TCSend_EnergyRecover" || action == "TCSend_Ads" || action == "TCSend_AdsGameOver"
                || action == "TCSend_KickOut" || action == "TCSend_RemoteReboot";
        }

        public static void Handle(string action, Request request, TSClient session)
        {
            lock (s_Lock)
            {
                Context context = new Context { Session = session, Player = Store.Of(session) };
                Action<Request, Context> handler;
                if (!s_Handlers.TryGetValue(action, out handler))
                {
                    Console.WriteLine("[game] " + action + (IsQuiet(action) ? " (nothing to answer)" : " (not handled)"));
                    return;
                }
                bool needsPlayer = action != "TCSend_Login" && action != "TCSend_ReLogin" && action != "TCSend_CreateAccunt" && action != "TCSend_AccountTransferChange";
                if (needsPlayer && context.Player == null)
                {
                    Console.WriteLine("[game] " + action + " from a session that has not logged in: ignored");
                    return;
                }
                handler(request, context);
                Console.WriteLine("[game] " + action + (context.Player != null ? " (player " + context.Player.PlayerID + ")" : string.Empty));
                Store.Save();
            }
        }

        public static void Disconnected(TSClient session)
        {
            lock (s_Lock)
            {
                Store.Unbind(session);
            }
        }

        // ---- start-up: login, account, synchronize ----

        private static void Login(Request r, Context c)
        {
            string udid = r.S();
            string playerID = r.S();
            Player player = Store.ByUdid(udid);
            if (player == null)
            {
                Store.BindPending(c.Session, udid, playerID);
                c.Send(new TSSend_Login().B(NO_ACCUNT).B(0).S(playerID));
                Console.WriteLine("[game] login: no account for device " + udid);
                return;
            }
            player.LoginCount++;
            Store.Bind(c.Session, player);
            c.Player = player;
            c.Send(new TSSend_Login().B(LOGIN_OK).B(player.AccountType).S(player.PlayerID));
            Console.WriteLine("[game] login: player " + player.PlayerID + " (login " + player.LoginCount + ")");
        }

        private static void ReLogin(Request r, Context c)
        {
            Player player = Store.ByUdid(r.S());
            if (player != null)
            {
                Store.Bind(c.Session, player);
                c.Player = player;
            }
        }

        private static void CreateAccunt(Request r, Context c)
        {
            int accountType = r.B();
            string udid = r.S();
            string accountID = r.S();
            string playerID = r.S();
            Tuple<string, string> pending = Store.Pending(c.Session);
            if (string.IsNullOrEmpty(udid) && pending != null)
            {
                udid = pending.Item1;
            }
            if (string.IsNullOrEmpty(playerID) && pending != null)
            {
                playerID = pending.Item2;
            }
            Player player = Store.ByUdid(udid) ?? Store.ById(playerID);
            if (player == null)
            {
                player = NewPlayer(udid, playerID);
                Store.Players.Add(player);
            }
            player.AccountType = accountType;
            player.AccountID = accountID;
            player.LoginCount = Math.Max(player.LoginCount, 1);
            Store.Bind(c.Session, player);
            c.Player = player;
            c.Send(new TSSend_CreateAccunt());
            Console.WriteLine("[game] account created: player " + player.PlayerID + " for device " + udid);
        }

        // A new account starts with the values of the game's preset table (playerpreset, playerupgrade level 1), or zeros.
        private static Player NewPlayer(string udid, string playerID)
        {
            Row preset = Tables.First("playerpreset");
            Row level1 = Tables.Find("playerupgrade", "PlayerLv", "1");
            Player player = new Player
            {
                UDID = udid,
                PlayerID = playerID,
                InviteCode = playerID,
                Tutorial = TUTORIAL_1,
                Coins = preset != null ? preset.Int("Coin") : 0,
                Gems = preset != null ? preset.Int("Cash") : 0,
                MonsterLimit = preset != null ? preset.Int("RoleSpace") : 0,
                FriendLimit = preset != null ? preset.Int("FriendSpace") : 0,
                MaxEnergy = level1 != null ? level1.Int("EnergyLimit") : 0,
            };
            player.Energy = player.MaxEnergy;
            Row first = Tables.First("normalstage");
            if (first != null)
            {
                player.Stages.Add(new StageState { ID = first["IslandID"], Number = first.Int("StageNumber"), Status = STAGE_NEW });
            }
            return player;
        }

        private static void SendPlayerData(Context c)
        {
            Player p = c.Player;
            c.Send(new TSSend_SynchronizePlayerData()
                .I(p.Rank).I(p.Exp).I(p.MaxEnergy).I(p.Energy).I(p.FriendPoint).I(p.Tutorial).I(p.Coins).I(p.Gems)
                .I(p.MonsterLimit).I(p.FriendLimit).I(p.FeedbackFriendPoint).I(p.InviteCount).I(p.IsInvited).I(p.LoginCount)
                .I(p.PassCount).I(p.AssistCount).I(p.BeAssistCount).I(p.AssistTotalCount).I(p.AssistRequestCount)
                .S(p.Name).S(p.InviteCode).S(p.EnergyUseTime).S(p.EnergyRecoverTime).S(DateTime.Now.Ticks));
        }

        private static void SendMembers(Context c)
        {
            Reply reply = new TSSend_SynchronizeTeamMemberData().I(c.Player.Members.Count);
            foreach (Member m in c.Player.Members)
            {
                reply.I(m.SN).I(m.Exp).I(m.Status).I(m.SkillLevel);
            }
            foreach (Member m in c.Player.Members)
            {
                reply.S(m.RoleID);
            }
            c.Send(reply);
        }

        private static void SendTeams(Context c)
        {
            Reply reply = new TSSend_SynchronizeTeamData().I(c.Player.SelectTeam).I(c.Player.OfferSN);
            foreach (int sn in c.Player.Teams)
            {
                reply.I(sn);
            }
            c.Send(reply);
        }

        // Rank, friend type, offered role level, skill level; passives; id, name, offered role ID (and login / use times).
        private static void SendFriendList(Context c, Reply reply, List<string> ids)
        {
            List<Player> players = ids.Select(Store.ById).Where(p => p != null).ToList();
            AddFriends(reply, players, p => FRIEND_FRIEND, true);
            c.Send(reply);
        }

        private static void AddFriends(Reply reply, List<Player> players, Func<Player, int> friendType, bool withTimes)
        {
            reply.I(players.Count);
            foreach (Player p in players)
            {
                Member offered = p.Offered();
                reply.I(p.Rank).I(friendType(p)).I(offered != null ? Level(offered.RoleID, offered.Exp) : 0).I(offered != null ? offered.SkillLevel : 0);
            }
            foreach (Player p in players)
            {
                reply.B(0).B(0);
            }
            foreach (Player p in players)
            {
                Member offered = p.Offered();
                reply.S(p.PlayerID).S(p.Name).S(offered != null ? offered.RoleID : string.Empty);
                if (withTimes)
                {
                    reply.S(DateTime.Now.Ticks).S(0L);
                }
            }
        }

        private static void SendStages(Context c)
        {
            Player p = c.Player;
            Reply reply = new TSSend_SynchronizeStageData();
            foreach (List<StageState> list in new[] { p.Stages, p.ActivityStages, p.HardStages })
            {
                reply.I(list.Count);
                foreach (StageState s in list)
                {
                    reply.I(s.Number).I(s.Status).I(s.PassCount).S(s.ID);
                }
            }
            reply.I(p.Stories.Count);
            foreach (StoryState s in p.Stories)
            {
                reply.I(s.Stage1).I(s.Stage2).S(s.RoleID);
            }
            c.Send(reply);
        }

        // The players who can lend a role: the friends, then other players who have a role to offer.
        private static void BattleFriends(Request r, Context c)
        {
            List<Player> players = c.Player.Friends.Select(Store.ById).Where(p => p != null).ToList();
            players.AddRange(Store.Players.Where(p => p != c.Player && !players.Contains(p) && p.Members.Count > 0).Take(5));
            Reply reply = new TSSend_BattleFriend();
            AddFriends(reply, players, p => c.Player.Friends.Contains(p.PlayerID) ? FRIEND_FRIEND : FRIEND_ADVENTURER, false);
            c.Send(reply);
        }

        private static void Achievements(Request r, Context c)
        {
            Reply reply = new TSSend_SynchronizeAchievementData().I(c.Player.Achievements.Count).I(c.Player.HiddenAchievements.Count);
            foreach (string id in c.Player.Achievements.Concat(c.Player.HiddenAchievements))
            {
                reply.S(id);
            }
            c.Send(reply);
        }

        private static void SendMails(Context c)
        {
            Reply reply = new TSSend_SynchronizeMailData().I(c.Player.Mails.Count);
            foreach (Mail m in c.Player.Mails)
            {
                reply.I(m.Type).I(m.LimitDay).I(m.Rewards.Count).S(m.ID).S(m.Title).S(m.Desc).S(m.Ticks);
                foreach (Reward w in m.Rewards)
                {
                    reply.I(w.Type).I(w.P1).I(w.P2).S(w.P3);
                }
            }
            c.Send(reply);
        }

        // The feedback period's end is the date the game sends ("0" when it knows none).
        private static void StoreFeedback(Request r, Context c)
        {
            r.S();
            long limit;
            long.TryParse(r.S(), out limit);
            c.Send(new TSSend_SynchronizeStoreFeedbackData().I(c.Player.StoreFeedbackReceived).B(0).S("0").S(limit));
        }

        private static void SendRoleRecord(Context c)
        {
            Reply reply = new TSSend_SynchronizeRoleRecord().I(c.Player.RoleRecord.Count);
            foreach (string id in c.Player.RoleRecord)
            {
                reply.B(1).S(id);
            }
            c.Send(reply);
        }

        private static void AllData(Request r, Context c)
        {
            SendPlayerData(c);
            SendMembers(c);
            SendTeams(c);
            SendStages(c);
            SendRoleRecord(c);
        }

        private static void Marquee(Request r, Context c)
        {
            Reply reply = new TSSend_Marquee().I(Store.RecentGacha.Count);
            foreach (Tuple<string, List<string>> g in Store.RecentGacha)
            {
                reply.I(g.Item2.Count).S(g.Item1);
                g.Item2.ForEach(n => reply.S(n));
            }
            reply.I(Store.RecentClears.Count);
            foreach (Tuple<string, string, List<string>> s in Store.RecentClears)
            {
                reply.I(s.Item3.Count).S(s.Item1).S(s.Item2);
                s.Item3.ForEach(n => reply.S(n));
            }
            c.Send(reply);
        }

        // The mail's rewards as the game sends them back: money (P1 1 gems, 2 coins; P2 amount) and roles (P3 role ID, P2 count).
        private static void CheckMail(Request r, Context c)
        {
            Player p = c.Player;
            r.S();
            string mailID = r.S();
            r.B();
            r.S();
            r.S();
            r.S();
            r.I();
            int count = r.I();
            List<Member> roles = new List<Member>();
            Mail mail = p.Mails.FirstOrDefault(m => m.ID == mailID);
            for (int i = 0; i < count; i++)
            {
                int type = r.I();
                int p1 = r.I();
                int p2 = r.I();
                string p3 = r.S();
                if (mail == null)
                {
                    continue;
                }
                if (type == REWARD_MONEY && p1 == 1)
                {
                    p.Gems += p2;
                }
                else if (type == REWARD_MONEY && p1 == 2)
                {
                    p.Coins += p2;
                }
                else if (type == REWARD_ROLE && Tables.Find("role", "DataID", p3) != null)
                {
                    for (int n = 0; n < Math.Max(p2, 1); n++)
                    {
                        bool isNew;
                        roles.Add(p.AddMember(p3, 0, out isNew));
                    }
                }
            }
            if (mail != null)
            {
                p.Mails.Remove(mail);
            }
            SendNewMembers(c, roles);
            c.Send(new TSSend_CheckMail().I(p.Gems).I(p.Coins).I(p.FriendPoint).I(p.Energy).I(p.MonsterLimit).I(p.FriendLimit));
        }

        // The game's TSSend_AddNewTeamMember hands its four ints per role to TPlayer.AddMember as exp, serial number,
        // status and skill level, in that order; they are sent so.
        private static void SendNewMembers(Context c, List<Member> members)
        {
            if (members.Count == 0)
            {
                return;
            }
            Reply reply = new TSSend_AddNewTeamMember().I(members.Count);
            foreach (Member m in members)
            {
                reply.I(m.Exp).I(m.SN).I(m.Status).I(m.SkillLevel).S(m.RoleID);
            }
            c.Send(reply);
        }

        private static void TutorialStepFinish(Request r, Context c)
        {
            int step = r.I();
            int next;
            c.Player.Tutorial = s_NextTutorial.TryGetValue(step, out next) ? next : step;
        }

        private static void HideAchievementData(Request r, Context c)
        {
            r.S();
            int type = r.I();
            List<int> values = new List<int>();
            while (values.Count + 1 < r.GetIntCount())
            {
                values.Add(r.I());
            }
            c.Player.HiddenCounters[type.ToString()] = values;
        }

        private static void HideAchievementReward(Request r, Context c)
        {
            int count = r.I();
            for (int i = 0; i < count; i++)
            {
                string id = r.S();
                if (!c.Player.HiddenAchievements.Contains(id))
                {
                    c.Player.HiddenAchievements.Add(id);
                }
            }
        }

        // ---- roles, team, gacha ----

        private static void CreateRole(Request r, Context c)
        {
            Player p = c.Player;
            string roleID = r.S();
            p.Name = r.S();
            bool isNew;
            Member member = p.AddMember(roleID, 0, out isNew);
            p.Teams[p.SelectTeam * 4] = member.SN;
            if (p.Tutorial == CREATE_ROLE)
            {
                p.Tutorial = GACHA;
            }
            SendTeams(c);
            c.Send(new TSSend_CreateRole().I(member.SN).I(member.Exp).I(member.SkillLevel).S(member.RoleID).S(p.Name));
        }

        // The roles a draw can give: those of the role table that are on the shelf.
        private static string Draw()
        {
            List<Row> roles = Tables.Rows("role").Where(row => row.Int("OnShelf") == 1).ToList();
            return roles.Count == 0 ? string.Empty : roles[s_Random.Next(roles.Count)]["DataID"];
        }

        // Byte 0: draw (again); byte 1 with a role ID: keep the role drawn last.
        private static void FirstGacha(Request r, Context c)
        {
            Player p = c.Player;
            if (r.B() == 0)
            {
                p.FirstGachaRole = Draw();
                bool owned = p.Members.Any(m => m.RoleID == p.FirstGachaRole);
                c.Send(new TSSend_FirstGacha().B(0).I(1).I(0).B(owned ? 0 : 1).S(p.FirstGachaRole));
                return;
            }
            string roleID = r.S();
            if (roleID == p.FirstGachaRole && roleID.Length > 0)
            {
                bool isNew;
                SendNewMembers(c, new List<Member> { p.AddMember(roleID, 0, out isNew) });
                AddRecent(Store.RecentGacha, Tuple.Create(p.Name, new List<string> { RoleName(roleID) }));
                p.FirstGachaRole = string.Empty;
                if (p.Tutorial == GACHA)
                {
                    p.Tutorial = FINISH;
                }
            }
            c.Send(new TSSend_FirstGacha().B(1).I(0));
        }

        private static void Gacha(Request r, Context c)
        {
            Player p = c.Player;
            r.B();
            int count = Math.Max(r.B(), 1);
            List<Member> drawn = new List<Member>();
            List<bool> fresh = new List<bool>();
            for (int i = 0; i < count; i++)
            {
                string roleID = Draw();
                if (roleID.Length == 0)
                {
                    break;
                }
                bool isNew;
                drawn.Add(p.AddMember(roleID, 0, out isNew));
                fresh.Add(isNew);
            }
            SendNewMembers(c, drawn);
            Reply reply = new TSSend_Gacha().I(drawn.Count);
            for (int i = 0; i < drawn.Count; i++)
            {
                reply.I(drawn[i].Exp).B(fresh[i] ? 1 : 0).S(drawn[i].RoleID);
            }
            c.Send(reply);
            AddRecent(Store.RecentGacha, Tuple.Create(p.Name, drawn.Select(m => RoleName(m.RoleID)).ToList()));
        }

        private static void TeamEdit(Request r, Context c)
        {
            Player p = c.Player;
            p.SelectTeam = Math.Clamp(r.I(), 0, 4);
            int teams = (r.GetIntCount() - 1) / 3;
            for (int t = 0; t < teams && t < 5; t++)
            {
                for (int slot = 0; slot < 3; slot++)
                {
                    p.Teams[t * 4 + slot] = r.I();
                }
            }
        }

        private static void LockMember(Request r, Context c)
        {
            Member member = c.Player.Find(r.I());
            int status = r.B();
            if (member != null)
            {
                member.Status = status;
            }
        }

        // Coins from the SELL row of each role's upgrade table at its level.
        private static void SellMember(Request r, Context c)
        {
            Player p = c.Player;
            int count = r.B();
            List<int> sns = new List<int>();
            int got = 0;
            for (int i = 0; i < count; i++)
            {
                Member m = p.Find(r.I());
                if (m != null)
                {
                    sns.Add(m.SN);
                    got += UpgradeValue(m.RoleID, UPGRADE_SELL, Level(m.RoleID, m.Exp));
                }
            }
            p.RemoveMembers(sns);
            p.Coins += got;
            c.Send(new TSSend_SellMember().I(got).I(p.Coins));
        }

        // Exp from the FEED row of each material at its level (same property: the game's bonus), cost as the game shows it.
        private static void PowerUp(Request r, Context c)
        {
            Player p = c.Player;
            Member target = p.Find(r.I());
            int count = r.B();
            List<Member> feed = new List<Member>();
            for (int i = 0; i < count; i++)
            {
                Member m = p.Find(r.I());
                if (m != null && m != target)
                {
                    feed.Add(m);
                }
            }
            if (target == null)
            {
                return;
            }
            string property = RoleField(target.RoleID, "Property1");
            int exp = 0;
            foreach (Member m in feed)
            {
                int add = UpgradeValue(m.RoleID, UPGRADE_FEED, Level(m.RoleID, m.Exp));
                exp += RoleField(m.RoleID, "Property1") == property ? (int)(add * POWERUP_SAME_PROPERTY_BONUS) : add;
            }
            int cost = Level(target.RoleID, target.Exp) * POWERUP_NEED_COST_FACTOR * feed.Count;
            p.RemoveMembers(feed.Select(m => m.SN));
            target.Exp += exp;
            p.Coins = Math.Max(p.Coins - cost, 0);
            c.Send(new TSSend_PowerUp().I(target.SN).I(target.Exp).I(target.SkillLevel).I(p.Coins).B(0).B(0));
        }

        // The role's evolution row: its coin spend and one member of each material role; the member becomes EvolutionRole1.
        private static void Evolution(Request r, Context c)
        {
            Player p = c.Player;
            Member target = p.Find(r.I());
            if (target == null)
            {
                return;
            }
            Row evolution = Tables.Find("evolution", "EvolutionID", RoleField(target.RoleID, "EvolutionID1"));
            List<int> used = new List<int>();
            if (evolution != null)
            {
                for (int i = 1; i <= 5; i++)
                {
                    string material = evolution["RoleID" + i];
                    Member m = material.Length == 0 ? null : p.Members.FirstOrDefault(x => x.RoleID == material && x != target && !used.Contains(x.SN));
                    if (m != null)
                    {
                        used.Add(m.SN);
                    }
                }
                p.Coins = Math.Max(p.Coins - evolution.Int("Spend"), 0);
            }
            string next = RoleField(target.RoleID, "EvolutionRole1");
            if (next.Length > 0)
            {
                target.RoleID = next;
                if (!p.RoleRecord.Contains(next))
                {
                    p.RoleRecord.Add(next);
                }
            }
            p.RemoveMembers(used);
            Reply reply = new TSSend_Evolution().I(target.SN).I(p.Coins).I(used.Count);
            used.ForEach(sn => reply.I(sn));
            c.Send(reply);
        }

        // ---- battle ----

        private static Row StageRow(int battleType, string island, int number)
        {
            string first = battleType == BATTLE_HARD ? "hardstage" : battleType == BATTLE_ACTIVITY ? "specialstage" : "normalstage";
            foreach (string table in new[] { first, "normalstage", "specialstage", "hardstage" })
            {
                Row row = Tables.Rows(table).FirstOrDefault(x => x["IslandID"] == island && x.Int("StageNumber") == number);
                if (row != null)
                {
                    return row;
                }
            }
            return null;
        }

        // The stage's row gives the drops, cost and monster group; each group row is a wave of up to eight monsters.
        private static void BattleLevel(Request r, Context c)
        {
            Player p = c.Player;
            int battleType = r.B();
            int number = r.I();
            r.B();
            r.B();
            r.S();
            string island = r.S();
            Row stage = StageRow(battleType, island, number);
            Battle battle = new Battle { SN = p.NextBattleSN++, Type = battleType, Stage = number, Island = island };
            string group = string.Empty;
            string dropMonster = string.Empty;
            if (stage != null)
            {
                battle.Coin = stage.Int("DropCoin");
                battle.Exp = stage.Int("DropExp");
                battle.Diamond = stage.Int("DropDiamond");
                group = stage["MonsterGroupID"];
                dropMonster = stage["DropMonster"];
                UseEnergy(p, stage.Int("Stamina"));
            }
            List<Row> waves = Tables.Rows("monstergroup").Where(x => x["GroupID"] == group).OrderBy(x => x.Int("Wave")).ToList();
            Reply reply = new TSSend_BattleLevel().I(battle.SN).I(number).I(battle.Coin).I(battle.Exp).I(battle.Diamond).I(p.Energy).I(waves.Count)
                .S(island).S(group).S(dropMonster).S(p.EnergyUseTime).S(p.EnergyRecoverTime).S(DateTime.Now.Ticks);
            foreach (Row wave in waves)
            {
                List<int> slots = Enumerable.Range(1, 8).Where(i => wave["Monster" + i + "ID"].Length > 0 && wave["Monster" + i + "ID"] != "0").ToList();
                reply.I(slots.Count);
                List<string> drops = new List<string>();
                foreach (int i in slots)
                {
                    string dropTable = wave["Monster" + i + "Drop"] == "0" ? string.Empty : wave["Monster" + i + "Drop"];
                    string dropRole = dropTable.Length > 0 ? dropMonster : string.Empty;
                    drops.Add(dropRole);
                    reply.I(wave.Int("Monster" + i + "LV")).I(0).I(0).B(dropRole.Length > 0 ? 1 : 0)
                        .S(wave["Monster" + i + "ID"]).S(dropRole).S(dropTable);
                }
                battle.DropRoles.Add(drops);
            }
            p.Battle = battle;
            c.Send(reply);
        }

        private static void UseEnergy(Player p, int cost)
        {
            p.Energy = Math.Max(p.Energy - cost, 0);
            if (p.Energy < p.MaxEnergy && p.EnergyUseTime == 0)
            {
                p.EnergyUseTime = DateTime.Now.Ticks;
                p.EnergyRecoverTime = (DateTime.Now + ENERGY_RECOVER).Ticks;
            }
        }

        // The recovery the game counted down: energy back to full.
        private static void RecoverEnergy(Request r, Context c)
        {
            Player p = c.Player;
            p.Energy = Math.Max(p.Energy, p.MaxEnergy);
            p.EnergyUseTime = 0;
            p.EnergyRecoverTime = 0;
            c.Send(new TSSend_RecoverEnergy().I(p.Energy).S(p.EnergyUseTime).S(p.EnergyRecoverTime).S(DateTime.Now.Ticks));
        }

        // The battle set up by BattleLevel, cleared: its drops (times the game's multipliers), the monsters' dropped roles, the
        // stage cleared and the next one of the island opened.
        private static void BattleResult(Request r, Context c)
        {
            Player p = c.Player;
            Battle battle = p.Battle;
            r.B();
            int waves = r.I();
            int coinMultiply = Math.Max(r.I(), 1);
            int expMultiply = Math.Max(r.I(), 1);
            List<Member> dropped = new List<Member>();
            List<bool> fresh = new List<bool>();
            for (int w = 0; w < waves; w++)
            {
                int monsters = r.I();
                for (int m = 0; m < monsters; m++)
                {
                    bool got = r.B() == 1;
                    string roleID = battle != null && w < battle.DropRoles.Count && m < battle.DropRoles[w].Count ? battle.DropRoles[w][m] : string.Empty;
                    if (got && roleID.Length > 0 && Tables.Find("role", "DataID", roleID) != null)
                    {
                        bool isNew;
                        dropped.Add(p.AddMember(roleID, 0, out isNew));
                        fresh.Add(isNew);
                    }
                }
            }
            int coin = battle != null ? battle.Coin * coinMultiply : 0;
            int exp = battle != null ? battle.Exp * expMultiply : 0;
            int gem = battle != null ? battle.Diamond : 0;
            p.Coins += coin;
            p.Exp += exp;
            p.Gems += gem;
            p.Rank = Math.Max(p.Rank, Tables.Rows("playerupgrade").Where(x => x.Int("TotalEXP") <= p.Exp).Select(x => x.Int("PlayerLv")).DefaultIfEmpty(1).Max());
            if (battle != null)
            {
                p.PassCount++;
                ClearStage(p, battle);
                AddRecent(Store.RecentClears, Tuple.Create(p.Name, battle.Island + "_" + battle.Stage, dropped.Select(m => RoleName(m.RoleID)).ToList()));
            }
            p.Battle = null;
            SendNewMembers(c, dropped);
            SendStages(c);
            Reply reply = new TSSend_SynchronizeBattleResult().I(p.Rank).I(coin).I(exp).I(gem).I(p.Coins).I(p.Exp).I(p.FriendPoint).I(dropped.Count);
            for (int i = 0; i < dropped.Count; i++)
            {
                reply.I(dropped[i].Exp).B(fresh[i] ? 1 : 0).S(dropped[i].RoleID);
            }
            c.Send(reply);
        }

        private static void ClearStage(Player p, Battle battle)
        {
            List<StageState> list = battle.Type == BATTLE_HARD ? p.HardStages : battle.Type == BATTLE_ACTIVITY ? p.ActivityStages : p.Stages;
            string table = battle.Type == BATTLE_HARD ? "hardstage" : battle.Type == BATTLE_ACTIVITY ? "specialstage" : "normalstage";
            StageState stage = list.FirstOrDefault(s => s.ID == battle.Island && s.Number == battle.Stage);
            if (stage == null)
            {
                stage = new StageState { ID = battle.Island, Number = battle.Stage };
                list.Add(stage);
            }
            stage.Status = STAGE_CLEAR;
            stage.PassCount++;
            List<Row> rows = Tables.Rows(table);
            int index = rows.FindIndex(x => x["IslandID"] == battle.Island && x.Int("StageNumber") == battle.Stage);
            if (index >= 0 && index + 1 < rows.Count)
            {
                Row next = rows[index + 1];
                if (!list.Any(s => s.ID == next["IslandID"] && s.Number == next.Int("StageNumber")))
                {
                    list.Add(new StageState { ID = next["IslandID"], Number = next.Int("StageNumber"), Status = STAGE_NEW });
                }
            }
        }

        private static void StoryStage(Request r, Context c)
        {
            Reply reply = new TSSend_StoryStage().I(c.Player.Stories.Count);
            foreach (StoryState s in c.Player.Stories)
            {
                reply.I(s.Stage1).I(s.Stage2).S(s.RoleID);
            }
            c.Send(reply);
        }

        // ---- friends ----

        private static void InviteFriend(Request r, Context c)
        {
            Player target = Store.ById(r.S());
            if (target != null && target != c.Player && !target.Invites.Contains(c.Player.PlayerID) && !target.Friends.Contains(c.Player.PlayerID))
            {
                target.Invites.Add(c.Player.PlayerID);
            }
        }

        private static void AcceptInviteFriend(Request r, Context c)
        {
            Player p = c.Player;
            Player friend = Store.ById(r.S());
            if (friend == null || !p.Invites.Remove(friend.PlayerID))
            {
                return;
            }
            if (!p.Friends.Contains(friend.PlayerID))
            {
                p.Friends.Add(friend.PlayerID);
            }
            if (!friend.Friends.Contains(p.PlayerID))
            {
                friend.Friends.Add(p.PlayerID);
            }
            Member offered = friend.Offered();
            c.Send(new TSSend_ResponeInviteFriend()
                .I(friend.Rank).I(FRIEND_FRIEND).I(offered != null ? Level(offered.RoleID, offered.Exp) : 0).I(offered != null ? offered.SkillLevel : 0)
                .B(0).B(0).S(friend.PlayerID).S(friend.Name).S(offered != null ? offered.RoleID : string.Empty).S(DateTime.Now.Ticks).S(0L));
        }

        private static void DeleteFriend(Request r, Context c)
        {
            string id = r.S();
            c.Player.Friends.Remove(id);
            Player friend = Store.ById(id);
            if (friend != null)
            {
                friend.Friends.Remove(c.Player.PlayerID);
            }
        }

        // Another player's invite code rewards once: the inviter's invite count goes up.
        private static void InviteCode(Request r, Context c)
        {
            string code = r.S();
            Player inviter = Store.Players.FirstOrDefault(x => x.InviteCode == code);
            int result = RETURN_NONE;
            if (inviter == c.Player)
            {
                result = RETURN_ITSELF;
            }
            else if (inviter != null && c.Player.IsInvited == 0)
            {
                c.Player.IsInvited = 1;
                inviter.InviteCount++;
                result = RETURN_SUCCESS;
            }
            c.Send(new TSSend_InviteCode().I(result));
        }

        // ---- leaderboard, rank points ----

        private static void Leaderboard(Request r, Context c)
        {
            List<Player> board = Store.Players.Where(x => x.RankPointTotal > 0).OrderByDescending(x => x.RankPointTotal).ToList();
            int place = board.IndexOf(c.Player) + 1;
            Row exchange = Tables.First("rankexchange");
            Reply reply = new TSSend_LeaderboardAndPoint().I(place).I(c.Player.RankPoint).I(c.Player.RankPointTotal).I(board.Count)
                .S(exchange != null ? exchange["ExchaID"] : string.Empty);
            for (int i = 0; i < board.Count; i++)
            {
                Member offered = board[i].Offered();
                reply.I(board[i].Rank).I(i + 1).I(offered != null ? Level(offered.RoleID, offered.Exp) : 0).I(board[i].RankPointTotal)
                    .S(board[i].PlayerID).S(board[i].Name).S(offered != null ? offered.RoleID : string.Empty);
            }
            c.Send(reply);
        }

        // Type, price, parameter 2, exchange type (and for a role: a flag and its ID); paid from the rank points when they reach the price.
        private static void RankPointExchange(Request r, Context c)
        {
            Player p = c.Player;
            int type = r.I();
            int price = r.I();
            int amount = r.I();
            r.I();
            bool ok = price >= 0 && p.RankPoint >= price;
            if (ok)
            {
                p.RankPoint -= price;
                if (type == SYSMAIL_ROLE)
                {
                    string roleID = r.GetIntCount() > 4 ? RoleAfterFlag(r) : r.S();
                    if (Tables.Find("role", "DataID", roleID) != null)
                    {
                        bool isNew;
                        SendNewMembers(c, new List<Member> { p.AddMember(roleID, 0, out isNew) });
                    }
                }
                else if (type == 1)
                {
                    p.Gems += amount;
                }
                else if (type == 2)
                {
                    p.Coins += amount;
                }
                else if (type == 3)
                {
                    p.FriendPoint += amount;
                }
            }
            c.Send(new TSSend_RankPointExchange().B(ok ? 1 : 0).I(p.RankPoint));
        }

        private static string RoleAfterFlag(Request r)
        {
            r.I();
            return r.S();
        }

        // ---- account transfer, purchase ----

        private static void AccountTransferSet(Request r, Context c)
        {
            r.S();
            c.Player.TransferPassword = r.S();
            c.Send(new TSSend_AccountTransferSet().S(c.Player.PlayerID).S(c.Player.TransferPassword));
        }

        // 1: the account is moved to this device; 2: wrong password; 0: no such account.
        private static void AccountTransferChange(Request r, Context c)
        {
            string udid = r.S();
            Player target = Store.ById(r.S());
            string password = r.S();
            int result = 0;
            if (target != null && target.TransferPassword.Length > 0)
            {
                result = target.TransferPassword == password ? 1 : 2;
            }
            if (result == 1)
            {
                foreach (Player other in Store.Players.Where(x => x.UDID == udid && x != target))
                {
                    other.UDID = string.Empty;
                }
                target.UDID = udid;
                target.TransferPassword = string.Empty;
                Store.Bind(c.Session, target);
            }
            c.Send(new TSSend_AccountTransferChange().I(result));
        }

        // A purchase the device did not verify is refused; a verified one credits the bonus value it carries.
        private static void BuyGem(Request r, Context c)
        {
            r.B();
            r.B();
            r.S();
            r.S();
            r.S();
            bool verified = r.B() == 1;
            int gems = r.I();
            if (!verified || gems <= 0)
            {
                c.Send(new TSSend_BuyGemFail());
                return;
            }
            c.Player.Gems += gems;
            c.Send(new TSSend_BuyGemFeedback().I(gems).I(c.Player.Gems));
        }

        // ---- assist ----

        private static void AssistRequest(Request r, Context c)
        {
            Player p = c.Player;
            int type = r.B();
            string stage = r.S();
            p.Assists.Add(new AssistEntry { Type = type, StageName = stage, Ticks = DateTime.Now.Ticks });
            p.AssistRequestCount++;
        }

        // The open help requests of the player's friends and other players.
        private static void AssistList(Request r, Context c)
        {
            Player p = c.Player;
            List<Tuple<Player, AssistEntry>> open = Store.Players.Where(x => x != p)
                .SelectMany(x => x.Assists.Where(a => a.HelperID.Length == 0 && !a.Used).Select(a => Tuple.Create(x, a))).ToList();
            Reply reply = new TSSend_AssistList().I(p.AssistCount).I(p.AssistTotalCount).I(p.BeAssistCount).I(p.AssistRequestCount).I(open.Count);
            foreach (Tuple<Player, AssistEntry> o in open)
            {
                Member offered = o.Item1.Offered();
                reply.S(o.Item1.PlayerID).S(o.Item1.Name).S(o.Item2.Ticks).S(offered != null ? offered.RoleID : string.Empty).S(o.Item2.StageName);
            }
            c.Send(reply);
        }

        // Help to another player's open request: the helper gets TSSend_AssistResult, the helped one (when online) TSSend_Assist.
        private static void Assist(Request r, Context c)
        {
            Player p = c.Player;
            Player target = Store.ById(r.S());
            string message = r.S();
            AssistEntry entry = target == null ? null : target.Assists.FirstOrDefault(a => a.HelperID.Length == 0 && !a.Used);
            if (entry != null)
            {
                entry.HelperID = p.PlayerID;
                entry.Point = 1;
                target.BeAssistCount++;
                p.AssistCount++;
                p.AssistTotalCount++;
                TSClient session = Store.SessionOf(target.PlayerID);
                if (session != null)
                {
                    session.SendAction(new TSSend_Assist().I(entry.Point).I(target.BeAssistCount).S(p.PlayerID).S(p.Name).S(message));
                }
            }
            c.Send(new TSSend_AssistResult());
        }

        private static void SendAssistCheck(Context c)
        {
            Player p = c.Player;
            Reply reply = new TSSend_AssistCheck().I(p.Assists.Count);
            foreach (AssistEntry a in p.Assists)
            {
                reply.B(a.Type).S(a.Ticks).I(a.Point).B(a.Used ? 1 : 0);
            }
            reply.I(p.AssistRequestCount).I(p.Gems).I(p.Energy).S(p.EnergyUseTime).S(p.EnergyRecoverTime).S(DateTime.Now.Ticks);
            c.Send(reply);
        }

        private static void AssistUse(Request r, Context c)
        {
            foreach (AssistEntry a in c.Player.Assists.Where(a => a.HelperID.Length > 0))
            {
                a.Used = true;
            }
        }

        // ---- debug commands ----

        private static void DebugAddCoinGem(Request r, Context c)
        {
            Player p = c.Player;
            p.Coins += r.I();
            p.Gems += r.I();
            p.FriendPoint += r.I();
            int rankPoint = r.I();
            p.RankPoint += rankPoint;
            p.RankPointTotal += rankPoint;
            SendPlayerData(c);
        }

        private static void DebugAddNewRole(Request r, Context c)
        {
            string roleID = r.S();
            int count = r.I();
            int exp = r.I();
            List<Member> added = new List<Member>();
            for (int i = 0; i < count && Tables.Find("role", "DataID", roleID) != null; i++)
            {
                bool isNew;
                added.Add(c.Player.AddMember(roleID, exp, out isNew));
            }
            SendNewMembers(c, added);
        }

        private static void DebugOpenAllLevel(Request r, Context c)
        {
            Player p = c.Player;
            foreach (Row row in Tables.Rows("normalstage"))
            {
                StageState stage = p.Stages.FirstOrDefault(s => s.ID == row["IslandID"] && s.Number == row.Int("StageNumber"));
                if (stage == null)
                {
                    p.Stages.Add(new StageState { ID = row["IslandID"], Number = row.Int("StageNumber"), Status = STAGE_CLEAR });
                }
                else
                {
                    stage.Status = STAGE_CLEAR;
                }
            }
            SendStages(c);
        }

        // The level's exp from the role's EXP upgrade row.
        private static void DebugSetRoleLevel(Request r, Context c)
        {
            Member member = c.Player.Find(r.I());
            int level = r.I();
            int skill = r.I();
            if (member != null)
            {
                member.Exp = UpgradeValue(member.RoleID, UPGRADE_EXP, level);
                member.SkillLevel = skill;
            }
            SendMembers(c);
        }

        // ---- table look-ups ----

        private static string RoleField(string roleID, string field)
        {
            Row role = Tables.Find("role", "DataID", roleID);
            return role != null ? role[field] : string.Empty;
        }

        private static string RoleName(string roleID)
        {
            string name = RoleField(roleID, "Name");
            return name.Length > 0 ? name : roleID;
        }

        // The upgrade row of the role's UpgradeID and the type (all but EXP rows are per rarity, in Parameter).
        private static Row UpgradeRow(string roleID, int type)
        {
            Row role = Tables.Find("role", "DataID", roleID);
            if (role == null)
            {
                return null;
            }
            return Tables.Rows("upgrade").FirstOrDefault(x => x["UpgradeID"] == role["UpgradeID"] && x.Int("Type") == type
                && (type == UPGRADE_EXP || x.Int("Parameter") == role.Int("Rare")));
        }

        private static int UpgradeValue(string roleID, int type, int level)
        {
            Row row = UpgradeRow(roleID, type);
            return row != null ? row.Int("LV" + level) : 0;
        }

        // The highest level whose exp the member has reached (level 1 at least).
        private static int Level(string roleID, int exp)
        {
            Row row = UpgradeRow(roleID, UPGRADE_EXP);
            int level = 1;
            for (int lv = 2; row != null && row["LV" + lv].Length > 0 && row.Int("LV" + lv) <= exp; lv++)
            {
                level = lv;
            }
            return level;
        }

        private static void AddRecent<T>(List<T> list, T item)
        {
            list.Add(item);
            if (list.Count > MARQUEE_KEEP)
            {
                list.RemoveAt(0);
            }
        }
    }
}
#endif
