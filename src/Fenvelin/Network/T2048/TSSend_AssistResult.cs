using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_Assist: the help was delivered. No fields; TAssistUIRoot then asks for the list again.
    /// </summary>
    public class TSSend_AssistResult : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_AssistResult()
        {
        }

        public override void run(TSClient iClient)
        {
            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_AssistResult");
        }
    }
}
