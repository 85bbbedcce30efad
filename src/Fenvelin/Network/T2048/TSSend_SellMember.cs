using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_SellMember: the coins the sold members brought; they were already removed.
    /// Ints: coins got, coins held after the sale.
    /// </summary>
    public class TSSend_SellMember : TSActionBase
    {
        public static int s_GetCoins = 0;
        public static bool s_IsReceive = false;

        public TSSend_SellMember()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            s_GetCoins = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_Coins = this.GetInt(tOffset++);

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_SellMember");
        }
    }
}
