/*
 * Handles newly reached achievements. Each ID becomes a TAchievementData marked m_JustGet in the
 * player's list and is also queued in the achievement manager's reach list. After that, a
 * login-branch hidden achievement request is sent.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TSSend_Achievement : TSActionBase
    {
        public TSSend_Achievement()
        {
        }

        public override void run(TSClient iClient)
        {
            TDebug.Log("[Action Start]--TSSend_Achievement");

            int tOffset = 0;
            int tNewOffset = 0;

            // The count is read as int 0, while the IDs use their own string index starting at 0.
            // A count of 2 therefore reads strings 0 and 1.
            int tAchCount = this.GetInt(tOffset++);
            for (int i = 0; i < tAchCount; i++)
            {
                string tAchID = this.GetString(tNewOffset++);

                TPlayerData.TAchievementData tAchData = new TPlayerData.TAchievementData();
                tAchData.m_AchievementID = tAchID;
                tAchData.m_JustGet = true;

                TPlayer.Instance.PlayerData.m_AchievementList.Add(tAchData);

                TPlayer.Instance.AchievementManager.m_ReachAchievementIDList.Add(tAchID);
            }

            TConnectServer.Instance.SendAction(new TCSend_RequestHideAchievementData(true, TGlobalEnum.REACH_ACH.NONE));

            TDebug.Log("[Action End]--TSSend_Achievement");
        }
    }
}
