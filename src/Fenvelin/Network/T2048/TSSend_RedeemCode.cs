using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RedeemCode: whether the code was redeemed, or why not.
    /// Ints: return type (1 = redeemed), error type (0 none shown, 1 wrong code, 2 code not usable, 3 code used up).
    /// </summary>
    public class TSSend_RedeemCode : TSActionBase
    {
        public static int s_ReturnType = 0;
        public static int s_ErrorType = 0;
        public static bool s_IsReceive = false;

        public TSSend_RedeemCode()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            s_ReturnType = this.GetInt(tOffset++);
            s_ErrorType = this.GetInt(tOffset++);

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_RedeemCode");
        }
    }
}
