/*
 * Checks a fixed set of hidden achievements against player state and asks the server for their
 * reward. Each public entry point clears m_AchIDList, then runs a subset of the protected Check
 * methods. Each Check method appends the achievement IDs whose condition holds. If anything was
 * appended, the entry point sends TCSend_HideAchievementReward. The conditions read counters in
 * THideAchievementData, player data through TPlayer.Instance, role data from TRoleDataCenter and
 * flag fields of this object, so a check's outcome depends on those being updated before the call.
 * ShowAchievementBoard and the login path open the achievement board through TMaskUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fenvelin.Network.T2048;

public class TAchievementManager
{
    /// <summary>
    /// Each role has its own bit so CheckMember can OR several into e_MainRoleType. Ach60014 needs
    /// TCoreTools.Has to report every declared value present, and Enum.GetValues yields NONE and
    /// MAX among those values.
    /// </summary>
    public enum MAIM_ROLE
    {
        NONE = 0,
        PHIL = 1 << 0,
        JILL = 1 << 1,
        NEO  = 1 << 2,
        KNICKS = 1 << 3,
        RUI_YA = 1 << 4,
        MAX    = 17,
    }
    /// <summary>
    /// Uses the same flag scheme for CheckBattleMember's e_MushroomType: three one-bit values, with
    /// NONE and MAX also among the values tested for Ach60018.
    /// </summary>
    public enum MUSHROOM
    {
        NONE = 0,
        PRIME_MINISTER = 1 << 0,
        KING = 1 << 1,
        GUARD = 1 << 2,
        MAX = 5,
    }
    /// <summary>
    /// Holds the counters and flags the hidden-achievement checks read. Nothing in this class
    /// changes them, and most checks compare them by exact equality, so a condition holds only
    /// while a counter sits on its target value.
    /// </summary>
    public class THideAchievementData
    {
        public int                  m_MultiGachaConsecutiveTimes;
        public int                  m_SingleGachaConsecutiveTimes;
        public int                  m_RecoverEnergyTimes;
        public int                  m_BattleFullTimes;
        public int                  m_BattleFailTimes;
        public int                  m_RankFirstPlaceTimes;
        public int                  m_RankTopThreeTimes;
        /// <summary>
        /// Used as a flag: CheckBattleData grants Ach60019 only when it equals 1.
        /// </summary>
        public int                  m_IsBattleMaxLevel;
        /// <summary>
        /// Unlike the other counters it is compared with &gt;= 5, so Ach60020 is appended on every
        /// battle-data check while it stays at five or more.
        /// </summary>
        public int                  m_ThisBattleContinueCount;
        /// <summary>
        /// ShowAchievementBoard opens the board when this list is non-empty.
        /// </summary>
        public List<string>         m_ReachHideAchievementIDList;
        public THideAchievementData()
        {
            m_ReachHideAchievementIDList = new List<string>();
        }
        ~THideAchievementData()
        {
            m_ReachHideAchievementIDList.Clear();
            m_ReachHideAchievementIDList = null;
        }
    }
    public THideAchievementData     m_HideAchievementData;
    /// <summary>
    /// When the login check finds nothing new, a non-empty list here still opens the achievement
    /// board.
    /// </summary>
    public List<string>             m_ReachAchievementIDList;
    /// <summary>
    /// Holds the IDs matched by the current pass. Every public check entry point clears it first,
    /// so it never carries results from an earlier pass.
    /// </summary>
    public List<string>             m_AchIDList;

    /// <summary>
    /// Must be filled by the caller before CheckReachAchByType(SELL). CheckSellMember only reads it
    /// and does not clear it.
    /// </summary>
    public List<TBackbagMonsterInfo>    m_SellMembers;
    /// <summary>
    /// e_AttributeType and e_MainRoleType are only ever added to and never reset here, so bits
    /// collected by one check persist into later calls; e_MushroomType is cleared in CheckBattleMember.
    /// </summary>
    protected TGlobalEnum.BUFFSTAGE_PARAMETER    e_AttributeType;
    protected MAIM_ROLE e_MainRoleType;
    protected MUSHROOM e_MushroomType;
    public TAchievementManager()
    {
        m_HideAchievementData = new THideAchievementData();
        m_ReachAchievementIDList = new List<string>();
        m_AchIDList = new List<string>();
        m_SellMembers = new List<TBackbagMonsterInfo>();
    }
    ~TAchievementManager()
    {
        m_HideAchievementData = null;
        m_ReachAchievementIDList.Clear();
        m_ReachAchievementIDList = null;
    }
    /// <summary>
    /// Requests the board only when some hidden achievement is listed in player data or already
    /// reached, and only if no board instance exists yet. The reached list is read through
    /// TPlayer.Instance.AchievementManager, not through this object.
    /// </summary>
    public void ShowAchievementBoard()
    {
        if (TPlayer.Instance.PlayerData.m_HideAchievementList.Count != 0
            || TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ReachHideAchievementIDList.Count != 0)
        {
            if (TAchievementBoardUI.Instance == null)
            {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ACHIEVEMENT_BOARD, null);
            }
        }
    }
    /// <summary>
    /// 登入檢查成就
    /// </summary>
    public void CheckLoginReachAch()
    {
        // Login runs every check except CheckBattleMember and CheckSellMember.
        m_AchIDList.Clear();
        CheckCurrency();
        CheckLeaderboard();
        CheckBehaviorProps();
        CheckBattleData();
        CheckGacha();
        CheckRankExchange();
        CheckMember();
        // When new IDs matched, only the reward request is sent and no board is opened here. Only
        // when none matched does an existing reached list open the board.
        if (m_AchIDList.Count != 0)
        {
            TConnectServer.Instance.SendAction(new TCSend_HideAchievementReward());
        }
        else
        {
            if (m_ReachAchievementIDList.Count != 0)
            {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ACHIEVEMENT_BOARD, null);
            }
        }
    }
    /// <summary>
    /// 檢查成就:取得獎勵
    /// </summary>
    public void CheckRewardReachAch()
    {
        // Runs after a reward is received; the leaderboard, battle data, gacha and selling checks
        // are not run here.
        m_AchIDList.Clear();
        CheckCurrency();
        CheckBehaviorProps();
        CheckMember();
        CheckBattleMember();
        CheckRankExchange();
        if (m_AchIDList.Count != 0)
        {
            TConnectServer.Instance.SendAction(new TCSend_HideAchievementReward());
        }
    }
    /// <summary>
    /// 檢查成就:關卡結束
    /// </summary>
    public void CheckBattleResult()
    {
        // At battle end, team composition is checked first, then the battle counters, the
        // collection and the coins.
        m_AchIDList.Clear();
        CheckBattleMember();
        CheckBattleData();
        CheckMember();
        CheckCurrency();
        if (m_AchIDList.Count != 0)
        {
            TConnectServer.Instance.SendAction(new TCSend_HideAchievementReward());
        }
    }
    /// <summary>
    /// 檢查特殊成就類別
    /// </summary>
    /// <param name="ieType"></param>
    public void CheckReachAchByType(TGlobalEnum.REACH_ACH ieType)
    {
        // Each type runs its own check, some followed by CheckMember and/or CheckCurrency. A type
        // that matches no branch runs nothing, leaves the list empty and sends no request.
        m_AchIDList.Clear();
        //賣出精靈
        if (ieType == TGlobalEnum.REACH_ACH.SELL)
        {
            CheckSellMember();
            CheckCurrency();
        }
        //金錢
        else if (ieType == TGlobalEnum.REACH_ACH.MONEY)
        {
            CheckCurrency();
        }
        //行為道具(體力、抽抽)
        else if (ieType == TGlobalEnum.REACH_ACH.BEHAVIOR)
        {
            CheckBehaviorProps();
        }
        //關卡數據
        else if (ieType == TGlobalEnum.REACH_ACH.BATTLE_DATA)
        {
            CheckBattleData();
            CheckMember();
            CheckCurrency();
        }
        //關卡隊伍
        else if (ieType == TGlobalEnum.REACH_ACH.BATTLE_MEMBER)
        {
            CheckBattleMember();
        }
        //扭蛋
        else if (ieType == TGlobalEnum.REACH_ACH.GACHA)
        {
            CheckGacha();
            CheckMember();
        }
        //成員計數
        else if (ieType == TGlobalEnum.REACH_ACH.MEMBER)
        {
            CheckMember();
        }
        //交換商店點數
        else if (ieType == TGlobalEnum.REACH_ACH.RANK_EXCHANGE)
        {
            CheckRankExchange();
            CheckMember();
            CheckCurrency();
        }
        //前100名
        else if (ieType == TGlobalEnum.REACH_ACH.LEADERBOARD)
        {
            CheckLeaderboard();
        }

        if (m_AchIDList.Count != 0)
        {
            TConnectServer.Instance.SendAction(new TCSend_HideAchievementReward());
        }
    }
    /// <summary>
    /// 檢查幣數
    /// </summary>
    protected void CheckCurrency()
    {
        // This is a threshold test, so Ach60010 is appended on every pass that includes it while
        // coins stay at 1,000,000 or more.
        if (TPlayer.Instance.PlayerData.m_Coins >= 1000000)
        {
            m_AchIDList.Add("Ach60010");
        }
    }
    /// <summary>
    /// 檢查羅蘭榜名次
    /// </summary>
    protected void CheckLeaderboard()
    {
        // Ach60008 is skipped whenever the first-place count is exactly 3, even if the top-three
        // count is also 3. Ach60009 is tested on its own. Example: first place 3 and top three 5
        // give Ach60007 and Ach60009.
        if (m_HideAchievementData.m_RankFirstPlaceTimes == 3)
        {
            m_AchIDList.Add("Ach60007");
        }
        else if (m_HideAchievementData.m_RankTopThreeTimes == 3)
        {
            m_AchIDList.Add("Ach60008");
        }
        if (m_HideAchievementData.m_RankTopThreeTimes == 5)
        {
            m_AchIDList.Add("Ach60009");
        }
    }
    /// <summary>
    /// 檢查行為道具
    /// </summary>
    protected void CheckBehaviorProps()
    {
        // Only exact matches count: 10 gives Ach60003, 50 gives Ach60004, and any other value,
        // such as 11 or 51, gives neither.
        if (m_HideAchievementData.m_RecoverEnergyTimes == 10)
        {
            m_AchIDList.Add("Ach60003");
        }
        else if (m_HideAchievementData.m_RecoverEnergyTimes == 50)
        {
            m_AchIDList.Add("Ach60004");
        }
    }
    /// <summary>
    /// 檢查戰鬥數據
    /// </summary>
    protected void CheckBattleData()
    {
        // The failure count is not examined when the full count is exactly 100, so 100 full and 30
        // failed yields only Ach60005.
        if (m_HideAchievementData.m_BattleFullTimes == 100)
        {
            m_AchIDList.Add("Ach60005");
        }
        else if (m_HideAchievementData.m_BattleFailTimes == 30)
        {
            m_AchIDList.Add("Ach60006");
        }
        if (m_HideAchievementData.m_IsBattleMaxLevel == 1)
        {
            m_AchIDList.Add("Ach60019");
        }
        if (m_HideAchievementData.m_ThisBattleContinueCount >= 5)
        {
            m_AchIDList.Add("Ach60020");
        }
    }
    /// <summary>
    /// 檢查扭蛋
    /// </summary>
    protected void CheckGacha()
    {
        // The single-pull count is tested only when the multi-pull count is not exactly 5.
        if (m_HideAchievementData.m_MultiGachaConsecutiveTimes == 5)
        {
            m_AchIDList.Add("Ach60001");
        }
        else if (m_HideAchievementData.m_SingleGachaConsecutiveTimes == 10)
        {
            m_AchIDList.Add("Ach60002");
        }
    }
    /// <summary>
    /// 檢查上陣精靈
    /// </summary>
    protected void CheckBattleMember()
    {
        // Starts true and is cleared by any slot that breaks the friend-matching rule below.
        bool checkValue = true;
        // Counts team members holding any of the six role IDs tested in the loop; each member adds
        // at most one.
        int manNumber = 0;
        // Reset so that only mushroom IDs on the current team count toward Ach60018.
        e_MushroomType = MUSHROOM.NONE;
        for (int i = 0; i < TPlayer.Instance.SelectedTeam.m_TeamMember.Length; i++)
        {
            if (TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals("M05030158")
                || TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals("M05040159")
                || TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals("M05050160"))
            {
                manNumber++;
            }
            if (TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals("M04030155"))
            {
                e_MushroomType = TCoreTools.Add<MUSHROOM>(e_MushroomType, MUSHROOM.GUARD);
                manNumber++;
            }
            else if(TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals("M04040156"))
            {
                e_MushroomType = TCoreTools.Add<MUSHROOM>(e_MushroomType, MUSHROOM.PRIME_MINISTER);
                manNumber++;
            }
            else if (TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals("M04050157"))
            {
                e_MushroomType = TCoreTools.Add<MUSHROOM>(e_MushroomType, MUSHROOM.KING);
                manNumber++;
            }
            // The last slot is never compared with the friend's role; it only requires the
            // selected friend to have a non-empty role ID. Every earlier slot must hold exactly
            // the friend's role ID. Example: with five slots, slots 0 to 3 equal to the friend's
            // role and a non-empty friend role keep checkValue true whatever slot 4 holds.
            if (i == TPlayer.Instance.SelectedTeam.m_TeamMember.Length - 1)
            {
                if (string.IsNullOrEmpty(TPlayer.Instance.SelectFriend.m_RoleID))
                    checkValue = false;
            }
            else
            {
                if( !TPlayer.Instance.SelectedTeam.m_TeamMember[i].m_RoleID.Equals(TPlayer.Instance.SelectFriend.m_RoleID ) )
                    checkValue = false;
            }
        }

        bool mushroomValue = true;
        // Passes only when TCoreTools.Has reports every MUSHROOM value, NONE and MAX included, in
        // the flags collected from this team.
        foreach (MUSHROOM ieType in Enum.GetValues(typeof(MUSHROOM)))
        {
            if (!TCoreTools.Has(e_MushroomType, ieType))
            {
                mushroomValue = false;
                break;
            }
        }
        if (mushroomValue)
        {
            m_AchIDList.Add("Ach60018");
        }
        //判定是否有人類蘑菇占兩個人數
        if (manNumber >= 3)
        {
            m_AchIDList.Add("Ach60017");
        }
        // With an empty team array the loop never runs, so checkValue stays true and Ach60015 is
        // appended.
        if (checkValue)
        {
            m_AchIDList.Add("Ach60015");
        }
    }
    /// <summary>
    /// 檢查賣出精靈
    /// </summary>
    protected void CheckSellMember()
    {
        bool checkValue = true;
        if (m_SellMembers == null)
            return;
        if (m_SellMembers.Count == 0)
            return;
        // Only a sale of exactly ten members qualifies; a larger or smaller batch returns without
        // looking at roles.
        if (m_SellMembers.Count != 10)
            return;
        // All ten must carry role ID M05050160; the first mismatch stops the scan and withholds
        // Ach60016.
        for (int i = 0; i < m_SellMembers.Count; i++)
        {
            if (!m_SellMembers[i].Member.m_RoleID.Equals("M05050160"))
            {
                checkValue = false;
                break;
            }
        }
        if (checkValue)
        {
            m_AchIDList.Add("Ach60016");
        }
    }
    /// <summary>
    /// 檢查精靈
    /// </summary>
    protected void CheckMember()
    {
        //檢查是否有全員
        if (TPlayer.Instance.PlayerData.m_RoleRecordDir == null)
            return;
        // With no role records, none of the collection achievements are checked, including
        // Ach60013, which only counts m_MemberList.
        if (TPlayer.Instance.PlayerData.m_RoleRecordDir.Count == 0)
            return;
        bool isAllRewardMember = false;
        // Walks every role in TRoleDataCenter. The main-role and attribute flags apply only to
        // roles that have a record in m_RoleRecordDir, while the copy count below runs for every
        // role.
        for (int i = 0; i < TRoleDataCenter.Instance.DataList.Count; i++)
        {
            if (TPlayer.Instance.PlayerData.m_RoleRecordDir.ContainsKey(TRoleDataCenter.Instance.DataList[i].DataID))
            {
                //檢查角色主角類
                if (TRoleDataCenter.Instance.DataList[i].DataID.Equals("M01030001")
                        || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M01040002")
                        || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M01050003"))
                {
                    // A group's flag is set when any one of its three IDs has m_IsGet. The fourth
                    // group sets RUI_YA and the fifth sets KNICKS, which is not the enum's bit
                    // order.
                    if (TPlayer.Instance.PlayerData.m_RoleRecordDir[TRoleDataCenter.Instance.DataList[i].DataID].m_IsGet)
                    {
                        e_MainRoleType = TCoreTools.Add<MAIM_ROLE>(e_MainRoleType, MAIM_ROLE.PHIL);
                    }
                }
                else if (TRoleDataCenter.Instance.DataList[i].DataID.Equals("M02030004")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M02040005")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M02050006"))
                {
                    if (TPlayer.Instance.PlayerData.m_RoleRecordDir[TRoleDataCenter.Instance.DataList[i].DataID].m_IsGet)
                    {
                        e_MainRoleType = TCoreTools.Add<MAIM_ROLE>(e_MainRoleType, MAIM_ROLE.JILL);
                    }
                }
                else if (TRoleDataCenter.Instance.DataList[i].DataID.Equals("M03030007")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M03040008")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M03050009"))
                {
                    if (TPlayer.Instance.PlayerData.m_RoleRecordDir[TRoleDataCenter.Instance.DataList[i].DataID].m_IsGet)
                    {
                        e_MainRoleType = TCoreTools.Add<MAIM_ROLE>(e_MainRoleType, MAIM_ROLE.NEO);
                    }
                }
                else if (TRoleDataCenter.Instance.DataList[i].DataID.Equals("M04030010")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M04040011")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M04050012"))
                {
                    if (TPlayer.Instance.PlayerData.m_RoleRecordDir[TRoleDataCenter.Instance.DataList[i].DataID].m_IsGet)
                    {
                        e_MainRoleType = TCoreTools.Add<MAIM_ROLE>(e_MainRoleType, MAIM_ROLE.RUI_YA);
                    }
                }
                else if (TRoleDataCenter.Instance.DataList[i].DataID.Equals("M05030013")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M05040014")
                    || TRoleDataCenter.Instance.DataList[i].DataID.Equals("M05050015"))
                {
                    if (TPlayer.Instance.PlayerData.m_RoleRecordDir[TRoleDataCenter.Instance.DataList[i].DataID].m_IsGet)
                    {
                        e_MainRoleType = TCoreTools.Add<MAIM_ROLE>(e_MainRoleType, MAIM_ROLE.KNICKS);
                    }
                }

                //檢查屬性類
                if (TPlayer.Instance.PlayerData.m_RoleRecordDir[TRoleDataCenter.Instance.DataList[i].DataID].m_IsGet &&
                    TRoleDataCenter.Instance.DataList[i].Race == 4 )
                {
                    // For owned roles with Race 4, Property1 values 1 to 5 map to FIRE, WATER,
                    // WOOD, LIGHT and DARK; any other value adds nothing.
                    if (TRoleDataCenter.Instance.DataList[i].Property1 == 5)
                    {
                        e_AttributeType = TCoreTools.Add<TGlobalEnum.BUFFSTAGE_PARAMETER>(e_AttributeType, TGlobalEnum.BUFFSTAGE_PARAMETER.DARK);
                    }
                    else if (TRoleDataCenter.Instance.DataList[i].Property1 == 4)
                    {
                        e_AttributeType = TCoreTools.Add<TGlobalEnum.BUFFSTAGE_PARAMETER>(e_AttributeType,TGlobalEnum.BUFFSTAGE_PARAMETER.LIGHT);
                    }
                    else if (TRoleDataCenter.Instance.DataList[i].Property1 == 1)
                    {
                        e_AttributeType = TCoreTools.Add<TGlobalEnum.BUFFSTAGE_PARAMETER>(e_AttributeType,TGlobalEnum.BUFFSTAGE_PARAMETER.FIRE);
                    }
                    else if (TRoleDataCenter.Instance.DataList[i].Property1 == 2)
                    {
                        e_AttributeType = TCoreTools.Add<TGlobalEnum.BUFFSTAGE_PARAMETER>(e_AttributeType,TGlobalEnum.BUFFSTAGE_PARAMETER.WATER);
                    }
                    else if (TRoleDataCenter.Instance.DataList[i].Property1 == 3)
                    {
                        e_AttributeType = TCoreTools.Add<TGlobalEnum.BUFFSTAGE_PARAMETER>(e_AttributeType,TGlobalEnum.BUFFSTAGE_PARAMETER.WOOD);
                    }
                }
            }

            // Counts the copies of this role in m_MemberList. Once any role reaches 20 copies,
            // isAllRewardMember stops all later counting, so Ach60013 is appended at most once per
            // call. Example: 20 members with the same DataID trigger it at that role.
            int roleCount = 0;
            if( !isAllRewardMember )
            {
                for( int j=0; j<TPlayer.Instance.PlayerData.m_MemberList.Count; j++ )
                {
                    if(TRoleDataCenter.Instance.DataList[i].DataID.Equals( TPlayer.Instance.PlayerData.m_MemberList[j].RoleData.DataID))
                    {
                        roleCount++;
                    }
                }
            }
            if (roleCount >= 20)
            {
                isAllRewardMember = true;
                m_AchIDList.Add("Ach60013");
            }
            else
                roleCount =0;
        }
        bool mainRolevalue = true;
        // Ach60014 needs TCoreTools.Has to report every MAIM_ROLE value, NONE and MAX included, in
        // e_MainRoleType.
        foreach (MAIM_ROLE ieType in Enum.GetValues(typeof(MAIM_ROLE)))
        {
            if (!TCoreTools.Has(e_MainRoleType, ieType))
            {
                mainRolevalue = false;
                break;
            }
        }
        if (mainRolevalue)
            m_AchIDList.Add("Ach60014");
        bool attributeValue = true;
        // Runs the same test for Ach60011 over every value Enum.GetValues returns for
        // BUFFSTAGE_PARAMETER, not only the five added above.
        foreach (TGlobalEnum.BUFFSTAGE_PARAMETER ieType in Enum.GetValues(typeof(TGlobalEnum.BUFFSTAGE_PARAMETER)))
        {
            if (!TCoreTools.Has(e_AttributeType, ieType))
            {
                attributeValue = false;
                break;
            }
        }
        if (attributeValue)
            m_AchIDList.Add("Ach60011");
    }
    /// <summary>
    /// 檢查羅蘭榜成就
    /// </summary>
    protected void CheckRankExchange()
    {
        bool checkValue = true;
        // Reads the static TPointActivity.e_ItemType flags, which nothing in this class sets, and
        // grants Ach60012 only if TCoreTools.Has reports every EXCHANGE_TYPE value present.
        foreach (TGlobalEnum.EXCHANGE_TYPE ieType in Enum.GetValues(typeof(TGlobalEnum.EXCHANGE_TYPE)))
        {
            if (!TCoreTools.Has(TPointActivity.e_ItemType, ieType))
            {
                checkValue = false;
                break;
            }
        }
        if (checkValue)
            m_AchIDList.Add("Ach60012");
    }
}
