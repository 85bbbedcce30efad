/*
 * Builds an ads action whose only payload is the ad type as an int.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_Ads : TSActionBase
    {
        public TCSend_Ads(TGlobalEnum.ADS_TYPE iType)
        {
            AddInt((int)iType);
        }
    }
}
