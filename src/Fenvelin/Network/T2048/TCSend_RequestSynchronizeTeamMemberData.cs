/*
 * Builds a team-member-data synchronize request that carries just the local player's ID string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeTeamMemberData : TSActionBase
    {
        public TCSend_RequestSynchronizeTeamMemberData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
