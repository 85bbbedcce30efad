/*
 * Builds an invite action with the selected battle friend's player ID. When
 * TGlobal.s_SelectBattleFriend is null, it adds the literal "9527" instead.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_InviteFriend : TSActionBase
    {
        public TCSend_InviteFriend()
        {
            if (TGlobal.s_SelectBattleFriend == null)
            {
                AddString("9527");
            }
            else
            {
                AddString(TGlobal.s_SelectBattleFriend.m_PlayerID);
            } 
        }
    }
}
