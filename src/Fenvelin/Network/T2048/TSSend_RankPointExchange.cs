using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RankPointExchange: whether the rank points bought the reward, and the points left.
    /// Bytes: success (1 = exchanged).
    /// Ints: points to spend after the exchange.
    /// </summary>
    public class TSSend_RankPointExchange : TSActionBase
    {
        public static bool s_IsSuccess = false;
        public static bool s_IsReceive = false;

        public TSSend_RankPointExchange()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;

            s_IsSuccess = this.GetByte(tNewOffset1++) == 1;
            TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint = this.GetInt(tOffset++);

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_RankPointExchange");
        }
    }
}
