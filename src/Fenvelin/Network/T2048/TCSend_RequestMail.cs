/*
 * Declares the request-mail action, whose constructor adds no payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestMail : TSActionBase
    {
        public TCSend_RequestMail()
        {
        }
    }
}
