/*
 * Builds a change-offer-role action whose payload is the given serial number as an int.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_ChangeOfferRole : TSActionBase
    {
        public TCSend_ChangeOfferRole(int iSN)
        {
            AddInt(iSN);
        }
    }
}
