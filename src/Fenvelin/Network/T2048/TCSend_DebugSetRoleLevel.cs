/*
 * Builds a debug role-level action with the serial number, level and skill level as three ints.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_DebugSetRoleLevel : TSActionBase
    {
        public TCSend_DebugSetRoleLevel(int iSN, int iLevel, int iSkillLevel)
        {
            AddInt(iSN);
            AddInt(iLevel);
            AddInt(iSkillLevel);
        }
    }
}
