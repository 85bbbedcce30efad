/*
 * Builds a friend-data synchronize request whose only value is the local player's ID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeFriendData : TSActionBase
    {
        public TCSend_RequestSynchronizeFriendData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
