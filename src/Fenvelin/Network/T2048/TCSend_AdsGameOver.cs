/*
 * Builds the game-over ads action, which carries just the ad type converted to an int.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AdsGameOver : TSActionBase
    {
        public TCSend_AdsGameOver(TGlobalEnum.ADS_TYPE iType)
        {
            AddInt((int)iType);
        }
    }
}
