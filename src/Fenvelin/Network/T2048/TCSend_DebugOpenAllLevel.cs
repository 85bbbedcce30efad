/*
 * Declares the debug open-all-levels action, which is built without any payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_DebugOpenAllLevel : TSActionBase
    {
        public TCSend_DebugOpenAllLevel()
        {

        }
    }
}
