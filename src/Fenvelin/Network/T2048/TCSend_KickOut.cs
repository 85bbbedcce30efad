/*
 * Builds a kick-out action that carries the given ID as one string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_KickOut : TSActionBase
    {
        public TCSend_KickOut(string iID)
        {
            AddString(iID);
        }
    }
}
