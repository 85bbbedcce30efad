/*
 * Builds a team-select action that carries the team index cast to a single byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_TeamSelect : TSActionBase
    {
        public TCSend_TeamSelect(int iTeamIndex)
        {
            AddByte((byte)iTeamIndex);
        }
    }
}
