/*
 * Builds a redeem-code action whose only payload is the entered redeem code.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RedeemCode : TSActionBase
    {
        public TCSend_RedeemCode(string iRedeemCode)
        {
            AddString(iRedeemCode);
        }
    }
}
