/*
 * Carries the reply to a dispatch server lookup; running it copies each field into TSPortal.pi and
 * sets getPortalDone.
 */
namespace Fenvelin.Network.SysAction
{
    public class SSend_DispatchServerResultInternal : TSActionBase
    {
        public SSend_DispatchServerResultInternal()
        {
        }

        public SSend_DispatchServerResultInternal (byte resultCode, string gameName, string coreName, string ip, int port, string assetsUrl)
        {
            AddByte(resultCode);
            AddString(gameName);
            AddString(coreName);
            AddString(ip);
            AddInt(port);
            AddString(assetsUrl);
        }

        public override void run(TSClient session)
        {
            // Values are read per kind in the order they were added: byte 0 is the result code,
            // strings 0 to 3 are game, core, IP and assets URL, and int 0 is the port.
            TSPortal.pi.resultCode = GetByte(0);
            TSPortal.pi.gameName = GetString(0);
            TSPortal.pi.coreName = GetString(1);
            TSPortal.pi.ip = GetString(2);
            TSPortal.pi.port = GetInt(0);
            TSPortal.pi.extraInfo = GetString(3);
            TSPortal.getPortalDone.Set();
        }
    }
}
