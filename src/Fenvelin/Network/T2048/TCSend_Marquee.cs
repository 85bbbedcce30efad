/*
 * Builds a marquee request that carries only the local player's ID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_Marquee : TSActionBase
    {
        public TCSend_Marquee()
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
