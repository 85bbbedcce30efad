using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_ReLogin: the new connection's session is the player's again.
    /// No fields.
    /// </summary>
    public class TSSend_ReLogin : TSActionBase
    {
        public TSSend_ReLogin()
        {
        }

        public override void run(TSClient iClient)
        {
            TBreakLineProcess.Instance.ReLoginOK();

            TDebug.Log("[Action End]--TSSend_ReLogin");
        }
    }
}
