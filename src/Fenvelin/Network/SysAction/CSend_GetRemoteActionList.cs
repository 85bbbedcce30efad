/*
 * Asks for the peer's action name-to-ID table; running it replies with the table parsed from
 * TSConfig.ACTIONXMLNAME.
 */
namespace Fenvelin.Network.SysAction
{
    public class CSend_GetRemoteActionList : TSActionBase
    {
        public CSend_GetRemoteActionList()
        {
        }
        public override void run(TSClient session)
        {
            session.SendAction(new SSend_GetRemoteActionListResult(TSConfig.ACTIONXMLNAME));
        }
    }
}
