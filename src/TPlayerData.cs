/*
 * Holds one player's saved state in memory: profile and currency values, the member roster, five
 * four-slot teams, friends, stage progress, gacha, achievements, mail, leaderboard and assist
 * records. Most nested classes are plain records. TMember is the exception that derives level, HP
 * and attack from role table data. TTeam is the other: its slots hold copies of roster members,
 * and it writes LEADER and USED flags back onto the matching entries of m_MemberList, found
 * through TPlayer.Instance. The constructor creates every collection and team up front, so callers
 * can add to them without null checks.
 */
using System.Collections.Generic;

public class TPlayerData
{
    /// <summary>
    /// Each value is its own bit, so one member's status can hold several at once; a team leader,
    /// for example, carries LEADER | USED, which is 6. TTeam sets and clears them one at a time
    /// through Add and Remove.
    /// </summary>
    public enum STATUS_TYPE
    {
        NONE = 0,
        FAVORITE = 1 << 0,
        USED = 1 << 1,
        LEADER = 1 << 2,
        OFFER = 1 << 3
    }

    public class TGachaData
    {
        public string m_ID = string.Empty;
        public int m_EXP = 0;
        public bool m_IsNew = false;
    }

    public class TRoleRecord
    {
        public bool m_IsGet = false;
    }

    /// <summary>
    /// One owned role instance. m_SerialNumber identifies it in the roster, and -1 marks an empty
    /// team slot. m_RoleID, m_DataIndex and m_RoleData tie it to its row in the role table, so
    /// SetID must run before ResetByExp or ResetByLevel, which return without change while
    /// m_RoleData is null.
    /// </summary>
    public class TMember
    {
        public string m_RoleID = string.Empty;
        public int m_DataIndex = -1;
        public int m_Level = 0;
        public int m_HP = 0;
        public int m_Atk = 0;
        public int m_BaseAtk = 0;
        public int m_EXP = 0;
        public STATUS_TYPE e_Status = STATUS_TYPE.NONE;
        public int m_SerialNumber = -1;
        public int m_SkillLevel = 1;
        protected TRoleDataCenter.TRoleData m_RoleData = null;

        public TRoleDataCenter.TRoleData RoleData { get { return m_RoleData; } }

        /// <summary>
        /// Returns every field to its declared initial value, which is how a team slot is emptied;
        /// the -1 serial number is what Dismiss and Formation skip.
        /// </summary>
        public void Clear()
        {
            m_RoleID = string.Empty;
            m_DataIndex = -1;
            m_Level = 0;
            m_HP = 0;
            m_Atk = 0;
            m_BaseAtk = 0;
            m_EXP = 0;
            e_Status = STATUS_TYPE.NONE;
            m_SerialNumber = -1;
            m_SkillLevel = 1;
            m_RoleData = null;
        }

        /// <summary>
        /// Copies all fields, including the role data reference and the status flags, from iMember,
        /// which must not be null; TTeam uses it to refresh a slot from the roster entry.
        /// </summary>
        public void Copy(TMember iMember)
        {
            m_RoleID = iMember.m_RoleID;
            m_DataIndex = iMember.m_DataIndex;
            m_Level = iMember.m_Level;
            m_HP = iMember.m_HP;
            m_Atk = iMember.m_Atk;
            m_BaseAtk = iMember.m_BaseAtk;
            m_EXP = iMember.m_EXP;
            e_Status = iMember.e_Status;
            m_SerialNumber = iMember.m_SerialNumber;
            m_SkillLevel = iMember.m_SkillLevel;
            m_RoleData = iMember.m_RoleData;
        }

        /// <summary>
        /// Derives the level from iExp through the role's upgrade table, caps it at the role's
        /// MaxLV, then recomputes HP, attack and base attack for that level. If ExpToLevel gives 60
        /// and MaxLV is 50, m_Level becomes 50 while m_EXP still keeps the full iExp.
        /// </summary>
        public void ResetByExp(int iExp)
        {
            if (m_RoleData == null)
                return;

            TUpgradeDataCenter.TUpgradeOutputData nData
                = TUpgradeDataCenter.Instance.ExpToLevel(m_RoleData.UpgradeID, iExp);

            m_Level     = UnityEngine.Mathf.Min(nData.m_Level, m_RoleData.MaxLV);

            // Each stat goes through TFormula.LinearInterpolation with the role's start and max
            // values, levels 1 and MaxLV, and the capped level, then is floored to an int; attack
            // and base attack below follow the same pattern.
            m_HP        = UnityEngine.Mathf.FloorToInt(TFormula.LinearInterpolation(m_RoleData.HP, m_RoleData.MaxHp, 1.0f, m_RoleData.MaxLV, m_Level));

            m_Atk       = UnityEngine.Mathf.FloorToInt(TFormula.LinearInterpolation(m_RoleData.ATK, m_RoleData.MaxATK, 1.0f, m_RoleData.MaxLV, m_Level));

            m_BaseAtk   = UnityEngine.Mathf.FloorToInt(TFormula.LinearInterpolation(m_RoleData.BasicATK, m_RoleData.BasicMaxATK, 1.0f, m_RoleData.MaxLV, m_Level));

            m_EXP       = iExp;
        }

        /// <summary>
        /// The reverse of ResetByExp: the level is given and the EXP is looked up. LevelToExp
        /// receives iLevel as passed, before the MaxLV cap is applied to m_Level and the stats
        /// below.
        /// </summary>
        public void ResetByLevel(int iLevel)
        {
            if (m_RoleData == null)
                return;

            TUpgradeDataCenter.TUpgradeOutputData nData
                = TUpgradeDataCenter.Instance.LevelToExp(m_RoleData.UpgradeID, iLevel);

            m_Level = UnityEngine.Mathf.Min(iLevel, m_RoleData.MaxLV);

            m_HP = UnityEngine.Mathf.FloorToInt(TFormula.LinearInterpolation(m_RoleData.HP, m_RoleData.MaxHp, 1.0f, m_RoleData.MaxLV, m_Level));

            m_Atk = UnityEngine.Mathf.FloorToInt(TFormula.LinearInterpolation(m_RoleData.ATK, m_RoleData.MaxATK, 1.0f, m_RoleData.MaxLV, m_Level));

            m_BaseAtk = UnityEngine.Mathf.FloorToInt(TFormula.LinearInterpolation(m_RoleData.BasicATK, m_RoleData.BasicMaxATK, 1.0f, m_RoleData.MaxLV, m_Level));

            m_EXP = nData.m_Exp;
        }

        /// <summary>
        /// Resolves the role in two steps, ID to table index and then index to data, and caches
        /// both. Stats are not recomputed here, so a ResetByExp or ResetByLevel call must follow to
        /// fill level, HP and attack.
        /// </summary>
        public void SetID(string iID)
        {
            m_RoleID = iID;
            m_DataIndex = TRoleDataCenter.Instance.ID2Index(m_RoleID);
            m_RoleData = TRoleDataCenter.Instance.GetData(m_DataIndex);
        }
    }

    /// <summary>
    /// A team of four slots, with slot 0 as the leader. Slots are separate TMember objects holding
    /// copies of roster members, so status changes are made on the roster entry in m_MemberList and
    /// reach a slot only through Formation.
    /// </summary>
    public class TTeam
    {
        /// <summary>
        /// Position of this team in TPlayerData.m_TeamArray, set by its constructor; Dismiss passes
        /// it to IsMemberInOtherTeam.
        /// </summary>
        public int              m_Index = 0;
        public TMember[]        m_TeamMember = null;
        /// <summary>
        /// Serial number per slot, with -1 for empty; Formation rebuilds it from the slots and
        /// Clear resets it.
        /// </summary>
        public int[]            m_MemberSerialNumber = null;

        public TTeam()
        {
            m_TeamMember = new TMember[4];
            for (int i = 0; i < m_TeamMember.Length; i++)
                m_TeamMember[i] = new TMember();

            m_MemberSerialNumber = new int[4];
            for (int i = 0; i < m_MemberSerialNumber.Length; i++)
                m_MemberSerialNumber[i] = -1;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the team, and only drops references.
        /// </summary>
        ~TTeam()
        {
            for (int i = 0; i < m_TeamMember.Length; i++)
                m_TeamMember[i] = null;
            m_TeamMember = null;
            m_MemberSerialNumber = null;
        }

        public void Clear()
        {
            foreach (TMember nMember in m_TeamMember)
                nMember.Clear();

            for (int i = 0; i < m_MemberSerialNumber.Length; i++)
                m_MemberSerialNumber[i] = -1;
        }

        /// <summary>
        /// A null source is ignored. The source arrays are read with this team's lengths, so both
        /// teams must have the four slots the constructor makes; m_Index is not copied.
        /// </summary>
        public void Copy(TTeam iTeam)
        {
            if (iTeam == null)
                return;

            for (int i = 0; i < m_TeamMember.Length; i++)
                m_TeamMember[i].Copy(iTeam.m_TeamMember[i]);

            for (int i = 0; i < m_MemberSerialNumber.Length; i++)
                m_MemberSerialNumber[i] = iTeam.m_MemberSerialNumber[i];
        }

        /// <summary>
        /// Empties the whole team. Before Clear wipes the slot serial numbers, each slot's roster
        /// entry loses LEADER and USED. Three kinds of slot are skipped and keep their flags: empty
        /// slots, serial numbers no longer in the roster, and members that IsMemberInOtherTeam
        /// reports as placed elsewhere.
        /// </summary>
        public void Dismiss()
        {
            for (int i = 0; i < m_TeamMember.Length; i++)
            {
                if (m_TeamMember[i].m_SerialNumber == -1)
                    continue;
                if (TPlayer.Instance.IsMemberInOtherTeam(m_Index, i))
                    continue;
                int nMemberIndex = TPlayer.Instance.GetMemberIndexBySN(m_TeamMember[i].m_SerialNumber);
                if (nMemberIndex < 0)
                    continue;
                TMember nMember = TPlayer.Instance.PlayerData.m_MemberList[nMemberIndex];
                nMember.e_Status = nMember.e_Status.Remove(STATUS_TYPE.LEADER);
                nMember.e_Status = nMember.e_Status.Remove(STATUS_TYPE.USED);
            }
            Clear();
        }

        /// <summary>
        /// Empties one slot, with iIndex from 0 to 3. Unlike Dismiss, it does not ask whether the
        /// member sits in another team, so its roster flags are cleared regardless.
        /// m_MemberSerialNumber[iIndex] keeps its old value until the next Formation or Clear.
        /// </summary>
        public void DismissOne(int iIndex)
        {
            if (m_TeamMember[iIndex].m_SerialNumber == -1)
                return;
            int nMemberIndex = TPlayer.Instance.GetMemberIndexBySN(m_TeamMember[iIndex].m_SerialNumber);
            if (nMemberIndex < 0)
                return;
            TMember nMember = TPlayer.Instance.PlayerData.m_MemberList[nMemberIndex];
            nMember.e_Status = nMember.e_Status.Remove(STATUS_TYPE.LEADER);
            nMember.e_Status = nMember.e_Status.Remove(STATUS_TYPE.USED);

            m_TeamMember[iIndex].Clear();
        }

        /// <summary>
        /// Marks each placed roster member USED, plus LEADER for slot 0, then copies the roster
        /// entry back into the slot so the slot carries the new flags and current stats. Copying
        /// first would leave the slot without them. Slots with serial numbers 12, -1, 7, -1 give
        /// the same serial array, with member 12 flagged LEADER and USED and member 7 flagged USED.
        /// </summary>
        public void Formation()
        {
            for (int i = 0; i < m_TeamMember.Length; i++)
            {
                if (m_TeamMember[i].m_SerialNumber == -1)
                    continue;
                int nMemberIndex = TPlayer.Instance.GetMemberIndexBySN(m_TeamMember[i].m_SerialNumber);
                if (nMemberIndex < 0)
                    continue;
                TMember nMember = TPlayer.Instance.PlayerData.m_MemberList[nMemberIndex];
                if (i == 0)
                    nMember.e_Status = nMember.e_Status.Add(STATUS_TYPE.LEADER);
                nMember.e_Status = nMember.e_Status.Add(STATUS_TYPE.USED);
                m_TeamMember[i].Copy(nMember);
            }
            // Slots whose serial number was not found in the roster are left unchanged, and their
            // number is still copied here.
            for (int i = 0; i < m_MemberSerialNumber.Length; i++)
                m_MemberSerialNumber[i] = m_TeamMember[i].m_SerialNumber;
        }
    }

    public class TFriendData
    {
        public string m_PlayerID = string.Empty;
        public string m_Name = string.Empty;
        public int m_Rank = 0;
        public int m_FriendType = 0;
        public string m_RoleID = string.Empty;
        public int m_RoleLV = 0;
        public long m_LoginTime = 0;
        public int m_SkillLevel = 0;
        public byte m_Passive1Get = 0;
        public byte m_Passive2Get = 0;
        public long m_UseTime = 0;

        public void Clear()
        {
            m_Name = string.Empty;
            m_Rank = 0;
            m_FriendType = 0;
            m_RoleID = string.Empty;
            m_RoleLV = 0;
            m_LoginTime = 0;
            m_PlayerID = string.Empty;
            m_SkillLevel = 1;
            m_Passive1Get = 0;
            m_Passive2Get = 0;
            m_UseTime = 0;
        }
    }

    public class TStageData
    {
        public int m_SerialNumber = 0;
        public TGlobalEnum.STAGE_STATUS e_Status = TGlobalEnum.STAGE_STATUS.NONE;
        public int m_PassCount = 0;
    }

    public class TStoryStageData
    {
        public TGlobalEnum.STAGE_STATUS m_Stage1Status = TGlobalEnum.STAGE_STATUS.NONE;
        public TGlobalEnum.STAGE_STATUS m_Stage2Status = TGlobalEnum.STAGE_STATUS.NONE;
    }

    public class TActivityPlaytimesData
    {
        public int m_PlayTimes = 0;
        public long m_LastPlaytimeTicks = 0;
    }

    public class TAchievementData
    {
        public string m_AchievementID = null;
        public bool m_JustGet = false;
    }

    public class TRewardInfo
    {
        public int m_RewardType = (int)TGlobalEnum.REWARD_TYPE.NONE;
        public int m_RewardP1 = 0;
        public int m_RewardP2 = 0;
        public string m_RewardP3 = null;
    }

    public class TMailInfo
    {
        public string m_ID = null;
        public int m_MailType = 0;//系統或是好友郵件
        public string m_MailTitle = null;
        public string m_MailDesc = null;
        public long m_DateTime = 0;
        public int m_LimitDay = 0;
        public List<TRewardInfo> m_RewardList = null;

        public TMailInfo()
        {
            m_RewardList = new List<TRewardInfo>();
        }

        ~TMailInfo()
        {
            m_RewardList.Clear();
            m_RewardList = null;
        }
    }

    public class TAssistInfo
    {
        public string m_PlayerName = null;
        public string m_PlayerID = null;
        public long   m_Time = 0;
        public string m_RoleID = null;
        public string m_StageName = null;

        public TAssistInfo()
        { }

        ~TAssistInfo()
        { }
    }

    public class TAssistData
    {
        public TGlobalEnum.ASSIST_TYPE m_AssistType;
        public long m_AssistTime;
        public int m_AssistPoint;
        public bool m_IsUsed;

        public TAssistData()
        { }

        ~TAssistData()
        { }
    }

    public class TStoreFeedbackData
    {
        public int m_Type = 0;
        public float m_Count = 0;
        public long m_LimitTime = 0;
    }

    public class TLeaderboardPointData
    {
        public int m_NO = 0;
        public int m_UsePoint = 0;
        public int m_TotalPoint = 0;
        public List<TRankExchangeDataCenter.TRankExchangeData> m_RankExchangeDataList = null;
        public List<TLaederboardData> m_LaederboardList = new List<TLaederboardData>();

        public TLeaderboardPointData()
        {
            m_RankExchangeDataList = new List<TRankExchangeDataCenter.TRankExchangeData>();
            m_LaederboardList = new List<TLaederboardData>();
        }

        ~TLeaderboardPointData()
        {
            m_RankExchangeDataList.Clear();
            m_RankExchangeDataList = null;
            m_LaederboardList.Clear();
            m_LaederboardList = null;
        }
    }

    public class TLaederboardData
    {
        public string m_PlayerID = null;
        public string m_PlayerName = null;
        public string m_OfferRoleID = null;
        public int m_Rank = 0;
        public int m_NO = 0;
        public int m_Level = 0;
        public long m_TotalPoint;
    }

    public int              m_Rank = 0;
    public string           m_PlayerID = string.Empty;
    public string           m_FaceBookID = string.Empty;
    public string           m_InviteCode = string.Empty;
    public string           m_PlayerName = string.Empty;
    protected int           m_EXP = 0;
    public int              m_MaxEnergyPoint = 0;
    public int              m_CurrentEnergyPoint = 0;
    public int              m_FriendPoint = 0;
    public TGlobalEnum.TUTORIAL_TYPE        m_ToturialType = TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_1;
    public int              m_Coins = 0;
    public int              m_Gems = 0;
    public int              m_MonsterLimit = 0;
    public List<TMember>    m_MemberList = null;
    public TTeam[]          m_TeamArray = null;
    /// <summary>
    /// Index into m_TeamArray used by SelectTeam. The setter accepts any int, but SelectTeam only
    /// works for 0 to 4 and throws IndexOutOfRangeException otherwise.
    /// </summary>
    protected int           m_SelectTeamIndex = 0;
    public int              m_OfferRoleSN = 0;
    public TRoleDataCenter.TRoleData m_OfferRoleData = null;
    public TMember m_OfferRoleMember = null;

    public List<TFriendData> m_FriendList = null;
    public List<TFriendData> m_FriendInviteList = null;
    public Dictionary<string, List<TStageData>> m_StageStatusData = null;
    public Dictionary<string, List<TStageData>> m_ActivityStageStatusData = null;
    public Dictionary<string, TActivityPlaytimesData> m_ActivityPlaytimesData = null;
    public Dictionary<string, TStoryStageData> m_StoryStageStatusData = null;
    public Dictionary<string, List<TStageData>> m_HardStageStatusData = null;
    public long m_EnergyUseTimeTick = 0;
    public long m_EnergyRecoverTime = 0;
    public long m_EnergyNowTime = 0;
    public List<TGachaData>                 m_GachaList = null;
    public Dictionary<string, TRoleRecord>  m_RoleRecordDir = null;
    public List<TAchievementData>           m_AchievementList = null;
    public List<TAchievementData>           m_HideAchievementList = null;
    public int                              m_FriendLimitPoint = 0;
    public List<TMailInfo>            m_MailList = null;
    public List<TSysMailInfo>         m_SysMailInfoList = null;
    public int                         m_FeedbackFriendPoint = 0;
    public int                         m_InviteCount = 0;
    public int                         m_IsInvite = 0;
    public int                         m_LoginCount = 0;
    public TStoreFeedbackData       m_StoreFeedbackData = null;
    public TLeaderboardPointData    m_LeaderboardPointData = null;
    public int                      m_PassCount = 0;

    public List<TAssistInfo>        m_AssistList = null;
    public int                         m_AssistCount = 0;
    public int                         m_BeAssistCount = 0;
    public int                         m_AssistTotalCount = 0;
    public int                         m_AssistRequestCount = 0;
    public List<TAssistData>        m_AssistData = null;

    /// <summary>
    /// Creates all collections and the five teams up front, giving each team its array position as
    /// m_Index; the offer role fields stay null.
    /// </summary>
    public TPlayerData()
    {
        m_MemberList = new List<TMember>();
        m_TeamArray = new TTeam[5];
        for (int i = 0; i < m_TeamArray.Length; i++)
        {
            m_TeamArray[i] = new TTeam();
            m_TeamArray[i].m_Index = i;
        }
        m_FriendList = new List<TFriendData>();
        m_FriendInviteList = new List<TFriendData>();
        m_StageStatusData = new Dictionary<string, List<TStageData>>();
        m_ActivityStageStatusData = new Dictionary<string, List<TStageData>>();
        m_ActivityPlaytimesData = new Dictionary<string, TActivityPlaytimesData>();
        m_StoryStageStatusData = new Dictionary<string, TStoryStageData>();
        m_GachaList = new List<TGachaData>();
        m_RoleRecordDir = new Dictionary<string, TRoleRecord>();
        m_AchievementList = new List<TAchievementData>();
        m_MailList = new List<TMailInfo>();
        m_SysMailInfoList = new List<TSysMailInfo>();
        m_HardStageStatusData = new Dictionary<string, List<TStageData>>();
        m_StoreFeedbackData = new TStoreFeedbackData();
        m_LeaderboardPointData = new TLeaderboardPointData();
        m_HideAchievementList = new List<TAchievementData>();
        m_AssistList = new List<TAssistInfo>();
        m_AssistData = new List<TAssistData>();
    }

    /// <summary>
    /// Runs only when the garbage collector finalizes the object. It empties the inner stage lists
    /// and then the collections before dropping the references.
    /// </summary>
    ~TPlayerData()
    {
        m_MemberList.Clear();
        m_MemberList = null;
        for (int i = 0; i < m_TeamArray.Length; i++)
            m_TeamArray[i] = null;
        m_TeamArray = null;
        foreach(KeyValuePair<string,List<TStageData>> nData in m_StageStatusData)
        {
            nData.Value.Clear();
        }
        m_StageStatusData.Clear();
        m_StageStatusData = null;
        foreach(KeyValuePair<string,List<TStageData>> nData in m_ActivityStageStatusData)
        {
            nData.Value.Clear();
        }
        foreach(KeyValuePair<string,List<TStageData>> nData in m_HardStageStatusData)
        {
            nData.Value.Clear();
        }
        m_ActivityStageStatusData.Clear();
        m_ActivityStageStatusData = null;
        m_ActivityPlaytimesData.Clear();
        m_ActivityPlaytimesData = null;
        m_StoryStageStatusData.Clear();
        m_StoryStageStatusData = null;
        m_FriendList.Clear();
        m_FriendList = null;
        m_FriendInviteList.Clear();
        m_FriendInviteList = null;
        m_GachaList.Clear();
        m_GachaList = null;
        m_RoleRecordDir.Clear();
        m_RoleRecordDir = null;
        m_AchievementList.Clear();
        m_AchievementList = null;
        m_MailList.Clear();
        m_MailList = null;
        m_AssistList.Clear();
        m_AssistList = null;
        m_AssistData.Clear();
        m_AssistData = null;
        m_HardStageStatusData.Clear();
        m_HardStageStatusData = null;
        m_HideAchievementList.Clear();
        m_HideAchievementList = null;
    }

    public int EXP
    {
        get { return m_EXP; }
        set { m_EXP = value; }
    }
    public int SelectTeamIndex
    {
        get { return m_SelectTeamIndex; }
        set { m_SelectTeamIndex = value; }
    }
    public TTeam SelectTeam { get { return m_TeamArray[m_SelectTeamIndex]; } }
}
