using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestBattleLevel / TCSend_RequestActivityBattleLevel: the battle the server set up
    /// for the stage, and the energy left after paying for it; the waves replace the earlier ones.
    /// Ints: battle serial number, stage number, drop coin, drop exp, drop diamond, current energy, wave count,
    /// then per wave: monster count, then per monster: monster level, drop value 1, drop value 2.
    /// Bytes: per monster: drop item type (TGlobalEnum.DROP_ITEM_TYPE).
    /// Strings: island ID, monster group ID, drop monster, energy use time, energy recover time, energy now time
    /// (ticks), then per monster: monster ID, drop role ID, drop table ID.
    /// </summary>
    public class TSSend_BattleLevel : TSActionBase
    {
        public static bool s_IsReceiveBattleLevel = false;

        public TSSend_BattleLevel()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            int tBattleSN = this.GetInt(tOffset++);
            int tStageNumber = this.GetInt(tOffset++);
            int tCoin = this.GetInt(tOffset++);
            int tExp = this.GetInt(tOffset++);
            int tDiamond = this.GetInt(tOffset++);
            string tIslandID = this.GetString(tNewOffset2++);
            string tMonsterGroupID = this.GetString(tNewOffset2++);
            string tDropMonster = this.GetString(tNewOffset2++);

            TBattlePrepareAgent.Instance.BattleLevelPrepare(tBattleSN, tStageNumber, tIslandID, tMonsterGroupID, tCoin, tExp, tDiamond, tDropMonster);

            // The energy the battle cost is taken by the server.
            TPlayer.Instance.PlayerData.m_CurrentEnergyPoint = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyRecoverTime = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyNowTime = Convert.ToInt64(this.GetString(tNewOffset2++));

            // BattleLevelPrepare leaves the waves alone, so the old ones are dropped here.
            TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster.Clear();
            int tWaveCount = this.GetInt(tOffset++);
            for (int i = 0; i < tWaveCount; i++)
            {
                System.Collections.Generic.List<TBattlePrepareAgent.TBattleMonster> tWave = new System.Collections.Generic.List<TBattlePrepareAgent.TBattleMonster>();
                int tMonsterCount = this.GetInt(tOffset++);
                for (int j = 0; j < tMonsterCount; j++)
                {
                    TBattlePrepareAgent.TBattleMonster tMonster = new TBattlePrepareAgent.TBattleMonster();
                    tMonster.m_MonsterLV = this.GetInt(tOffset++);
                    tMonster.m_Value1 = this.GetInt(tOffset++);
                    tMonster.m_Value2 = this.GetInt(tOffset++);
                    tMonster.e_DropItemType = (TGlobalEnum.DROP_ITEM_TYPE)this.GetByte(tNewOffset1++);
                    tMonster.m_MonsterID = this.GetString(tNewOffset2++);
                    tMonster.m_DropRoleID = this.GetString(tNewOffset2++);
                    tMonster.m_DropTableID = this.GetString(tNewOffset2++);
                    tWave.Add(tMonster);
                }
                TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster.Add(tWave);
            }

            // The server holds the battle now, so a restart rebuilds it instead of asking again.
            TGlobal.s_IsBattleEstablish = true;

            // Set last, so TBattlePrepare loads the scene with the waves in place.
            s_IsReceiveBattleLevel = true;

            TDebug.Log("[Action End]--TSSend_BattleLevel");
        }
    }
}
