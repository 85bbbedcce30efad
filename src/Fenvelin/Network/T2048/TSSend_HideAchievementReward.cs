using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_HideAchievementReward: the hidden achievements newly got, which the list shows
    /// finished and the achievement board announces.
    /// Ints: count. Strings: the achievement IDs.
    /// </summary>
    public class TSSend_HideAchievementReward : TSActionBase
    {
        public TSSend_HideAchievementReward()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset = 0;

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TAchievementData tAchData = new TPlayerData.TAchievementData();
                tAchData.m_AchievementID = this.GetString(tNewOffset++);
                tAchData.m_JustGet = true;

                TPlayer.Instance.PlayerData.m_HideAchievementList.Add(tAchData);
                TPlayer.Instance.AchievementManager.m_HideAchievementData.m_ReachHideAchievementIDList.Add(tAchData.m_AchievementID);
            }

            TPlayer.Instance.AchievementManager.ShowAchievementBoard();

            TDebug.Log("[Action End]--TSSend_HideAchievementReward");
        }
    }
}
