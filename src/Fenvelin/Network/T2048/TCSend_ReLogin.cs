/*
 * Builds a re-login action from the device UDID and the local player's ID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_ReLogin : TSActionBase
    {
        public TCSend_ReLogin()
        {
            AddString(TGlobal.s_UDID);
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
        }
    }
}
