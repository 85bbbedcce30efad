/*
 * Builds an evolution action from the serial number of the member selected in the backpack,
 * followed by a zero byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_Evolution : TSActionBase
    {
        public TCSend_Evolution()
        {
            AddInt(TBackbagUI.s_SelectMember.m_SerialNumber);
            AddByte(0);
        }
    }
}
