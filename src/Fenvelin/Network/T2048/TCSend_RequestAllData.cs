/*
 * Builds a full-data request with the player ID and sets
 * TSSend_SynchronizeRoleRecord.s_IsSynchronized to false.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestAllData : TSActionBase
    {
        public TCSend_RequestAllData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);

            TSSend_SynchronizeRoleRecord.s_IsSynchronized = false;
        }
    }
}
