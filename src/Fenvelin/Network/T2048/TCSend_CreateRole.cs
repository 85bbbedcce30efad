/*
 * Builds a create-role action from the role ID and team name currently held by TCreateRoleUI.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_CreateRole : TSActionBase
    {
        public TCSend_CreateRole()
        {
            AddString(TCreateRoleUI.s_SelectRoleID);
            AddString(TCreateRoleUI.s_TeamName);
        }
    }
}
