/*
 * Handles the account-transfer change reply. run reads one int result into s_ReceiveType and only
 * then sets s_IsReceive to true, so the result is already stored when the flag turns true.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TSSend_AccountTransferChange : TSActionBase
    {
        public static int s_ReceiveType;
        public static bool s_IsReceive = false;

        public TSSend_AccountTransferChange()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            // 切換結果
            s_ReceiveType = this.GetInt(tOffset++);

            s_IsReceive = true;
        }
    }
}
