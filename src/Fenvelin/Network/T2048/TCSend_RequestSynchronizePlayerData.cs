/*
 * Builds a player-data synchronize request whose payload is the local player's ID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizePlayerData : TSActionBase
    {
        public TCSend_RequestSynchronizePlayerData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
