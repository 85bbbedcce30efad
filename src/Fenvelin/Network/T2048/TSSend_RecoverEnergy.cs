using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RecoverEnergy: the energy after the server's recovery and the next recovery times;
    /// TPlayer.Update counts down from them again.
    /// Ints: current energy.
    /// Strings: energy use time, energy recover time, energy now time (ticks).
    /// </summary>
    public class TSSend_RecoverEnergy : TSActionBase
    {
        public TSSend_RecoverEnergy()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_CurrentEnergyPoint = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyRecoverTime = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyNowTime = Convert.ToInt64(this.GetString(tNewOffset2++));

            TDebug.Log("[Action End]--TSSend_RecoverEnergy");
        }
    }
}
