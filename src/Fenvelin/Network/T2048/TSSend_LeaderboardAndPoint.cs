using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_LeaderboardAndPoint: the player's place and rank points, the exchange table in force
    /// and the leaderboard, replacing what was held.
    /// Ints: place (0 when not ranked), points to spend, total points, leaderboard count, then per player:
    /// rank, place, offered role level, total points.
    /// Strings: rank exchange table ID (TRankExchangeDataCenter ExchaID), then per player: player ID, name,
    /// offered role ID.
    /// </summary>
    public class TSSend_LeaderboardAndPoint : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_LeaderboardAndPoint()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;
            TPlayerData.TLeaderboardPointData tData = TPlayer.Instance.PlayerData.m_LeaderboardPointData;

            tData.m_NO = this.GetInt(tOffset++);
            tData.m_UsePoint = this.GetInt(tOffset++);
            tData.m_TotalPoint = this.GetInt(tOffset++);

            tData.m_RankExchangeDataList.Clear();
            string tExchangeID = this.GetString(tNewOffset2++);
            if (TRankExchangeDataCenter.Instance != null)
            {
                tData.m_RankExchangeDataList.AddRange(TRankExchangeDataCenter.Instance.GetData(tExchangeID));
            }

            tData.m_LaederboardList.Clear();
            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TLaederboardData tPlayer = new TPlayerData.TLaederboardData();
                tPlayer.m_Rank = this.GetInt(tOffset++);
                tPlayer.m_NO = this.GetInt(tOffset++);
                tPlayer.m_Level = this.GetInt(tOffset++);
                tPlayer.m_TotalPoint = this.GetInt(tOffset++);
                tPlayer.m_PlayerID = this.GetString(tNewOffset2++);
                tPlayer.m_PlayerName = this.GetString(tNewOffset2++);
                tPlayer.m_OfferRoleID = this.GetString(tNewOffset2++);
                tData.m_LaederboardList.Add(tPlayer);
            }

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_LeaderboardAndPoint");
        }
    }
}
