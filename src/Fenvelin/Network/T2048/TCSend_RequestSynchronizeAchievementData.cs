/*
 * Builds an achievement-data synchronize request that carries only the local player's ID string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestSynchronizeAchievementData : TSActionBase
    {
        public TCSend_RequestSynchronizeAchievementData()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
