/*
 * Builds a first-gacha action: byte 0 to roll, or byte 1 followed by the chosen role ID string.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_FirstGacha : TSActionBase
    {
        public TCSend_FirstGacha(bool iIsGacha, string iRoleID = null)
        {
            if (iIsGacha)
            {
                AddByte(0);
            }
            else
            {
                AddByte(1);
                AddString(iRoleID);
            }
        }
    }
}
