// Stand-in game server's answers: one handler per TCSend_ request, which stores what the request carries in the player store and
// sends the TSSend_ replies the game waits for, laid out as each TSSend_ file of the game lists its fields. It holds no game rules:
// where a reply needs what only a server decides, it is read plainly from the game's own data tables.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    public static partial class GameRules
    {
        // TGlobalEnum values the replies carry.
        private const int LOGIN_OK = 0, NO_ACCUNT = 1;
        private const int TUTORIAL_1 = 1, TUTORIAL_2 = 2, TUTORIAL_3 = 3, CREATE_ROLE = 8, GACHA = 9, FINISH = 10;
        private const int STAGE_NEW = 1, STAGE_CLEAR = 3;
        private const int FRIEND_ADVENTURER = 1, FRIEND_FRIEND = 2;
        // The friend points a won battle gives for its helper's friend type (TFormula m_AdventurerPoint, m_FriendPoint).
        private const int ADVENTURER_POINT = 10, FRIEND_POINT = 20;
        private const int BATTLE_ACTIVITY = 1, BATTLE_HARD = 3;
        private const int INVITE_NEW_GET = 0, INVITE_NO_CODE = 2, INVITE_HAVE_GET = 3;
        private const int UPGRADE_EXP = 1;
        private const int MARQUEE_KEEP = 10;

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
                { "TCSend_RequestSynchronizeBattleFriend", BattleFriendsOrSystem },
                { "TCSend_RequestSynchronizeAchievementData", Achievements },
                { "TCSend_RequestSynchronizeMailData", (r, c) => SendMails(c) },
                { "TCSend_RequestMail", (r, c) => SendMails(c) },
                { "TCSend_RequestStoreFeedbackData", StoreFeedback },
                { "TCSend_RequestSynchronizeRoleRecord", (r, c) => SendRoleRecord(c) },
                { "TCSend_RequestAllData", AllData },
                { "TCSend_Marquee", Marquee },
                { "TCSend_CheckMail", CheckMail },
                { "TCSend_TutorialStepFinish", TutorialStepFinish },
                { "TCSend_RequestAchievement", ReachAchievements },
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
                { "TCSend_BattleContinue", BattleContinue },
                { "TCSend_RecoverEnergy", (r, c) => c.Send(new TSSend_RecoverEnergy().I(c.Player.Energy).S(c.Player.EnergyUseTime).S(c.Player.EnergyRecoverTime)
                    .S(DateTime.Now.Ticks)) },
                { "TCSend_InviteFriendByID", InviteFriend },
                { "TCSend_InviteFriend", InviteFriend },
                { "TCSend_AcceptInviteFriend", AcceptInviteFriend },
                { "TCSend_RejectInviteFriend", (r, c) => c.Player.Invites.Remove(r.S()) },
                { "TCSend_DeleteFriend", DeleteFriend },
                { "TCSend_InviteCode", InviteCode },
                { "TCSend_RedeemCode", RedeemCode },
                { "TCSend_LeaderboardAndPoint", Leaderboard },
                { "TCSend_RankPointExchange", RankPointExchange },
                { "TCSend_AccountTransferSet", AccountTransferSet },
                { "TCSend_AccountTransferChange", AccountTransferChange },
                { "TCSend_BuyGem", (r, c) => c.Send(new TSSend_BuyGemFail()) },
                { "TCSend_AssistRequest", AssistRequest },
                { "TCSend_AssistList", AssistList },
                { "TCSend_Assist", Assist },
                { "TCSend_AssistCheck", (r, c) => SendAssistCheck(c) },
                { "TCSend_AssistUse", AssistUse },
                { "TCSend_BuyCoin", BuyCoin },
                { "TCSend_EnergyRecover", EnergyRecover },
                { "TCSend_AddBags", AddBags },
                { "TCSend_AddFrindSlot", AddFrindSlot },
                { "TCSend_Ads", (r, c) => Ads(r, c, false) },
                { "TCSend_AdsGameOver", (r, c) => Ads(r, c, true) },
            };
        }

        // Requests with nothing to store or answer here: they pass without a reply (the game waits for none; the game's own code never
        // sends the debug commands or TCSend_StoryStage).
        private static bool IsQuiet(string action)
        {
            return action == "TCSend_RebuildBattle"
                || action == "TCSend_KickOut" || action == "TCSend_RemoteReboot" || action == "TCSend_StoryStage"
                || action.StartsWith("TCSend_Debug", StringComparison.Ordinal);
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
                    Console.WriteLine("[game] " + action + " from a session that has not logged in: kept for its TCSend_ReLogin");
                    Held(session).Add(() => Handle(action, request, session));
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
                s_Held.Remove(session);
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
            LoginDay(player);
            Store.Bind(c.Session, player);
            c.Player = player;
            c.Send(new TSSend_Login().B(LOGIN_OK).B(player.AccountType).S(player.PlayerID));
            Console.WriteLine("[game] login: player " + player.PlayerID + " (login " + player.LoginCount + ")");
        }

        // Requests of a session before it has logged in, in order: the one that found the connection dropped goes out on the new
        // connection before TCSend_ReLogin, and is answered once TCSend_ReLogin has named the player.
        private static readonly Dictionary<TSClient, List<Action>> s_Held = new Dictionary<TSClient, List<Action>>();

        private static List<Action> Held(TSClient session)
        {
            if (!s_Held.ContainsKey(session))
            {
                s_Held[session] = new List<Action>();
            }
            return s_Held[session];
        }

        // The device and player ID name a player: the session is that player's again, its held requests are answered, then
        // TSSend_ReLogin (its ReLoginOK closes the sync mask those screens wait under). Else no reply: the game's sync mask times
        // out to its RECONNECT screen.
        private static void ReLogin(Request r, Context c)
        {
            Player player = Store.ByUdid(r.S());
            string playerID = r.S();
            if (player == null || player.PlayerID != playerID)
            {
                Console.WriteLine("[game] relogin: no player " + playerID + " on this device");
                return;
            }
            Store.Bind(c.Session, player);
            c.Player = player;
            Console.WriteLine("[game] relogin: player " + player.PlayerID);
            List<Action> held = Held(c.Session);
            s_Held.Remove(c.Session);
            held.ForEach(h => h());
            c.Send(new TSSend_ReLogin());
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
                InviteCode = NewInviteCode(playerID),
                Tutorial = TUTORIAL_1,
                Coins = preset != null ? preset.Int("Coin") : 0,
                Gems = preset != null ? preset.Int("Cash") : 0,
                MonsterLimit = preset != null ? preset.Int("RoleSpace") : 0,
                FriendLimit = preset != null ? preset.Int("FriendSpace") : 0,
                MaxEnergy = level1 != null ? level1.Int("EnergyLimit") : 0,
            };
            player.Energy = player.MaxEnergy;
            AddPresetMembers(player, preset);
            AddTutorialMail(player);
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
            OpenEventStages(p);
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

        // The adventurers who can lend a role: other players, not friends (the game adds its friend list itself), who have a role to offer.
        private static void BattleFriends(Request r, Context c)
        {
            List<Player> players = Store.Players.Where(p => p != c.Player && !c.Player.Friends.Contains(p.PlayerID) && p.Members.Count > 0).Take(5).ToList();
            Reply reply = new TSSend_BattleFriend();
            AddFriends(reply, players, p => FRIEND_ADVENTURER, false);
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
            if (step == TUTORIAL_1)
            {
                WinTutorialBattle(c);
            }
        }

        // ---- create role, first gacha ----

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

        // Byte 0: draw (again; the first draw is paid, one high-rare draw as the tutorial takes it); byte 1 with a role ID: keep the
        // role drawn last.
        private static void FirstGacha(Request r, Context c)
        {
            Player p = c.Player;
            if (r.B() == 0)
            {
                if (p.FirstGachaRole.Length == 0)
                {
                    PayGacha(p, GACHA_HIGH_RARE, 1);
                }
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

        // ---- gameplay: each request stored as it comes, answered from the store ----

        // Gacha type, count: each draw is a role of the role table (Draw); the price is taken as the game took it (PayGacha).
        private static void Gacha(Request r, Context c)
        {
            int type = r.B();
            int count = r.B();
            PayGacha(c.Player, type, count);
            List<string> roles = Enumerable.Range(0, Math.Max(count, 1)).Select(i => Draw()).Where(id => id.Length > 0).ToList();
            c.Send(Give(c, new TSSend_Gacha(), roles));
            AddRecent(Store.RecentGacha, Tuple.Create(c.Player.Name, roles.Select(RoleName).ToList()));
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

        // SellMember, PowerUp and Evolution: TeamRules.cs.

        // ---- battle ----

        private static string StageTable(int battleType)
        {
            return battleType == BATTLE_HARD ? "hardstage" : battleType == BATTLE_ACTIVITY ? "specialstage" : "normalstage";
        }

        // The stage's row (in its battle type's table) and its monster group's rows, one wave each; a monster whose group row names a
        // drop table carries the stage's drop role. The stage's energy (Stamina, less a stage buff's cut: BattleRules.cs) is taken.
        private static void BattleLevel(Request r, Context c)
        {
            Player p = c.Player;
            int battleType = r.B();
            int number = r.I();
            r.B();
            int helperType = r.B();
            r.S();
            string island = r.S();
            Battle battle = new Battle { SN = p.NextBattleSN++, Type = battleType, Stage = number, Island = island, HelperType = helperType };
            Row stage = Tables.Rows(StageTable(battleType)).FirstOrDefault(x => x["IslandID"] == island && x.Int("StageNumber") == number);
            string group = stage?["MonsterGroupID"] ?? string.Empty;
            string dropRole = stage?["DropMonster"] ?? string.Empty;
            battle.Coin = stage?.Int("DropCoin") ?? 0;
            battle.Exp = stage?.Int("DropExp") ?? 0;
            battle.Gem = stage?.Int("DropDiamond") ?? 0;
            p.Energy = Math.Max(0, p.Energy - Stamina(stage, battleType, island));
            List<Row> waves = Tables.Rows("monstergroup").Where(x => x["GroupID"] == group).OrderBy(x => x.Int("Wave")).ToList();
            Reply reply = new TSSend_BattleLevel().I(battle.SN).I(number).I(battle.Coin).I(battle.Exp).I(battle.Gem).I(p.Energy)
                .I(waves.Count).S(island).S(group).S(dropRole).S(p.EnergyUseTime).S(p.EnergyRecoverTime).S(DateTime.Now.Ticks);
            foreach (Row wave in waves)
            {
                List<int> slots = Enumerable.Range(1, 99).TakeWhile(i => wave["Monster" + i + "ID"].Length > 0)
                    .Where(i => wave["Monster" + i + "ID"] != "0").ToList();
                List<string> drops = new List<string>();
                reply.I(slots.Count);
                foreach (int i in slots)
                {
                    string dropTable = wave["Monster" + i + "Drop"] == "0" ? string.Empty : wave["Monster" + i + "Drop"];
                    string drop = dropTable.Length > 0 ? dropRole : string.Empty;
                    drops.Add(drop);
                    reply.I(wave.Int("Monster" + i + "LV")).I(0).I(0).B(drop.Length > 0 ? 1 : 0).S(wave["Monster" + i + "ID"]).S(drop).S(dropTable);
                }
                battle.DropRoles.Add(drops);
            }
            p.Battle = battle;
            c.Send(reply);
        }

        // The battle set up by BattleLevel, won: the roles of the monsters the game says dropped join the members, the battle's coins,
        // exp and gems (its stage row's, the game's multipliers not applied) and its helper's friend points are added, and its stage is
        // marked cleared.
        private static void BattleResult(Request r, Context c)
        {
            Player p = c.Player;
            Battle battle = p.Battle ?? new Battle();
            r.B();
            int waves = r.I();
            r.I();
            r.I();
            List<string> dropped = new List<string>();
            for (int w = 0; w < waves; w++)
            {
                int monsters = r.I();
                for (int m = 0; m < monsters; m++)
                {
                    string roleID = w < battle.DropRoles.Count && m < battle.DropRoles[w].Count ? battle.DropRoles[w][m] : string.Empty;
                    if (r.B() == 1 && roleID.Length > 0)
                    {
                        dropped.Add(roleID);
                    }
                }
            }
            p.Coins += battle.Coin;
            p.Exp += battle.Exp;
            p.Gems += battle.Gem;
            p.FriendPoint += battle.HelperType == FRIEND_ADVENTURER ? ADVENTURER_POINT : battle.HelperType == FRIEND_FRIEND ? FRIEND_POINT : 0;
            if (p.Battle != null)
            {
                ClearStage(p, battle);
                OpenHardStages(p, battle);
                AddRecent(Store.RecentClears, Tuple.Create(p.Name, StageName(battle), dropped.Select(RoleName).ToList()));
            }
            p.Battle = null;
            Reply reply = Give(c, new TSSend_SynchronizeBattleResult().I(p.Rank).I(battle.Coin).I(battle.Exp).I(battle.Gem).I(p.Coins).I(p.Exp).I(p.FriendPoint), dropped);
            SendStages(c);
            c.Send(reply);
        }

        // The stage is marked cleared and the player's stages passed counted; the stages of its table that require it are opened.
        private static void ClearStage(Player p, Battle battle)
        {
            p.PassCount++;
            if (ClearEventStage(p, battle))
            {
                return;
            }
            List<StageState> list = battle.Type == BATTLE_HARD ? p.HardStages : battle.Type == BATTLE_ACTIVITY ? p.ActivityStages : p.Stages;
            StageState stage = list.FirstOrDefault(s => s.ID == battle.Island && s.Number == battle.Stage);
            if (stage == null)
            {
                stage = new StageState { ID = battle.Island, Number = battle.Stage };
                list.Add(stage);
            }
            stage.Status = STAGE_CLEAR;
            stage.PassCount++;
            foreach (Row next in Tables.Rows(StageTable(battle.Type)).Where(x => x["IslandID"] == battle.Island && x.Int("RequireStage") == battle.Stage))
            {
                if (!list.Any(s => s.ID == next["IslandID"] && s.Number == next.Int("StageNumber")))
                {
                    list.Add(new StageState { ID = next["IslandID"], Number = next.Int("StageNumber"), Status = STAGE_NEW });
                }
            }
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
            if (friend == null)
            {
                return;
            }
            p.Invites.Remove(friend.PlayerID);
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

        // Another player's invite code is taken once (the player is marked invited, the code's owner counts one more invite; a second
        // code is HAVE_GET); any other code is no code. No reward is given here.
        private static void InviteCode(Request r, Context c)
        {
            string code = r.S();
            Player inviter = Store.Players.FirstOrDefault(x => x != c.Player && x.InviteCode == code);
            int result = inviter == null ? INVITE_NO_CODE : c.Player.IsInvited == 1 ? INVITE_HAVE_GET : INVITE_NEW_GET;
            if (result == INVITE_NEW_GET)
            {
                c.Player.IsInvited = 1;
                inviter.InviteCount++;
            }
            c.Send(new TSSend_InviteCode().I(result));
        }

        // ---- assist ----

        // The counts the store holds and the open help requests of the other players.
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

        // ---- helpers ----

        // The roles join the player's members (TSSend_AddNewTeamMember first); the reply lists them: count, then per role exp, new, role ID.
        private static Reply Give(Context c, Reply reply, List<string> roleIDs)
        {
            List<Member> added = new List<Member>();
            reply.I(roleIDs.Count);
            foreach (string roleID in roleIDs)
            {
                bool isNew;
                Member m = c.Player.AddMember(roleID, 0, out isNew);
                added.Add(m);
                reply.I(m.Exp).B(isNew ? 1 : 0).S(m.RoleID);
            }
            SendNewMembers(c, added);
            return reply;
        }

        private static string RoleName(string roleID)
        {
            Row role = Tables.Find("role", "DataID", roleID);
            return role != null && role["Name"].Length > 0 ? role["Name"] : roleID;
        }

        // A stage's name as the game shows it: the text of its row's StageStrID in the file server's stage texts (their first column).
        private static string StageName(Battle battle)
        {
            Row stage = Tables.Rows(StageTable(battle.Type)).FirstOrDefault(x => x["IslandID"] == battle.Island && x.Int("StageNumber") == battle.Stage);
            string key = stage != null ? stage["StageStrID"] : battle.Island + "_" + battle.Stage;
            string file = Path.Combine(new Settings().DataRoot, "T2048", "Release", "Localization", "StageLocalization.txt");
            string line = File.Exists(file) ? File.ReadLines(file).FirstOrDefault(l => l.StartsWith(key + "\t", StringComparison.Ordinal)) : null;
            return line != null ? line.Split('\t')[1] : key;
        }

        // The highest level of the role's EXP upgrade row whose exp the member has reached (level 1 at least).
        private static int Level(string roleID, int exp)
        {
            Row role = Tables.Find("role", "DataID", roleID);
            Row row = role == null ? null : Tables.Rows("upgrade").FirstOrDefault(x => x["UpgradeID"] == role["UpgradeID"] && x.Int("Type") == UPGRADE_EXP);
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
