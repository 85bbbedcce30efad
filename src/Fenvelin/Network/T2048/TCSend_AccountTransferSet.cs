/*
 * Builds an account-transfer set action that holds the device UDID followed by the chosen
 * password.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AccountTransferSet : TSActionBase
    {
        public TCSend_AccountTransferSet(string iPsw)
        {
            AddString(TGlobal.s_UDID);
            AddString(iPsw);
        }
    }
}
