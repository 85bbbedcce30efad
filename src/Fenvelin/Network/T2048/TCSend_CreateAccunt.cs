/*
 * Builds an account creation action from the account type byte, the device UDID, the account ID
 * and the player ID, followed by the fixed ints 3, 0 and 0.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_CreateAccunt : TSActionBase
    {
        public TCSend_CreateAccunt()
        {
            AddByte((byte)TPlayer.e_AccuntType);
            AddString(TGlobal.s_UDID);
            AddString(TPlayer.s_AccuntID);
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);

            AddInt(3);
            AddInt(0);
            AddInt(0);
        }
    }
}
