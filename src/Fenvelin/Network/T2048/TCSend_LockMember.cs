/*
 * Builds a lock-member action: the member serial number as an int, then the status type as a byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_LockMember : TSActionBase
    {
        public TCSend_LockMember(int iSN, TPlayerData.STATUS_TYPE iStatusType)
        {
            AddInt(iSN);
            AddByte((byte)iStatusType);
        }
    }
}
