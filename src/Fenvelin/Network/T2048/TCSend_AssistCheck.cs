/*
 * Declares the assist-check action, whose constructor adds no payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AssistCheck : TSActionBase
    {
        public TCSend_AssistCheck()
        {
        }
    }
}
