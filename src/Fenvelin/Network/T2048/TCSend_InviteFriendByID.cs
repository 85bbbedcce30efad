/*
 * Builds an invite-by-ID action whose payload is the given friend ID string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_InviteFriendByID : TSActionBase
    {
        public TCSend_InviteFriendByID(string iFriendID)
        {
            AddString(iFriendID);
        }
    }
}
