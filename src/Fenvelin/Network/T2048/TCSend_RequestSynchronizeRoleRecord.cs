/*
 * Builds a role-record synchronize request that carries only the local player's ID string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeRoleRecord : TSActionBase
    {
        public TCSend_RequestSynchronizeRoleRecord()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
