/*
 * Builds a mail-data synchronize request that holds only the local player's ID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeMailData : TSActionBase
    {
        public TCSend_RequestSynchronizeMailData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
