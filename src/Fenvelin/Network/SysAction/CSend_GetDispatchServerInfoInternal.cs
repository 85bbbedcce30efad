/*
 * Asks for the dispatch server of a game and core; running it looks them up in TSConfig and
 * replies with a SSend_DispatchServerResultInternal.
 */
namespace Fenvelin.Network.SysAction
{
    public class CSend_GetDispatchServerInfoInternal : TSActionBase
    {
        public  CSend_GetDispatchServerInfoInternal()
        {
        }

        public CSend_GetDispatchServerInfoInternal(string gameName, string coreName)
        {
            AddString(gameName);
            AddString(coreName);
        }

        public override void run(TSClient session)
        {
            string gameName = GetString(0);
            string coreName = GetString(1);
            DispatchServer s = TSConfig.GetDispatchServerInfo(gameName, coreName);

            // Result code 1 carries the found server's address, port and assets URL; result code 0
            // carries placeholders such as port 0.
            if (s != null)
            {
                session.SendAction(new SSend_DispatchServerResultInternal(1, gameName, coreName, s.IP, s.Port, s.AssetsUrl));
            }
            else
            {
                session.SendAction(new SSend_DispatchServerResultInternal(0, gameName, coreName, "0.0.0.0", 0,"0"));
            }
        }
    }
}
