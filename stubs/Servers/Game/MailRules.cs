// Stand-in game server's answers for mail, friends and assist: the mails it makes (data/servers/mail.json: the tutorial's reward
// mail, the back office's system mail), a claim crediting the mail's own rewards, invite codes, and the assist counts and pushes.
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

namespace T2048Servers.Game
{
    // A system mail as the back office answers it ("system_mail"), its fields as TSysMailReturn.Parse reads them.
    public sealed class SystemMail
    {
        public int platform { get; set; }
        public long from_date { get; set; }
        public long to_date { get; set; }
        public string title { get; set; } = string.Empty;
        public string content { get; set; } = string.Empty;
        public string img { get; set; } = string.Empty;
        public string mail_id { get; set; } = string.Empty;
        public List<Dictionary<string, string>> item { get; set; } = new List<Dictionary<string, string>>();
    }

    // The back office's login reward tables (data/servers/loginreward.json), in the fields TRewardMgr reads.
    public sealed class LoginRewardTable
    {
        public long from_date { get; set; }
        public long to_date { get; set; }
        public string reward_type { get; set; } = string.Empty;
        public string circulation_way { get; set; } = string.Empty;
        public List<LoginRewardSet> set_reward { get; set; } = new List<LoginRewardSet>();
    }

    public sealed class LoginRewardSet
    {
        public string type { get; set; } = string.Empty;
        public List<Dictionary<string, string>> value { get; set; } = new List<Dictionary<string, string>>();
    }

    // The mails the servers make, from data/servers/mail.json.
    public sealed class MailData
    {
        public Mail TutorialReward;
        public List<SystemMail> SystemMail = new List<SystemMail>();
        // The helper's reward mail (type 7) by the help count's last digit, as TAssistReward previews it.
        public List<List<Reward>> AssistReward = new List<List<Reward>>();
    }

    public static partial class GameRules
    {
        // TMailRewardInfo's reward types: 1 currency (P1 1 gems, 2 coins, 3 friend points), 2 a role (P3), 3 an extension (P1 1 member
        // limit, 2 friend limit, 3 energy); the leaderboard mail reads 3 as a role with skill level P2 and 4 as the extension.
        private const int REWARD_CURRENCY = 1, REWARD_ROLE = 2, REWARD_EXTEND = 3, LEADER_REWARD_ROLE_SKILL = 3, LEADER_REWARD_EXTEND = 4;
        private const int MAIL_SYSTEM_REWARD = 1, MAIL_ACHIEVEMENT = 2, MAIL_LEADERBOARD = 6, MAIL_ASSIST = 7;
        // A help costs the helper the energy TAssistCheckUI.AssistCheck requires; a repeated request costs the gem TAssistFunctionUI
        // requires (the request's last byte 1).
        private const int ASSIST_ENERGY = 10, ASSIST_REPEAT_GEM = 1;

        private static MailData s_MailData;

        public static MailData Mails
        {
            get
            {
                return s_MailData ?? (s_MailData = ServerData<MailData>("mail.json"));
            }
        }

        // A file of the servers' own data (data/servers/<name>), or an empty one when there is none.
        private static T ServerData<T>(string name) where T : new()
        {
            string file = Path.Combine(new Settings().DataRoot, "servers", name);
            return File.Exists(file)
                ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true }) ?? new T()
                : new T();
        }

        // The clock the game compares with: UTC moved by the back office's time_zone (TTools.GetNowTimeTick; the back office answers 0).
        private static long Now()
        {
            return DateTime.UtcNow.Ticks;
        }

        // A new player's invite code: the four half-width letters and digits TInviteReward takes, the player ID in base 36 (its last
        // four places), or the next one no player holds.
        private static string NewInviteCode(string playerID)
        {
            const string DIGITS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            long number;
            long.TryParse(playerID, out number);
            for (long n = number; ; n++)
            {
                string code = string.Empty;
                for (long v = n, i = 0; i < 4; i++, v /= DIGITS.Length)
                {
                    code = DIGITS[(int)(v % DIGITS.Length)] + code;
                }
                if (!Store.Players.Any(x => x.InviteCode == code))
                {
                    return code;
                }
            }
        }

        // A mail for the player, made now; other rules (redeem, leaderboard, ads, assist) make theirs with it.
        public static Mail AddMail(Player p, int type, string id, string title, string desc, List<Reward> rewards)
        {
            Mail mail = new Mail { ID = id, Type = type, Title = title, Desc = desc, Ticks = Now(), Rewards = rewards };
            p.Mails.Add(mail);
            return mail;
        }

        // The tutorial's reward mail a new account finds (TTutorial4 steps 4-7 claim it), a copy of the data file's.
        private static void AddTutorialMail(Player p)
        {
            Mail m = Mails.TutorialReward;
            if (m != null)
            {
                AddMail(p, m.Type, m.ID, m.Title, m.Desc, m.Rewards.Select(w => new Reward { Type = w.Type, P1 = w.P1, P2 = w.P2, P3 = w.P3 }).ToList());
            }
        }

        // The back office's system mail for a player (its id there, or the game's): the data file's, less those the player claimed.
        public static List<SystemMail> SystemMails(string id)
        {
            lock (s_Lock)
            {
                Player p = Store.Players.FirstOrDefault(x => x.PlayerID == id || BackOffice.PlayerId(x.UDID) == id);
                return Mails.SystemMail.Where(m => p == null || !p.ClaimedSystemMails.Contains(m.mail_id)).ToList();
            }
        }

        // A claim: the mail the store holds (or a system mail not claimed yet, whose rewards are the back office's own items, turned
        // into rewards as the game turns them) leaves, its rewards are credited (a role first as TSSend_AddNewTeamMember), and the
        // reply carries the player's totals. Any other mail id credits nothing.
        private static void CheckMail(Request r, Context c)
        {
            Player p = c.Player;
            r.S();
            string mailID = r.S();
            int type = r.B();
            r.S();
            r.S();
            r.S();
            r.I();
            Mail mail = p.Mails.FirstOrDefault(m => m.ID == mailID);
            List<Reward> rewards = null;
            if (mail != null)
            {
                p.Mails.Remove(mail);
                rewards = mail.Rewards;
                type = mail.Type;
            }
            else if (Mails.SystemMail.Any(m => m.mail_id == mailID) && !p.ClaimedSystemMails.Contains(mailID))
            {
                p.ClaimedSystemMails.Add(mailID);
                rewards = Mails.SystemMail.First(m => m.mail_id == mailID).item.Select(ItemReward).ToList();
            }
            Credit(c, rewards ?? new List<Reward>(), type == MAIL_LEADERBOARD);
            c.Send(new TSSend_CheckMail().I(p.Gems).I(p.Coins).I(p.FriendPoint).I(p.Energy).I(p.MonsterLimit).I(p.FriendLimit));
        }

        // A back office item as TMailRoot turns it into a reward: items 1-3 a currency (P1 the item id), 4 the role its note names,
        // 5-7 reward type 3 (P1 1-3); the count is P2.
        private static Reward ItemReward(Dictionary<string, string> item)
        {
            int id = int.Parse(item["item_id"]);
            Reward reward = new Reward { Type = id <= 3 ? REWARD_CURRENCY : id == 4 ? REWARD_ROLE : REWARD_EXTEND, P1 = id <= 3 ? id : id - 4, P2 = int.Parse(item["item_count"]) };
            reward.P3 = id == 4 ? item["item_note"] : "0";
            return reward;
        }

        private static void Credit(Context c, List<Reward> rewards, bool leaderboard)
        {
            Player p = c.Player;
            List<Member> roles = new List<Member>();
            foreach (Reward w in rewards)
            {
                int extend = leaderboard ? LEADER_REWARD_EXTEND : REWARD_EXTEND;
                if (w.Type == REWARD_CURRENCY)
                {
                    p.Gems += w.P1 == 1 ? w.P2 : 0;
                    p.Coins += w.P1 == 2 ? w.P2 : 0;
                    p.FriendPoint += w.P1 == 3 ? w.P2 : 0;
                }
                else if (w.Type == extend)
                {
                    p.MonsterLimit += w.P1 == 1 ? w.P2 : 0;
                    p.FriendLimit += w.P1 == 2 ? w.P2 : 0;
                    p.Energy = w.P1 == 3 ? Math.Max(p.Energy, p.MaxEnergy) : p.Energy;
                }
                else if (w.Type == REWARD_ROLE || leaderboard && w.Type == LEADER_REWARD_ROLE_SKILL)
                {
                    if (Tables.Find("role", "DataID", w.P3) == null)
                    {
                        continue;
                    }
                    bool skill = w.Type == LEADER_REWARD_ROLE_SKILL;
                    for (int i = 0; i < (skill ? 1 : Math.Max(w.P2, 1)); i++)
                    {
                        bool isNew;
                        Member m = p.AddMember(w.P3, 0, out isNew);
                        m.SkillLevel = skill ? Math.Max(w.P2, 1) : m.SkillLevel;
                        roles.Add(m);
                    }
                }
            }
            SendNewMembers(c, roles);
        }
    
        // A request for help in a battle: kept with its time (the game's clock), counted; a repeated one costs its gem. The game
        // waits for the assist check after it.
        private static void AssistRequest(Request r, Context c)
        {
            Player p = c.Player;
            p.Assists.Add(new AssistEntry { Type = r.B(), StageName = r.S(), Ticks = Now() });
            if (r.B() == 1)
            {
                p.Gems -= ASSIST_REPEAT_GEM;
            }
            p.AssistRequestCount++;
            SendAssistCheck(c);
        }

        // Help to another player's request the game shows (the last open one): marked helped with one point, counted on both sides,
        // the helper's energy charged (the reply carries it) and its reward mail made; the helped player, when logged in, is told at once (TSSend_Assist).
        private static void Assist(Request r, Context c)
        {
            Player p = c.Player;
            Player target = Store.ById(r.S());
            string msg = r.S();
            AssistEntry entry = target?.Assists.LastOrDefault(a => a.HelperID.Length == 0 && !a.Used);
            if (entry != null && p.Energy >= ASSIST_ENERGY)
            {
                entry.HelperID = p.PlayerID;
                entry.Point = 1;
                p.Energy -= ASSIST_ENERGY;
                List<Reward> reward = Mails.AssistReward.Count == 0 ? new List<Reward>() : Mails.AssistReward[p.AssistCount % Mails.AssistReward.Count];
                AddMail(p, MAIL_ASSIST, "Assist" + Now(), string.Empty, string.Empty,
                    reward.Select(w => new Reward { Type = w.Type, P1 = w.P1, P2 = w.P2, P3 = w.P3 }).ToList());
                p.AssistCount++;
                p.AssistTotalCount++;
                target.BeAssistCount++;
                TSClient session = Store.SessionOf(target);
                if (session != null)
                {
                    Member offered = p.Offered();
                    session.SendAction(new TSSend_Assist().I(entry.Point).I(target.BeAssistCount).S(p.PlayerID).S(p.Name)
                        .S(offered != null ? offered.RoleID : string.Empty).S(msg ?? string.Empty));
                }
            }
            c.Send(new TSSend_AssistResult().I(p.Energy).S(p.EnergyUseTime).S(p.EnergyRecoverTime).S(DateTime.Now.Ticks));
        }
    }
}
#endif
