/*
 * A message of one byte, one int and one string; its run is the base one, which only logs.
 */
namespace Fenvelin.Network.SysAction
{
    class Socket_KeepAlive : TSActionBase
    {
        public Socket_KeepAlive(byte byteVal, int intVal, string strVal)
        {
            AddByte(byteVal);
            AddInt(intVal);
            AddString(strVal);
        }
    }
}
