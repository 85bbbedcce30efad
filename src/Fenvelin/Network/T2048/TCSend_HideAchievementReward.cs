/*
 * Packs every ID in the achievement manager's m_AchIDList, count first, and then empties that
 * list. A second construction would therefore carry a count of 0.
 */
using System;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_HideAchievementReward : TSActionBase
    {
        public TCSend_HideAchievementReward()
        {
            AddInt(TPlayer.Instance.AchievementManager.m_AchIDList.Count);
            for (int i = 0; i < TPlayer.Instance.AchievementManager.m_AchIDList.Count; i++)
            {
                AddString(TPlayer.Instance.AchievementManager.m_AchIDList[i]);
            }

            TPlayer.Instance.AchievementManager.m_AchIDList.Clear();
        }
    }
}
