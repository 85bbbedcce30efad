// Stand-in game server's player store: every account the game made, kept in memory and saved to players.json in a folder from a setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Fenvelin.Network;

namespace T2048Servers.Game
{
    public sealed class Member
    {
        public int SN;
        public string RoleID = string.Empty;
        public int Exp;
        public int Status;
        public int SkillLevel = 1;
    }

    public sealed class StageState
    {
        public string ID = string.Empty;
        public int Number;
        public int Status;
        public int PassCount;
    }

    public sealed class StoryState
    {
        public string RoleID = string.Empty;
        public int Stage1;
        public int Stage2;
    }

    public sealed class Reward
    {
        public int Type;
        public int P1;
        public int P2;
        public string P3 = string.Empty;
    }

    public sealed class Mail
    {
        public string ID = string.Empty;
        public int Type;
        public string Title = string.Empty;
        public string Desc = string.Empty;
        public long Ticks;
        public int LimitDay;
        public List<Reward> Rewards = new List<Reward>();
    }

    public sealed class AssistEntry
    {
        public int Type;
        public long Ticks;
        public int Point;
        public bool Used;
        public string StageName = string.Empty;
        public string HelperID = string.Empty;
    }

    // The battle set up for the player (TSSend_BattleLevel), kept until its result, fail or exit.
    public sealed class Battle
    {
        public int SN;
        public int Type;
        public int Stage;
        public string Island = string.Empty;
        public int Coin;
        public int Exp;
        public int Gem;
        public int HelperType;
        public List<List<string>> DropRoles = new List<List<string>>();
    }

    public sealed class Player
    {
        public string PlayerID = string.Empty;
        public string UDID = string.Empty;
        public string AccountID = string.Empty;
        public int AccountType;
        public string Name = string.Empty;
        public string InviteCode = string.Empty;
        public int Rank = 1;
        public int Exp;
        public int MaxEnergy;
        public int Energy;
        public int FriendPoint;
        public int Tutorial;
        public int Coins;
        public int Gems;
        public int MonsterLimit;
        public int FriendLimit;
        public int FeedbackFriendPoint;
        public int InviteCount;
        public int IsInvited;
        public int LoginCount;
        public int PassCount;
        public int AssistCount;
        public int BeAssistCount;
        public int AssistTotalCount;
        public int AssistRequestCount;
        public long EnergyUseTime;
        public long EnergyRecoverTime;
        public int RankPoint;
        public int RankPointTotal;
        // The days of login (all, and in a row up to the last), the last one and the last one whose login reward was given.
        public int LoginDays;
        public int LoginStreak;
        public string LastLoginDay = string.Empty;
        public string LastRewardDay = string.Empty;
        public int StoreFeedbackReceived;
        public int SelectTeam;
        public int OfferSN = -1;
        public int[] Teams = Enumerable.Repeat(-1, 20).ToArray();
        public int NextSN = 1;
        public int NextBattleSN = 1;
        public List<Member> Members = new List<Member>();
        public List<StageState> Stages = new List<StageState>();
        public List<StageState> ActivityStages = new List<StageState>();
        public List<StageState> HardStages = new List<StageState>();
        public List<StoryState> Stories = new List<StoryState>();
        public List<string> Achievements = new List<string>();
        public List<string> HiddenAchievements = new List<string>();
        public Dictionary<string, List<int>> HiddenCounters = new Dictionary<string, List<int>>();
        public List<Mail> Mails = new List<Mail>();
        // The back office's system mails (mail_id) the player claimed: the back office sends them no more.
        public List<string> ClaimedSystemMails = new List<string>();
        public List<string> RoleRecord = new List<string>();
        public List<string> Friends = new List<string>();
        public List<string> Invites = new List<string>();
        public List<AssistEntry> Assists = new List<AssistEntry>();
        public string TransferPassword = string.Empty;
        // The 10-character code another device takes the account over with (with TransferPassword), issued at the first set.
        public string TransferID = string.Empty;
        // The redeem codes the player used.
        public List<string> RedeemedCodes = new List<string>();
        public string FirstGachaRole = string.Empty;
        public Battle Battle;

        public Member Find(int sn)
        {
            return Members.FirstOrDefault(m => m.SN == sn);
        }

        // Adds a role to the player's members and to the record of roles got; isNew tells whether it was not owned before.
        public Member AddMember(string roleID, int exp, out bool isNew)
        {
            isNew = !Members.Any(m => m.RoleID == roleID);
            Member member = new Member { SN = NextSN++, RoleID = roleID, Exp = exp };
            Members.Add(member);
            if (!RoleRecord.Contains(roleID))
            {
                RoleRecord.Add(roleID);
            }
            return member;
        }

        public void RemoveMembers(IEnumerable<int> sns)
        {
            HashSet<int> gone = new HashSet<int>(sns);
            Members.RemoveAll(m => gone.Contains(m.SN));
            for (int i = 0; i < Teams.Length; i++)
            {
                if (gone.Contains(Teams[i]))
                {
                    Teams[i] = -1;
                }
            }
            if (gone.Contains(OfferSN))
            {
                OfferSN = -1;
            }
        }

        // The offered role: the chosen one, else the first of the selected team, else the first member.
        public Member Offered()
        {
            return Find(OfferSN) ?? Find(Teams[SelectTeam * 4]) ?? Members.FirstOrDefault();
        }
    }

    public sealed class PlayerStore
    {
        private const string FILE_NAME = "players.json";
        private static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        private readonly string m_File;
        private readonly Dictionary<TSClient, string> m_Sessions = new Dictionary<TSClient, string>();
        private readonly Dictionary<TSClient, Tuple<string, string>> m_Pending = new Dictionary<TSClient, Tuple<string, string>>();

        public List<Player> Players = new List<Player>();

        // Marquee lines: recent gacha pulls (name, role names) and stage clears (name, stage, dropped role names).
        public readonly List<Tuple<string, List<string>>> RecentGacha = new List<Tuple<string, List<string>>>();
        public readonly List<Tuple<string, string, List<string>>> RecentClears = new List<Tuple<string, string, List<string>>>();

        // folder null or empty: memory only.
        public PlayerStore(string folder)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
                m_File = Path.Combine(folder, FILE_NAME);
                if (File.Exists(m_File))
                {
                    Players = JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(m_File), s_Json) ?? new List<Player>();
                }
            }
        }

        public string FilePath
        {
            get { return m_File; }
        }

        public void Save()
        {
            if (m_File == null)
            {
                return;
            }
            string temp = m_File + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(Players, s_Json));
            File.Move(temp, m_File, true);
        }

        public Player ByUdid(string udid)
        {
            return string.IsNullOrEmpty(udid) ? null : Players.FirstOrDefault(p => p.UDID == udid);
        }

        public Player ById(string id)
        {
            return string.IsNullOrEmpty(id) ? null : Players.FirstOrDefault(p => p.PlayerID == id);
        }

        public void Bind(TSClient session, Player player)
        {
            m_Sessions[session] = player.PlayerID;
            m_Pending.Remove(session);
        }

        // A device that logged in without an account: its id pair, kept until it creates one.
        public void BindPending(TSClient session, string udid, string playerID)
        {
            m_Pending[session] = Tuple.Create(udid, playerID);
        }

        public Tuple<string, string> Pending(TSClient session)
        {
            Tuple<string, string> pending;
            return m_Pending.TryGetValue(session, out pending) ? pending : null;
        }

        public Player Of(TSClient session)
        {
            string id;
            return session != null && m_Sessions.TryGetValue(session, out id) ? ById(id) : null;
        }

        // The session a player is logged in with, or null.
        public TSClient SessionOf(Player player)
        {
            return m_Sessions.FirstOrDefault(s => s.Value == player.PlayerID).Key;
        }

        public void Unbind(TSClient session)
        {
            m_Sessions.Remove(session);
            m_Pending.Remove(session);
        }
    }
}
