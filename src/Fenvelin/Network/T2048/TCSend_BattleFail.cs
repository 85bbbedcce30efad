/*
 * Builds a battle-fail action whose only payload is TGlobal.s_BattleType cast to a byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_BattleFail : TSActionBase
    {
        public TCSend_BattleFail()
        {
            AddByte((byte)TGlobal.s_BattleType);
        }
    }
}
