/*
 * Builds a rebuild-battle action that carries the current battle serial number from
 * TBattlePrepareAgent.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RebuildBattle : TSActionBase
    {
        public TCSend_RebuildBattle()
        {
            AddInt(TBattlePrepareAgent.Instance.m_BattleData.m_BattleSN);
        }
    }
}
