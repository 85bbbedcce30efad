/*
 * Holds the results of the last battle in static fields so the result screen can read them after
 * the battle ends. Set stores the rank and totals for the battle and derives the friend-point
 * gain. AddDropRole appends one entry per dropped hero to s_DropRoleList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戰鬥結果處理
/// </summary>
public class TResultAgent
{
    //----------------------------------------------
    // Defines
    //----------------------------------------------
    /// <summary>
    /// 掉落英雄資料
    /// </summary>
    public class TDropRoleData
    {
        /// <summary>
        /// Role id that TResultDropRole looks up in TRoleDataCenter; m_EXP is turned into a level
        /// there through ExpToLevel.
        /// </summary>
        public string       m_RoleID;
        public int          m_EXP;            // 等級不用, 因為剛抽到還沒有LV
        /// <summary>
        /// True only when the raw flag passed to AddDropRole was exactly 1.
        /// </summary>
        public bool         m_IsNew;
    }

    //----------------------------------------------
    // Public
    //----------------------------------------------

    /// <summary>
    /// 排名
    /// </summary>
    public static int s_Rank;

    /// <summary>
    /// 獲得的金幣
    /// </summary>
    public static int s_GetCoin;

    /// <summary>
    /// 獲得的經驗
    /// </summary>
    public static int s_GetExp;

    /// <summary>
    /// 獲得的鑽石
    /// </summary>
    public static int s_GetGem;

    /// <summary>
    /// 結果金幣
    /// </summary>
    public static int s_TotalCoin;

    /// <summary>
    /// 結果經驗
    /// </summary>
    public static int s_TotalExp;

    /// <summary>
    /// 結果友好點數
    /// </summary>
    public static int s_TotalFriendPoint;

    /// <summary>
    /// 獲得友好點數
    /// </summary>
    public static int s_GetFP;

    /// <summary>
    /// 掉落英雄ID陣列
    /// </summary>
    public static List<TDropRoleData> s_DropRoleList = new List<TDropRoleData>();

    //----------------------------------------------
    public static void Set(int iRank, int iCoin, int iExp,int iGem, int iTotalCoin, int iTotalExp, int iFriendPoint)
    {
        s_Rank            = iRank;
        s_GetCoin         = iCoin;
        s_GetExp          = iExp;
        s_GetGem          = iGem;
        s_TotalCoin       = iTotalCoin;
        s_TotalExp        = iTotalExp;
        s_TotalFriendPoint= iFriendPoint;
        // The gain is derived rather than passed: with a new total of 150 and 120 points on the
        // player, s_GetFP becomes 30. This only holds if the player's friend points have not yet
        // been updated to the new total.
        s_GetFP           = s_TotalFriendPoint-TPlayer.Instance.PlayerData.m_FriendPoint;
    }

    //----------------------------------------------
    public static void AddDropRole(string iID, int iExp, byte iIsNew)
    {
        TDropRoleData aTmp = new TDropRoleData();
        if (aTmp != null)
        {
            aTmp.m_RoleID = iID;
            aTmp.m_EXP = iExp;
            // Any byte other than 1, including 0 or 2, counts as not new.
            if (iIsNew==1)
            {
                aTmp.m_IsNew = true;
            }
            else
            {
                aTmp.m_IsNew = false;
            }            

            // Entries are only ever appended here; nothing in this file clears the list.
            s_DropRoleList.Add(aTmp);
        }
    }
}
