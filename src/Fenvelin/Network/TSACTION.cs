/*
 * Holds TSMG_NotAction, action ID 65535, the largest ushort value.
 */
namespace Fenvelin.Network
{
    sealed class TSACTION
    {
        public const ushort TSMG_NotAction = 65535;

        public TSACTION()
        {
        }
    }
}
