/*
 * Builds a battle-exit action that carries the current global battle type as one byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_BattleExit : TSActionBase
    {
        public TCSend_BattleExit()
        {
            AddByte((byte)TGlobal.s_BattleType);
        }
    }
}
