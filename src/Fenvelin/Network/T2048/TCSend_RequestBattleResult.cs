/*
 * Reports which monsters in each wave of the current battle have m_IsGetDrop set. Before that it
 * adds the battle type, the wave count, and the coin and experience multipliers.
 */
using System;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestBattleResult : TSActionBase
    {
        public TCSend_RequestBattleResult()
        {
            AddByte((byte)TGlobal.s_BattleType);
            AddInt(TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster.Count);
            AddInt(TBattleParameter.s_GetCoinMultiply);
            AddInt(TBattleParameter.s_GetExpMultiply);

            // Each wave adds its monster count and then one byte per monster. For example, waves
            // of 2 and 3 monsters add 2 ints and 5 bytes.
            for(int i=0;i<TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster.Count;i++)
            {
                AddInt(TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster[i].Count);

                for(int j=0;j<TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster[i].Count;j++)
                {
                    TBattlePrepareAgent.TBattleMonster tMonster = TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster[i][j];

                    if (tMonster.m_IsGetDrop)
                    {
                        AddByte(1);
                    }
                    else
                    {
                        AddByte(0);
                    }
                }
            }
        }
    }
}
