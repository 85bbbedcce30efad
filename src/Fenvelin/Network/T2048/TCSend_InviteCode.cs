/*
 * Builds an invite-code action that carries the entered code as its only string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_InviteCode : TSActionBase
    {
        public TCSend_InviteCode(string iInviteCode)
        {
            AddString(iInviteCode);
        }
    }
}
