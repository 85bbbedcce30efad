/*
 * Builds the list that a character or friend bag shows. It picks a source by se_Type (own members,
 * adventure and event helpers, or village friends and invites), turns each source entry into a
 * TPlayerData.TMember, optionally narrows the list with the values in s_FilterTypeList, and hands
 * it to the sorting strategy chosen by se_SequenceType. All state lives in static fields, so
 * callers set se_Type, se_SequenceType and s_FilterTypeList before calling SequenceAndFilter, and
 * read s_SequenceMemberList or a friend result list afterwards. Friend entries are wrapped as
 * members whose m_DataIndex points back at their source position. SortFinish and SortFriend use
 * that index to rebuild the friend list in sorted order and to notify the active screen.
 */
using System;
using System.Collections.Generic;
using Fenvelin;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using UnityEngine;

/// <summary>
/// Static-only helper: each run overwrites the shared lists, so the fields hold only one bag view's
/// results at a time, and the next run empties the previous lists before replacing them.
/// </summary>
public class TSequenceAndFilter
{

    /// <summary>
    /// Selects both where Filter takes its entries from and which screen SortFinish and SortFriend
    /// notify once sorting ends.
    /// </summary>
    public enum BAGS_TYPE : int
    {
        BACKBAG,            // 側邊選單背包系列
        TEAMBAG,            // 隊伍
        LEADERBAG,            // 領導能力
        ADVENTUR,            // 冒險
        EVENT,                 // 秘境
        VILLAGE_FRIEND_LIST,   // 好友
        VILLAGE_FRIEND_CHECK,  // 選擇好友
        POWERUP,            // 強化角色
        MAX
    }

    /// <summary>
    /// Output of DoFilter. After a filtered run, s_SequenceMemberList refers to this same list
    /// object, so clearing either one empties both.
    /// </summary>
    protected static List<TPlayerData.TMember> s_FilterList = null;
    /// <summary>
    /// Overwritten by every SequenceAndFilter call. When true, SortFinish and SortFriend push the
    /// result to the matching screen; when false, only the friend result lists are rebuilt.
    /// </summary>
    protected static bool s_IsChangePage = false;
    /// <summary>
    /// Read by Filter at each call to choose the source, and again by SortFinish and SortFriend, so
    /// it must be set before SequenceAndFilter and left unchanged until sorting completes.
    /// </summary>
    public static BAGS_TYPE se_Type = BAGS_TYPE.BACKBAG;
    /// <summary>
    /// Chooses the strategy in DoSequence. For the adventure and event views it also shapes the
    /// source: FRIEND drops battle helpers, ADVENTURER drops the player's own friends, and PRESET
    /// moves own friends behind the helpers in SortFriend.
    /// </summary>
    public static TGlobalEnum.SEQUENCE_TYPE se_SequenceType;
    /// <summary>
    /// Final filtered and sorted list for display. For friend views its entries are members built
    /// by AdventurFilter that carry only role, level and an index back into the source list.
    /// </summary>
    public static List<TPlayerData.TMember> s_SequenceMemberList = null;
    /// <summary>
    /// Selected FILTER_TYPE values stored as ints; null or empty skips filtering entirely. DoFilter
    /// reorders this list in place into descending order, so the caller's list changes too.
    /// </summary>
    public static List<int> s_FilterTypeList = null;
    /// <summary>
    /// Result for the adventure and event views in online mode: the entries of
    /// s_OnlineFilterFriendList rearranged into sorted order by SortFriend.
    /// </summary>
    public static List<TBattleFriend> s_OnlineFriendList = null;
    /// <summary>
    /// Unsorted source for the online adventure path, in which battle helpers come first and own
    /// friends follow; member m_DataIndex values index into it.
    /// </summary>
    protected static List<TBattleFriend> s_OnlineFilterFriendList = null;
    /// <summary>
    /// Offline counterpart of s_OnlineFriendList, filled from s_OfflineFilterFriendList by
    /// SortFriend when s_Online is false.
    /// </summary>
    public static List<TFriendDataCenter.TFriendData> s_OfflineFriendList = null;
    /// <summary>
    /// Copy of TFriendDataCenter's friend list made by AdventurOffline and indexed by m_DataIndex.
    /// </summary>
    protected static List<TFriendDataCenter.TFriendData> s_OfflineFilterFriendList = null;
    /// <summary>
    /// Result for the village views. VillageFriendOnline leaves it empty, and SortFriend fills it
    /// in sorted order.
    /// </summary>
    public static List<TPlayerData.TFriendData> s_VillageFriendList = null;
    /// <summary>
    /// Village source list, reordered newest login first before conversion and indexed by
    /// m_DataIndex.
    /// </summary>
    protected static List<TPlayerData.TFriendData> s_VillageFilterFriendList = null;
    /// <summary>
    /// Tells SortFriend which source list the m_DataIndex values refer to. The online builders set
    /// it to true, and AdventurOffline sets it to false.
    /// </summary>
    protected static bool s_Online = false;

    /// <summary>
    /// Entry point: stores the page-change flag that SortFinish reads, then runs the build, filter
    /// and sort chain.
    /// </summary>
    public static void SequenceAndFilter(bool iIsChangePage = false)
    {
        s_IsChangePage = iIsChangePage;
        Filter();
    }

    protected static void Filter()
    {
        // Adventure and event share one builder. The two village views differ only in whether the
        // accepted friend list or the invite list is the source.
        if (se_Type == BAGS_TYPE.ADVENTUR ||
            se_Type == BAGS_TYPE.EVENT)
        {
            AdventurOnline();
        }
        else if (se_Type == BAGS_TYPE.VILLAGE_FRIEND_LIST)
        {
            // Accepted friends are the source for the village friend list view.
            VillageFriendOnline(TPlayer.Instance.PlayerData.m_FriendList);
        }
        else if (se_Type == BAGS_TYPE.VILLAGE_FRIEND_CHECK)
        {
            // Pending invites are the source for the friend check view.
            VillageFriendOnline(TPlayer.Instance.PlayerData.m_FriendInviteList);
        }
        else
        {
            // Own-member bags (back bag, team, leader, power-up) sort a new list holding the same
            // member objects, so reordering it leaves m_MemberList's order untouched. Clearing the
            // old list first also empties s_FilterList when the previous run left both fields on
            // one list.
            if (s_SequenceMemberList != null)
            {
                s_SequenceMemberList.Clear();
                s_SequenceMemberList = null;
            }
            s_SequenceMemberList = new List<TPlayerData.TMember>();
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; i++)
            {
                s_SequenceMemberList.Add(TPlayer.Instance.PlayerData.m_MemberList[i]);
            }

            // No filter selected: sort everything and skip DoFilter.
            if (s_FilterTypeList == null ||
                s_FilterTypeList.Count == 0)
            {
                DoSequence(s_SequenceMemberList);
                return;
            }

            // DoFilter writes into s_FilterList and needs it to exist and start empty. Its merge
            // steps test Count == 0 to tell whether a category has seeded the result yet.
            if (s_FilterList == null)
            {
                s_FilterList = new List<TPlayerData.TMember>();
            }
            else
            {
                s_FilterList.Clear();

            }
            DoFilter(s_FilterTypeList, s_SequenceMemberList);
            // DoFilter may replace s_FilterList with a new list object, so the field is read only
            // after the call returns.
            s_SequenceMemberList = s_FilterList;
            // An empty filter result skips the strategy but still runs SortFinish, so the screen
            // refreshes with an empty list.
            if (s_SequenceMemberList.Count != 0)
            {
                DoSequence(s_SequenceMemberList);
            }
            else
            {
                TDebug.Log("沒有篩選資料");
                SortFinish();
            }

        }

    }

    /// <summary>
    /// Builds the helper list for adventure and event views from the server's battle-friend list
    /// and from the player's own friends. It converts every entry to a member, then filters and
    /// sorts the same way Filter does.
    /// </summary>
    protected static void AdventurOnline()
    {
        // Lets SortFriend map m_DataIndex back into s_OnlineFilterFriendList rather than the
        // offline list.
        s_Online = true;
        if (s_SequenceMemberList != null)
        {
            s_SequenceMemberList.Clear();
            s_SequenceMemberList = null;
        }
        s_SequenceMemberList = new List<TPlayerData.TMember>();

        if (s_OnlineFilterFriendList != null)
        {
            s_OnlineFilterFriendList.Clear();
            s_OnlineFilterFriendList = null;
        }
        s_OnlineFilterFriendList = new List<TBattleFriend>();

        // The result list is emptied only here, and SortFriend only appends to it, so after a run
        // it holds just that run's entries.
        if (s_OnlineFriendList != null)
        {
            s_OnlineFriendList.Clear();
            s_OnlineFriendList = null;
        }
        s_OnlineFriendList = new List<TBattleFriend>();

        // Battle helpers are added first, so their indices start at 0 and own friends get the
        // indices after them.
        if (se_SequenceType != TGlobalEnum.SEQUENCE_TYPE.FRIEND)
        {
            for (int i = 0; i < TSSend_BattleFriend.s_BattleFriendList.Count; i++)
            {
                s_OnlineFilterFriendList.Add(TSSend_BattleFriend.s_BattleFriendList[i]);
            }
        }

        if (se_SequenceType != TGlobalEnum.SEQUENCE_TYPE.ADVENTURER)
        {
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_FriendList.Count; i++)
            {
                if (!TPlayer.Instance.PlayerData.m_FriendList[i].m_UseTime.Equals(0))
                {
                    // The tick difference is read as TimeSpan ticks. A friend is skipped while
                    // used within the last 12 hours and not logged in since that use. Example:
                    // used 5 hours ago with an older login means skipped; 13 hours after use, or
                    // after a newer login, the friend is listed again.
                    TimeSpan _TimeSpan = new TimeSpan(TTools.GetNowTimeTick() - TPlayer.Instance.PlayerData.m_FriendList[i].m_UseTime);
                    if (TPlayer.Instance.PlayerData.m_FriendList[i].m_UseTime > TPlayer.Instance.PlayerData.m_FriendList[i].m_LoginTime &&
                  _TimeSpan.TotalHours < 12)
                    {
                        continue;
                    }
                }
                // Own friends are converted into TBattleFriend so both sources share one list
                // type. Only role, level, identity, name, rank, skill level and passive flags are
                // carried over.
                TBattleFriend _Friend = new TBattleFriend();
                if (_Friend == null)
                {
                    continue;
                }
                _Friend.m_FriendType = TPlayer.Instance.PlayerData.m_FriendList[i].m_FriendType;
                _Friend.m_OfferRoleID = TPlayer.Instance.PlayerData.m_FriendList[i].m_RoleID;
                _Friend.m_OfferRoleLV = TPlayer.Instance.PlayerData.m_FriendList[i].m_RoleLV;

                _Friend.m_PlayerID = TPlayer.Instance.PlayerData.m_FriendList[i].m_PlayerID;
                _Friend.m_PlayerName = TPlayer.Instance.PlayerData.m_FriendList[i].m_Name;
                _Friend.m_Rank = TPlayer.Instance.PlayerData.m_FriendList[i].m_Rank;
                _Friend.m_SkillLevel = TPlayer.Instance.PlayerData.m_FriendList[i].m_SkillLevel;
                _Friend.m_Passive1Get = TPlayer.Instance.PlayerData.m_FriendList[i].m_Passive1Get;
                _Friend.m_Passive2Get = TPlayer.Instance.PlayerData.m_FriendList[i].m_Passive2Get;
                s_OnlineFilterFriendList.Add(_Friend);
            }
        }
        // Each entry becomes a member whose m_DataIndex is its position i in this list. After
        // sorting, that index leads back to the original entry.
        for (int i = 0; i < s_OnlineFilterFriendList.Count; i++)
        {
            s_SequenceMemberList.Add(AdventurFilter(s_OnlineFilterFriendList[i].m_OfferRoleID, s_OnlineFilterFriendList[i].m_OfferRoleLV, i));

        }

        // Same filter-then-sort tail as in Filter, with the empty-result case going straight to
        // SortFinish.
        if (s_FilterTypeList == null ||
            s_FilterTypeList.Count == 0)
        {
            DoSequence(s_SequenceMemberList);
            return;
        }

        if (s_FilterList == null)
        {
            s_FilterList = new List<TPlayerData.TMember>();
        }
        else
        {
            s_FilterList.Clear();
        }

        DoFilter(s_FilterTypeList, s_SequenceMemberList);

        s_SequenceMemberList = s_FilterList;
        if (s_SequenceMemberList.Count != 0)
        {
            DoSequence(s_SequenceMemberList);
        }
        else
        {
            TDebug.Log("沒有篩選資料");
            SortFinish();
        }
    }


    /// <summary>
    /// Shared by both village views. The given list is copied first, so the login sort below never
    /// reorders the player's friend or invite list.
    /// </summary>
    protected static void VillageFriendOnline(List<TPlayerData.TFriendData> iFriendList)
    {
        // Online mode makes SortFriend read m_DataIndex against the village source list for these
        // views.
        s_Online = true;
        if (s_SequenceMemberList != null)
        {
            s_SequenceMemberList.Clear();
            s_SequenceMemberList = null;
        }
        s_SequenceMemberList = new List<TPlayerData.TMember>();

        if (s_VillageFriendList != null)
        {
            s_VillageFriendList.Clear();
            s_VillageFriendList = null;
        }
        // The result list is only recreated here and is filled later by SortFriend in sorted
        // order.
        s_VillageFriendList = new List<TPlayerData.TFriendData>();

        if (s_VillageFilterFriendList != null)
        {
            s_VillageFilterFriendList.Clear();
            s_VillageFilterFriendList = null;
        }
        s_VillageFilterFriendList = new List<TPlayerData.TFriendData>();


        for (int i = 0; i < iFriendList.Count; i++)
        {
            s_VillageFilterFriendList.Add(iFriendList[i]);
        }


        // Exchange sort into newest login first: a later entry with a larger m_LoginTime swaps
        // into slot i. Example: login times 3, 9, 5 become 5, 9, 3 and then 9, 5, 3 on the first
        // pass, and the second pass changes nothing.
        for (int i = 0; i < s_VillageFilterFriendList.Count; i++)
        {
            for (int k = s_VillageFilterFriendList.Count - 1; k > i; k--)
            {
                if (s_VillageFilterFriendList[k].m_LoginTime > s_VillageFilterFriendList[i].m_LoginTime)
                {
                    TPlayerData.TFriendData _TFriendData = s_VillageFilterFriendList[i];
                    s_VillageFilterFriendList[i] = s_VillageFilterFriendList[k];
                    s_VillageFilterFriendList[k] = _TFriendData;
                }
            }
        }

        // Conversion runs after the login sort, so m_DataIndex points into the reordered list that
        // SortFriend reads.
        for (int i = 0; i < s_VillageFilterFriendList.Count; i++)
        {
            s_SequenceMemberList.Add(AdventurFilter(s_VillageFilterFriendList[i].m_RoleID, s_VillageFilterFriendList[i].m_RoleLV, i));
        }

        // Same filter-then-sort tail as the other builders.
        if (s_FilterTypeList == null ||
            s_FilterTypeList.Count == 0)
        {
            DoSequence(s_SequenceMemberList);
            return;
        }

        if (s_FilterList == null)
        {
            s_FilterList = new List<TPlayerData.TMember>();
        }
        else
        {
            s_FilterList.Clear();
        }

        DoFilter(s_FilterTypeList, s_SequenceMemberList);

        s_SequenceMemberList = s_FilterList;
        if (s_SequenceMemberList.Count != 0)
        {
            DoSequence(s_SequenceMemberList);
        }
        else
        {
            TDebug.Log("沒有篩選資料");
            SortFinish();
        }
    }

    /// <summary>
    /// Offline variant of the adventure list. It reads friends from TFriendDataCenter instead of
    /// the player data, has no battle-helper source or use-time check, and sets s_Online to false
    /// so SortFriend fills s_OfflineFriendList.
    /// </summary>
    protected static void AdventurOffline()
    {
        s_Online = false;
        if (s_OfflineFriendList != null)
        {
            s_OfflineFriendList.Clear();
            s_OfflineFriendList = null;
        }
        s_OfflineFriendList = new List<TFriendDataCenter.TFriendData>();

        if (s_OfflineFilterFriendList != null)
        {
            s_OfflineFilterFriendList.Clear();
            s_OfflineFilterFriendList = null;
        }
        s_OfflineFilterFriendList = new List<TFriendDataCenter.TFriendData>();

        if (s_SequenceMemberList != null)
        {
            s_SequenceMemberList.Clear();
            s_SequenceMemberList = null;
        }
        s_SequenceMemberList = new List<TPlayerData.TMember>();

        // The data center's list is copied so that later index lookups use this run's snapshot.
        List<TFriendDataCenter.TFriendData> _FriendList = TFriendDataCenter.Instance.GetFriendList();
        for (int i = 0; i < _FriendList.Count; i++)
        {
            s_OfflineFilterFriendList.Add(_FriendList[i]);
        }

        for (int i = 0; i < s_OfflineFilterFriendList.Count; i++)
        {
            // RoleID and RoleLV feed AdventurFilter the same way the online builders pass role ID
            // and level.
            s_SequenceMemberList.Add(AdventurFilter(s_OfflineFilterFriendList[i].RoleID, s_OfflineFilterFriendList[i].RoleLV, i));

        }

        // Same filter-then-sort tail as the online builders.
        if (s_FilterTypeList == null ||
            s_FilterTypeList.Count == 0)
        {
            DoSequence(s_SequenceMemberList);
            return;
        }

        if (s_FilterList == null)
        {
            s_FilterList = new List<TPlayerData.TMember>();
        }
        else
        {
            s_FilterList.Clear();
        }

        DoFilter(s_FilterTypeList, s_SequenceMemberList);
        s_SequenceMemberList = s_FilterList;
        if (s_SequenceMemberList.Count != 0)
        {
            DoSequence(s_SequenceMemberList);
        }
        else
        {
            TDebug.Log("沒有篩選資料");
            SortFinish();
        }
    }

    /// <summary>
    /// Wraps a role ID and level as a member, because the filters and strategies work only on
    /// members. The role is looked up by ID, its DataID goes to SetID, and ResetByLevel then
    /// applies the level. Example: the third source entry (iIndex 2) gets m_DataIndex 2 and
    /// m_SerialNumber 3.
    /// </summary>
    protected static TPlayerData.TMember AdventurFilter(string iRoleID, int iRoleLevel, int iIndex)
    {
        TRoleDataCenter.TRoleData _Data = TRoleDataCenter.Instance.GetData(iRoleID);
        TPlayerData.TMember _Member = new TPlayerData.TMember();
        _Member.SetID(_Data.DataID);
        _Member.ResetByLevel(iRoleLevel);
        _Member.m_DataIndex = iIndex;
        _Member.m_SerialNumber = (iIndex + 1);

        return _Member;
    }

    /// <summary>
    /// Keeps the members that pass every selected filter category. Values within one category are
    /// alternatives, so any one may match. The four categories are intersected by RoleData.DataID,
    /// merged in the order action round, rune, race, attribute.
    /// </summary>
    protected static void DoFilter(List<int> iFilterList, List<TPlayerData.TMember> iMemberList)
    {

        // A category list stays null unless one of its values was selected. That is how the merge
        // step tells an unused category from one that matched nothing.
        List<TPlayerData.TMember> _PropertyList = null;
        List<TPlayerData.TMember> _BallTypeList = null;
        List<TPlayerData.TMember> _AttackTypeList = null;
        List<TPlayerData.TMember> _RaceList = null;
        List<TPlayerData.TMember> _TeamMemberList = null;

        #region 排序
        // Descending exchange sort of the filter values, done in place on the caller's list. It
        // changes only the order in which members enter each category list.
        for (int i = 0; i < iFilterList.Count; i++)
        {
            for (int k = iFilterList.Count - 1; k > i; k--)
            {
                if (iFilterList[k] > iFilterList[i])
                {
                    int _Serial = iFilterList[i];
                    iFilterList[i] = iFilterList[k];
                    iFilterList[k] = _Serial;
                }
            }
        }

        // Team view only, and only while the team screen exists: copies of the selected team's
        // occupied slots are gathered so they can be added back after filtering.
        if (se_Type == BAGS_TYPE.TEAMBAG)
        {
            if (TTeamUI.Instance != null)
            {
                if (_TeamMemberList == null)
                {
                    _TeamMemberList = new List<TPlayerData.TMember>();
                }

                for (int i = 0; i < TPlayer.Instance.PlayerData.SelectTeam.m_TeamMember.Length; i++)
                {
                    // A serial number of -1 marks a slot this step ignores.
                    if (TPlayer.Instance.PlayerData.SelectTeam.m_TeamMember[i].m_SerialNumber == -1)
                    {
                        continue;
                    }
                    TPlayerData.TMember _Member = new TPlayerData.TMember();
                    // Each slot is copied into a new member and its ID set from m_RoleID, so later
                    // changes to the filter result do not touch the team data.
                    _Member.Copy(TPlayer.Instance.PlayerData.SelectTeam.m_TeamMember[i]);
                    _Member.SetID(TPlayer.Instance.PlayerData.SelectTeam.m_TeamMember[i].m_RoleID);
                    _TeamMemberList.Add(_Member);
                }
            }
        }

        #endregion

        #region 分類

        // Every selected value is tested against every member. A member joins the value's category
        // list when its matching role field equals that value's target, so a member matching two
        // values of one category appears twice.
        for (int i = 0; i < iFilterList.Count; i++)
        {
            for (int j = 0; j < iMemberList.Count; j++)
            {
                #region 屬性

                // Attribute values compare RoleData.Property1 with the matching ATTRIBUTE_TYPE.
                if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.FIRE)
                {
                    if (_PropertyList == null)
                    {
                        _PropertyList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Property1 == (int)TGlobalEnum.ATTRIBUTE_TYPE.FIRE)
                    {
                        _PropertyList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.WATER)
                {
                    if (_PropertyList == null)
                    {
                        _PropertyList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Property1 == (int)TGlobalEnum.ATTRIBUTE_TYPE.WATER)
                    {
                        _PropertyList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.WOOD)
                {
                    if (_PropertyList == null)
                    {
                        _PropertyList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Property1 == (int)TGlobalEnum.ATTRIBUTE_TYPE.WOOD)
                    {
                        _PropertyList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.LIGHT)
                {
                    if (_PropertyList == null)
                    {
                        _PropertyList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Property1 == (int)TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)
                    {
                        _PropertyList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.DARK)
                {
                    if (_PropertyList == null)
                    {
                        _PropertyList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Property1 == (int)TGlobalEnum.ATTRIBUTE_TYPE.DARK)
                    {
                        _PropertyList.Add(iMemberList[j]);
                    }
                }
                #endregion
                #region 種族
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.HUMAN)
                {
                    // Race values compare RoleData.Race. EXP, MONEY, SKILLUP and EVOLUTION are
                    // race values too, so they fall into this same category.
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.HUMAN)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.ELF)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.ELF)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.BEAST)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.BEAST)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.GOD)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.GOD)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.DEVIL)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.DEVIL)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.DRAGON)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.DRAGON)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.EXP)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.EXP)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.MONEY)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.MOMEY)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.SKILLUP)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.SKILLUP)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.EVOLUTION)
                {
                    if (_RaceList == null)
                    {
                        _RaceList = new List<TPlayerData.TMember>();
                    }
                    if (iMemberList[j].RoleData.Race == (int)TGlobalEnum.RACE_TYPE.EVOLUTION)
                    {
                        _RaceList.Add(iMemberList[j]);
                    }
                }
                #endregion
                #region 屬性
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_2)
                {
                    // Rune values compare RoleData.Rune1 with the matching SYMBOL_TYPE value.
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_2;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_4)
                {
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_4;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_8)
                {
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_8;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_16)
                {
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_16;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_32)
                {
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_32;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_64)
                {
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_64;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.NUMBER_128)
                {
                    if (_BallTypeList == null)
                    {
                        _BallTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = (int)TGlobalEnum.SYMBOL_TYPE.NUMBER_128;
                    if (iMemberList[j].RoleData.Rune1 == _Property)
                    {
                        _BallTypeList.Add(iMemberList[j]);
                    }
                }
                #endregion
                #region 行數
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.CD_3)
                {
                    // Action-round values compare RoleData.ActionRound with the literal 3, 6 or 9.
                    if (_AttackTypeList == null)
                    {
                        _AttackTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = 3;
                    if (iMemberList[j].RoleData.ActionRound == _Property)
                    {
                        _AttackTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.CD_6)
                {
                    if (_AttackTypeList == null)
                    {
                        _AttackTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = 6;
                    if (iMemberList[j].RoleData.ActionRound == _Property)
                    {
                        _AttackTypeList.Add(iMemberList[j]);
                    }
                }
                else if (iFilterList[i] == (int)TGlobalEnum.FILTER_TYPE.CD_9)
                {
                    if (_AttackTypeList == null)
                    {
                        _AttackTypeList = new List<TPlayerData.TMember>();
                    }
                    int _Property = 9;
                    if (iMemberList[j].RoleData.ActionRound == _Property)
                    {
                        _AttackTypeList.Add(iMemberList[j]);
                    }
                }
                #endregion
            }
        }
        #endregion

        #region 合併

        // The first category present seeds s_FilterList, and each later category keeps only the
        // entries whose DataID also occurs in it.
        if (_AttackTypeList != null)
        {
            // The callers always hand in an empty s_FilterList, so the first category present
            // takes this seeding branch.
            if (s_FilterList.Count == 0)
            {
                for (int i = 0; i < _AttackTypeList.Count; i++)
                {
                    s_FilterList.Add(_AttackTypeList[i]);
                }
            }
            else
            {
                List<TPlayerData.TMember> _FilterList = new List<TPlayerData.TMember>();
                for (int i = 0; i < s_FilterList.Count; i++)
                {
                    for (int k = 0; k < _AttackTypeList.Count; k++)
                    {
                        if (s_FilterList[i].RoleData.DataID.Equals(_AttackTypeList[k].RoleData.DataID))
                        {
                            _FilterList.Add(_AttackTypeList[i]);
                            break;
                        }
                    }
                }
                s_FilterList = _FilterList;
            }
        }

        if (_BallTypeList != null)
        {
            if (s_FilterList.Count == 0)
            {
                // If an earlier category was present and left nothing, no member can pass, so the
                // result stays empty and merging stops.
                if (_AttackTypeList != null)
                {
                    return;
                }

                for (int i = 0; i < _BallTypeList.Count; i++)
                {
                    s_FilterList.Add(_BallTypeList[i]);
                }
            }
            else
            {
                // The intersection keeps s_FilterList's order. The break adds each kept entry once
                // even when its DataID matches several category entries.
                List<TPlayerData.TMember> _FilterList = new List<TPlayerData.TMember>();
                for (int i = 0; i < s_FilterList.Count; i++)
                {
                    for (int k = 0; k < _BallTypeList.Count; k++)
                    {
                        if (s_FilterList[i].RoleData.DataID.Equals(_BallTypeList[k].RoleData.DataID))
                        {
                            _FilterList.Add(s_FilterList[i]);
                            break;
                        }
                    }
                }
                s_FilterList = _FilterList;
            }
        }

        if (_RaceList != null)
        {
            if (s_FilterList.Count == 0)
            {
                // An earlier present category that ended empty makes the whole result empty, so
                // the remaining steps are skipped.
                if (_AttackTypeList != null)
                {
                    return;
                }
                else if (_BallTypeList != null)
                {
                    return;
                }

                for (int i = 0; i < _RaceList.Count; i++)
                {
                    s_FilterList.Add(_RaceList[i]);
                }
            }
            else
            {
                List<TPlayerData.TMember> _FilterList = new List<TPlayerData.TMember>();
                for (int i = 0; i < s_FilterList.Count; i++)
                {
                    for (int k = 0; k < _RaceList.Count; k++)
                    {
                        if (s_FilterList[i].RoleData.DataID.Equals(_RaceList[k].RoleData.DataID))
                        {
                            _FilterList.Add(s_FilterList[i]);
                            break;
                        }
                    }
                }
                s_FilterList = _FilterList;
            }
        }

        if (_PropertyList != null)
        {
            if (s_FilterList.Count == 0)
            {
                // Same early stop as above: any earlier present category with no survivors ends
                // the merge.
                if (_AttackTypeList != null)
                {
                    return;
                }
                else if (_BallTypeList != null)
                {
                    return;
                }
                else if (_RaceList != null)
                {
                    return;
                }

                for (int i = 0; i < _PropertyList.Count; i++)
                {
                    s_FilterList.Add(_PropertyList[i]);
                }

            }
            else
            {

                List<TPlayerData.TMember> _FilterList = new List<TPlayerData.TMember>();
                for (int i = 0; i < s_FilterList.Count; i++)
                {
                    for (int k = 0; k < _PropertyList.Count; k++)
                    {
                        if (s_FilterList[i].RoleData.DataID.Equals(_PropertyList[k].RoleData.DataID))
                        {
                            _FilterList.Add(s_FilterList[i]);
                            break;
                        }
                    }
                }
                s_FilterList = _FilterList;
            }

            // Team members are merged back only inside the attribute step, so they reappear only
            // when an attribute value was selected. An empty result takes all of them; otherwise
            // only those whose m_SerialNumber is not already listed are appended.
            if (_TeamMemberList != null)
            {
                if (s_FilterList.Count == 0)
                {
                    for (int i = 0; i < _TeamMemberList.Count; i++)
                    {
                        s_FilterList.Add(_TeamMemberList[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < _TeamMemberList.Count; i++)
                    {
                        bool _IsContain = false;
                        for (int k = 0; k < s_FilterList.Count; k++)
                        {
                            if (s_FilterList[k].m_SerialNumber.Equals(_TeamMemberList[i].m_SerialNumber))
                            {
                                _IsContain = true;
                                break;
                            }
                        }

                        if (_IsContain == false)
                        {
                            s_FilterList.Add(_TeamMemberList[i]);
                        }
                    }

                }
            }

        }


        #endregion


    }

    /// <summary>
    /// Maps se_SequenceType to a sorting strategy and passes the list, together with SortFinish, to
    /// its Sort. LAST_LOGIN reuses the TIME strategy.
    /// </summary>
    protected static void DoSequence(List<TPlayerData.TMember> iMemberList)
    {
        TSequenceStrategy _StrategyClass = null;
        switch (se_SequenceType)
        {
            case TGlobalEnum.SEQUENCE_TYPE.TIME:
                _StrategyClass = new TTimeSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.RARE:
                _StrategyClass = new TRareSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.PROPERTY:
                _StrategyClass = new TPropertySequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.RACE:
                _StrategyClass = new TRaceSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.LIFE:
                _StrategyClass = new TLifeSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.POWER:
                _StrategyClass = new TPowerSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.SPEED:
                _StrategyClass = new TSpeedSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.STRENGTHEN:
                _StrategyClass = new TStrengthensSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.SYMBOL:
                _StrategyClass = new TSymbolSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.EVOLUTION:
                _StrategyClass = new TEvolutionSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.SKILL_LIBERATION:
                _StrategyClass = new TSkillLiberationSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.FRIEND:
                _StrategyClass = new TBattleFriendSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.ADVENTURER:
                _StrategyClass = new TAdventurerSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.PRESET:
                _StrategyClass = new TPresetSequence();
                break;
            case TGlobalEnum.SEQUENCE_TYPE.LAST_LOGIN:
                _StrategyClass = new TTimeSequence();
                break;
            default:
                break;
        }

        _StrategyClass.Sort(iMemberList, SortFinish);
    }

    /// <summary>
    /// With a page change, the own-member bags notify their screen directly, and the friend views
    /// go through SortFriend, which notifies them. Without a page change, SortFriend only rebuilds
    /// friend result lists, which leaves the own-member bags untouched.
    /// </summary>
    protected static void SortFinish( )
    {
        if (s_IsChangePage)
        {
            switch (se_Type)
            {
                case BAGS_TYPE.BACKBAG:
                    // The back bag returns to its normal status once the list is ready.
                    TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.NORMAL);
                    break;
                case BAGS_TYPE.TEAMBAG:
                    TTeamUI.Instance.Back();
                    break;
                case BAGS_TYPE.LEADERBAG:
                    TOfferRoleSelectUI.Instance.SoetFinish();
                    break;
                case BAGS_TYPE.ADVENTUR:
                    SortFriend();
                    break;
                case BAGS_TYPE.EVENT:
                    SortFriend();
                    break;
                case BAGS_TYPE.VILLAGE_FRIEND_LIST:
                    SortFriend();
                    break;
                case BAGS_TYPE.VILLAGE_FRIEND_CHECK:
                    SortFriend();
                    break;
                case BAGS_TYPE.POWERUP:
                    // Power-up reuses the back bag screen but switches it to its select status.
                    TBackbagUI.Instance.ChangSataus(TBackbagUI.STATUS_TYPE.SELECT);
                    break;
                default:
                    break;
            }
        }
        else
        {
            SortFriend();
        }
    }

    /// <summary>
    /// Sorts the given list in place by ascending RoleData.Number and returns the same list object.
    /// Example: numbers 5, 2, 7 become 2, 5, 7 after one swap. The order is not stable: 2a, 2b, 1
    /// ends as 1, 2b, 2a.
    /// </summary>
    public static List<TPlayerData.TMember> NumberSort(List<TPlayerData.TMember> iMemberList)
    {

        for (int i = 0; i < iMemberList.Count; i++)
        {
            for (int j = iMemberList.Count - 1; j > i; j--)
            {
                if (iMemberList[j].RoleData.Number < iMemberList[i].RoleData.Number)
                {
                    TPlayerData.TMember _TMember = iMemberList[i];
                    iMemberList[i] = iMemberList[j];
                    iMemberList[j] = _TMember;
                }
            }
        }
        return iMemberList;
    }

    /// <summary>
    /// Rebuilds the friend result list for the current view in the sorted order of
    /// s_SequenceMemberList by following each member's m_DataIndex back into the source list, then
    /// notifies the screen on a page change. It only appends, so a build method must have recreated
    /// the result list just before; a second call would add every entry again.
    /// </summary>
    public static void SortFriend()
    {

        if (se_Type == BAGS_TYPE.ADVENTUR ||
            se_Type == BAGS_TYPE.EVENT ||
            se_Type == BAGS_TYPE.VILLAGE_FRIEND_CHECK ||
            se_Type == BAGS_TYPE.VILLAGE_FRIEND_LIST)
        {

            // An empty sorted list leaves the result list empty, but the screen below is still
            // notified.
            if (s_SequenceMemberList.Count != 0)
            {

                if (s_Online)
                {
                    if (se_Type == BAGS_TYPE.VILLAGE_FRIEND_LIST ||
                        se_Type == BAGS_TYPE.VILLAGE_FRIEND_CHECK)
                    {
                        for (int i = 0; i < s_SequenceMemberList.Count; i++)
                        {
                            // An index past the end of the source list is skipped rather than
                            // read.
                            if (s_SequenceMemberList[i].m_DataIndex > s_VillageFilterFriendList.Count - 1)
                            {
                                continue;
                            }
                            s_VillageFriendList.Add(s_VillageFilterFriendList[s_SequenceMemberList[i].m_DataIndex]);
                        }
                    }
                    else if (se_SequenceType == TGlobalEnum.SEQUENCE_TYPE.PRESET)
                    {
                        // Preset order: sources whose player ID is among the player's own friends
                        // are held back and appended after all others, and each group keeps its
                        // sorted order. Example: sorted sources A (helper), B (friend), C (helper)
                        // come out as A, C, B.
                        bool _Contains = false;
                        List<int> _ContainsIndex = new List<int>();
                        for (int i = 0; i < s_SequenceMemberList.Count; i++)
                        {
                            for (int k = 0; k < TPlayer.Instance.PlayerData.m_FriendList.Count; k++)
                            {
                                if (s_SequenceMemberList[i].m_DataIndex > s_OnlineFilterFriendList.Count - 1)
                                {
                                    continue;
                                }
                                if (s_OnlineFilterFriendList[s_SequenceMemberList[i].m_DataIndex].m_PlayerID.Equals(TPlayer.Instance.PlayerData.m_FriendList[k].m_PlayerID))
                                {
                                    _ContainsIndex.Add(s_SequenceMemberList[i].m_DataIndex);
                                    _Contains = true;
                                    break;
                                }
                            }
                            // The flag is reset after each member, so the next member's check
                            // starts fresh.
                            if (!_Contains)
                            {
                                s_OnlineFriendList.Add(s_OnlineFilterFriendList[s_SequenceMemberList[i].m_DataIndex]);
                            }
                            else
                            {
                                _Contains = false;
                            }
                        }

                        // The held-back own friends are appended in the order they were met in the
                        // sorted list.
                        for (int i = 0; i < _ContainsIndex.Count; i++)
                        {
                            if (_ContainsIndex[i] > s_OnlineFilterFriendList.Count - 1)
                            {
                                continue;
                            }
                            s_OnlineFriendList.Add(s_OnlineFilterFriendList[_ContainsIndex[i]]);
                        }
                    }
                    else
                    {
                        // Other sort types copy sources straight into the result in sorted order.
                        for (int i = 0; i < s_SequenceMemberList.Count; i++)
                        {
                            if (s_SequenceMemberList[i].m_DataIndex > s_OnlineFilterFriendList.Count - 1)
                            {
                                continue;
                            }
                            s_OnlineFriendList.Add(s_OnlineFilterFriendList[s_SequenceMemberList[i].m_DataIndex]);
                        }
                    }
                }
                else
                {
                    // Offline mode has only adventure data, so the village views add nothing here.
                    if (se_Type != BAGS_TYPE.VILLAGE_FRIEND_LIST &&
                        se_Type != BAGS_TYPE.VILLAGE_FRIEND_CHECK)
                    {
                        for (int i = 0; i < s_SequenceMemberList.Count; i++)
                        {
                            if (s_SequenceMemberList[i].m_DataIndex > s_OfflineFilterFriendList.Count - 1)
                            {
                                continue;
                            }
                            s_OfflineFriendList.Add(s_OfflineFilterFriendList[s_SequenceMemberList[i].m_DataIndex]);
                        }
                    }
                }

            }
            // Each screen is notified only when its instance exists, and only for the view named
            // by se_Type.
            if (s_IsChangePage)
            {
                if (se_Type == BAGS_TYPE.ADVENTUR)
                {
                    if (TAdventureUI.Instance != null)
                    {
                        TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.FRIEND);
                    }
                }
                else if (se_Type == BAGS_TYPE.EVENT)
                {
                    if (TEventUI.Instance != null)
                    {
                        TEventUI.Instance.SortToFriend();
                    }
                }
                else if (se_Type == BAGS_TYPE.VILLAGE_FRIEND_LIST ||
                             se_Type == BAGS_TYPE.VILLAGE_FRIEND_CHECK)
                {
                    if (TVillage.Instance != null)
                    {
                        TVillage.Instance.SortBackToFriend();
                    }
                }
            }
        }
    }
}
