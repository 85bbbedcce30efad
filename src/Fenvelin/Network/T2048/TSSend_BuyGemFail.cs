using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_BuyGem when the server refused the purchase. No fields; no gems are given.
    /// </summary>
    public class TSSend_BuyGemFail : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_BuyGemFail()
        {
        }

        public override void run(TSClient iClient)
        {
            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_BuyGemFail");
        }
    }
}
