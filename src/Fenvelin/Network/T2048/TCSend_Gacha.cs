/*
 * Builds a gacha action with the type and count as bytes. It also sets
 * TSSend_SynchronizeRoleRecord.s_IsSynchronized to false.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_Gacha : TSActionBase
    {
        public TCSend_Gacha(TGlobalEnum.GACHA_TYPE iGachaType,int iCount)
        {
            AddByte((byte)iGachaType);
            AddByte((byte)iCount);
            TSSend_SynchronizeRoleRecord.s_IsSynchronized = false;
        }
    }
}
