/*
 * Builds a debug grant action that carries coin, gem, FP and rank point amounts as four ints, in
 * that order.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_DebugAddCoinGem : TSActionBase
    {
        public TCSend_DebugAddCoinGem(int iCoin, int iGem,int iFP,int iRankPoint)
        {
            AddInt(iCoin);
            AddInt(iGem);
            AddInt(iFP);
            AddInt(iRankPoint);
        }
    }
}
