/*
 * Reports hidden-achievement counters from the achievement manager, after the player ID. On login
 * it adds only the int 1. Otherwise it adds the category as an int, followed by that category's
 * counters.
 */
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_RequestHideAchievementData : TSActionBase
    {
        public TCSend_RequestHideAchievementData(bool iIsLogin, TGlobalEnum.REACH_ACH ieType)
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);

            // The login branch ignores ieType entirely. TSSend_Achievement builds this action with
            // login true and ieType NONE.
            if (iIsLogin)
            {
                AddInt(1);
            }
            else
            {
                AddInt((int)ieType);

                // BATTLE_DATA adds four ints, GACHA adds two, BEHAVIOR adds one and LEADERBOARD
                // adds two. Any other category adds only the category int.
                if (ieType == TGlobalEnum.REACH_ACH.BATTLE_DATA)
                {
                    // The order is full times, fail times, the max-level value, then this battle's
                    // continue count.
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_BattleFullTimes);
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_BattleFailTimes);
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_IsBattleMaxLevel);
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ThisBattleContinueCount);
                }
                else if (ieType == TGlobalEnum.REACH_ACH.GACHA)
                {
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_MultiGachaConsecutiveTimes);
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_SingleGachaConsecutiveTimes);
                }
                else if (ieType == TGlobalEnum.REACH_ACH.BEHAVIOR)
                {
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_RecoverEnergyTimes);
                }
                else if (ieType == TGlobalEnum.REACH_ACH.LEADERBOARD)
                {
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_RankFirstPlaceTimes);
                    AddInt(TPlayer.Instance.AchievementManager.m_HideAchievementData.m_RankTopThreeTimes);
                }
            }

        }
    }
}
