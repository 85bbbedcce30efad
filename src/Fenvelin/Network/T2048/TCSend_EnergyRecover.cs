/*
 * Declares the energy-recover action, whose constructor adds no payload at all.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_EnergyRecover : TSActionBase
    {
        public TCSend_EnergyRecover()
        {
        }
    }
}
