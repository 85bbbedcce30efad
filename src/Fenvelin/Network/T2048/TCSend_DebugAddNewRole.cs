/*
 * Builds a debug new-role action: the role ID string, then the count and experience as ints.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_DebugAddNewRole : TSActionBase
    {
        public TCSend_DebugAddNewRole(string iID, int iCount, int iExp)
        {
            AddString(iID);
            AddInt(iCount);
            AddInt(iExp);
        }
    }
}
