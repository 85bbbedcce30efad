using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_InviteCode: whether the friend's invite code gave its reward.
    /// Ints: return type (RETURN_TYPE).
    /// </summary>
    public class TSSend_InviteCode : TSActionBase
    {
        public enum RETURN_TYPE
        {
            NEW_GET,
            COUNT_FULL,
            NO_CODE,
            HAVE_GET,
        }

        public static int s_ReturnType = 0;
        public static bool s_IsReceive = false;

        public TSSend_InviteCode()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            s_ReturnType = this.GetInt(tOffset++);

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_InviteCode");
        }
    }
}
