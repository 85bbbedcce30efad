/*
 * Builds an assist request: the assist type as a byte, the stage name, then one flag byte.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_AssistRequest : TSActionBase
    {
        public TCSend_AssistRequest(TGlobalEnum.ASSIST_TYPE iType, string iStageName, bool iIsFirst)
        {
            AddByte((byte)iType);
            AddString(iStageName);

            // The flag is inverted: a first request adds 0, and any later one adds 1.
            if (iIsFirst)
            {
                AddByte(0);
            }
            else
            {
                AddByte(1);
            }
        }
    }
}
