/*
 * Builds a stage-data synchronize request with the local player's ID as its payload.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeStageData : TSActionBase
    {
        public TCSend_RequestSynchronizeStageData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
