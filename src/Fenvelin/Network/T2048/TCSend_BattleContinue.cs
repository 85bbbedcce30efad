/*
 * Builds a battle-continue action whose single byte is 1 when gems are used to continue and 0
 * otherwise.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_BattleContinue : TSActionBase
    {
        public TCSend_BattleContinue(bool iIsUseGem)
        {
            if (iIsUseGem)
            {
                AddByte(1);
            }
            else
            {
                AddByte(0);
            }
        }
    }
}
