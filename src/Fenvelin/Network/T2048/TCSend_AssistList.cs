/*
 * Builds an empty assist-list action and resets TSSend_AssistList.s_IsReceive to false when it is
 * constructed.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AssistList : TSActionBase
    {
        public TCSend_AssistList()
        {
            TSSend_AssistList.s_IsReceive = false;
        }
    }
}
