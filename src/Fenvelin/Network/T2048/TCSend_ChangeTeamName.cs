/*
 * Builds a team-rename action that carries only the new name string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_ChangeTeamName : TSActionBase
    {
        public TCSend_ChangeTeamName(string iName)
        {
            AddString(iName);
        }
    }
}
