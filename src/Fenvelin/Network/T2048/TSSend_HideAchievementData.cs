using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestHideAchievementData in its login form: the hidden achievement counters the
    /// server keeps, then the login check of the achievements reached.
    /// Ints: the counters in the order the request reports them: battle full, battle fail, battle max
    /// level, this battle's continues; multi gacha, single gacha; recover energy; first place, top three.
    /// </summary>
    public class TSSend_HideAchievementData : TSActionBase
    {
        public TSSend_HideAchievementData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            TAchievementManager.THideAchievementData tData = TPlayer.Instance.AchievementManager.m_HideAchievementData;

            tData.m_BattleFullTimes = this.GetInt(tOffset++);
            tData.m_BattleFailTimes = this.GetInt(tOffset++);
            tData.m_IsBattleMaxLevel = this.GetInt(tOffset++);
            tData.m_ThisBattleContinueCount = this.GetInt(tOffset++);
            tData.m_MultiGachaConsecutiveTimes = this.GetInt(tOffset++);
            tData.m_SingleGachaConsecutiveTimes = this.GetInt(tOffset++);
            tData.m_RecoverEnergyTimes = this.GetInt(tOffset++);
            tData.m_RankFirstPlaceTimes = this.GetInt(tOffset++);
            tData.m_RankTopThreeTimes = this.GetInt(tOffset++);

            TPlayer.Instance.AchievementManager.CheckLoginReachAch();

            TDebug.Log("[Action End]--TSSend_HideAchievementData");
        }
    }
}
