/*
 * Builds a battle-friend synchronize request whose payload is the local player's ID alone.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeBattleFriend : TSActionBase
    {
        public TCSend_RequestSynchronizeBattleFriend()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
