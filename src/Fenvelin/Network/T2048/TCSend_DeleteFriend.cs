/*
 * Builds a delete-friend action with the friend's player ID. A null friend adds nothing to the
 * payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_DeleteFriend : TSActionBase
    {
        public TCSend_DeleteFriend(TPlayerData.TFriendData iFriend)
        {
            if (iFriend == null) { return; }

            AddString(iFriend.m_PlayerID);
        }
    }
}
