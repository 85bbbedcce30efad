/*
 * Builds an assist action with the target player ID and a message. It first sets
 * TSSend_AssistResult.s_IsReceive to false.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_Assist : TSActionBase
    {
        public TCSend_Assist(string iPlayerID,string iMsg)
        {
            TSSend_AssistResult.s_IsReceive = false;

            AddString(iPlayerID);
            AddString(iMsg);
        }
    }
}
