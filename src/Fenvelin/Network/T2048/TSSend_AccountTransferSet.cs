/*
 * Handles the account-transfer set reply. It stores the returned transfer ID and password on
 * TAccountTansferInputUI, then sets s_IsReceive to true.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TSSend_AccountTransferSet : TSActionBase
    {
        public static bool s_IsReceive;

        public TSSend_AccountTransferSet()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            TDebug.Log("[Action Start]--TSSend_AccountTransferSet");

            TAccountTansferInputUI.s_AccountTransferID = this.GetString(tOffset++);
            TAccountTansferInputUI.s_AccountTansferPsw = this.GetString(tOffset++);

            // The flag is set after both stores, so when it reads true both strings are already in
            // place.
            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_AccountTransferSet");
        }
    }
}
