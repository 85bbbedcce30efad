/*
 * Builds an account-transfer change action from the device UDID, the given account and the
 * password, added in that order.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AccountTransferChange : TSActionBase
    {
        public TCSend_AccountTransferChange(string iAccount, string iPsw)
        {
            AddString(TGlobal.s_UDID);
            AddString(iAccount);
            AddString(iPsw);
        }
    }
}
