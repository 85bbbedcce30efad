using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_Evolution: the member evolved; the members used up are removed and the cost paid.
    /// Ints: serial number of the evolved member, coins held after paying, used member count, then per used
    /// member: serial number.
    /// </summary>
    public class TSSend_Evolution : TSActionBase
    {
        public TSSend_Evolution()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;

            TBackbagAgent.s_EvolutionSN = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_Coins = this.GetInt(tOffset++);

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayer.Instance.RemoveMemberBySN(this.GetInt(tOffset++));
            }

            // Set last, so TBackbagEvolution plays the evolution with the backpack already updated.
            TBackbagAgent.s_IsReceiveData = true;

            TDebug.Log("[Action End]--TSSend_Evolution");
        }
    }
}
