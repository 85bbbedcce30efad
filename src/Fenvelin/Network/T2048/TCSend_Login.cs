/*
 * Builds a login action from the UDID and player ID, then the same fixed ints 3, 0 and 0 that
 * account creation adds, then TAccuntExchangeUI.s_SourceID.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_Login : TSActionBase
    {
        public TCSend_Login()
        {
            AddString(TGlobal.s_UDID);
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);
            AddInt(3);
            AddInt(0);
            AddInt(0);

            AddString(TAccuntExchangeUI.s_SourceID);
        }

    }
}
