using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_Login: whether this device's player has an account.
    /// Bytes: login type (TGlobalEnum.LOGIN_TYPE), account type (TGlobalEnum.ACCUNT_TYPE; NONE when the
    /// server knows no account for the device, so the game creates one).
    /// Strings: player ID.
    /// </summary>
    public class TSSend_Login : TSActionBase
    {
        public TSSend_Login()
        {
        }

        public override void run(TSClient iClient)
        {
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            TGlobalEnum.LOGIN_TYPE tLoginType = (TGlobalEnum.LOGIN_TYPE)this.GetByte(tNewOffset1++);
            TGlobalEnum.ACCUNT_TYPE tAccuntType = (TGlobalEnum.ACCUNT_TYPE)this.GetByte(tNewOffset1++);
            string tPlayerID = this.GetString(tNewOffset2++);

            TGameManager.Instance.LoginStatus(tLoginType, tAccuntType, tPlayerID);

            TDebug.Log("[Action End]--TSSend_Login");
        }
    }
}
