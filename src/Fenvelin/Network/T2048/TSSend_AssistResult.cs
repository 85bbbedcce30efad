using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_Assist: the help was delivered; TAssistUIRoot then asks for the list again.
    /// Ints: the helper's energy after the help.
    /// Strings: energy use time, energy recover time, energy now time (ticks).
    /// </summary>
    public class TSSend_AssistResult : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_AssistResult()
        {
        }

        public override void run(TSClient iClient)
        {
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_CurrentEnergyPoint = this.GetInt(0);
            TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyRecoverTime = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyNowTime = Convert.ToInt64(this.GetString(tNewOffset2++));

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_AssistResult");
        }
    }
}
