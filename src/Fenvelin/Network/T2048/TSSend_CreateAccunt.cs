using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_CreateAccunt: the account now exists.
    /// No fields.
    /// </summary>
    public class TSSend_CreateAccunt : TSActionBase
    {
        public TSSend_CreateAccunt()
        {
        }

        public override void run(TSClient iClient)
        {
            TGameManager.Instance.CreateAccuntOK();

            TDebug.Log("[Action End]--TSSend_CreateAccunt");
        }
    }
}
