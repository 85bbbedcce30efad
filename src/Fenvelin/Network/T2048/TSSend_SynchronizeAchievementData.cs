/*
 * Applies the server's achievement reply on the client. It empties both achievement lists in the
 * player data, refills them from the message's strings, and marks every entry m_JustGet. It then
 * tells the game manager that achievement data has been refreshed and sets a static flag that the
 * sync has happened.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeAchievementData: the achievements the player has reached,
    /// replacing both lists.
    /// Ints: achievement count, hidden achievement count.
    /// Strings: the achievement IDs, then the hidden achievement IDs.
    /// </summary>
    public class TSSend_SynchronizeAchievementData : TSActionBase
    {
        public static bool s_IsSynchronized = false;

        public TSSend_SynchronizeAchievementData()
        {
        }

        public override void run(TSClient iClient)
        {
            // Ints and strings have separate indexes because the message keeps them in separate
            // lists. tOffset walks the ints and tNewOffset2 walks the strings.
            int tOffset = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_AchievementList.Clear();
            TPlayer.Instance.PlayerData.m_HideAchievementList.Clear();

            // The two counts share one string sequence. Example: counts 2 and 1 mean strings 0 and
            // 1 are achievements and string 2 is hidden.
            int tCount = this.GetInt(tOffset++);
            int tHideCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TAchievementData tAchData = new TPlayerData.TAchievementData();
                tAchData.m_AchievementID = this.GetString(tNewOffset2++);
                tAchData.m_JustGet = true;
                TPlayer.Instance.PlayerData.m_AchievementList.Add(tAchData);
            }
            for (int i = 0; i < tHideCount; i++)
            {
                TPlayerData.TAchievementData tAchData = new TPlayerData.TAchievementData();
                tAchData.m_AchievementID = this.GetString(tNewOffset2++);
                tAchData.m_JustGet = true;
                TPlayer.Instance.PlayerData.m_HideAchievementList.Add(tAchData);
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.ACHIEVEMENT);
            // Set only after the lists are rebuilt and the refresh call has run, so code that sees
            // true finds both lists filled.
            s_IsSynchronized = true;

            TDebug.Log("[Action End]--TSSend_SynchronizeAchievementData");
        }
    }
}
