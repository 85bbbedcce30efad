/*
 * Builds a reject-invite action with the friend's player ID. A null friend leaves the payload
 * empty.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RejectInviteFriend : TSActionBase
    {
        public TCSend_RejectInviteFriend(TPlayerData.TFriendData iFriend)
        {
            if (iFriend == null) { return; }

            AddString(iFriend.m_PlayerID);
        }
    }
}
