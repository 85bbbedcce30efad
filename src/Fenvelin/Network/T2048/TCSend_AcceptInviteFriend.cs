/*
 * Builds an accept-invite action that carries the friend's player ID. A null friend leaves the
 * action with no payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AcceptInviteFriend : TSActionBase
    {
        public TCSend_AcceptInviteFriend(TPlayerData.TFriendData iFriend)
        {
            if (iFriend == null) { return; }

            AddString(iFriend.m_PlayerID);
        }
    }
}
