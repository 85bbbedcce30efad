using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_BuyGem: the gems the server credited for the verified purchase. A count of 0 means
    /// nothing went through, and the player's gems stay as they are.
    /// Ints: gems credited, gems held after the purchase.
    /// </summary>
    public class TSSend_BuyGemFeedback : TSActionBase
    {
        public static int s_GemCount = 0;
        public static bool s_IsReceive = false;

        public TSSend_BuyGemFeedback()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            s_GemCount = this.GetInt(tOffset++);
            int tGems = this.GetInt(tOffset++);
            if (s_GemCount > 0)
            {
                TPlayer.Instance.PlayerData.m_Gems = tGems;
            }

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_BuyGemFeedback");
        }
    }
}
