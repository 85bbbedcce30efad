/*
 * Builds an invite-friend-data synchronize request that carries just the local player's ID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeInviteFriendData : TSActionBase
    {
        public TCSend_RequestSynchronizeInviteFriendData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
