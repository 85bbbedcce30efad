/*
 * Builds a coin purchase from the store coin type and then TStoreBuyCoinCheckUI.s_BuyCoinPlus,
 * both as ints.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_BuyCoin : TSActionBase
    {
        public TCSend_BuyCoin(TGlobalEnum.STORE_COIN_TYPE ieType)
        {
            AddInt((int)ieType);
            AddInt(TStoreBuyCoinCheckUI.s_BuyCoinPlus); 
        }
    }
}
