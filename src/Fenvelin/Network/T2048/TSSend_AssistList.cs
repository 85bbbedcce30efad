using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_AssistList: the help requests of other players and the player's assist counts; the
    /// request list is replaced.
    /// Ints: helps given today, helps given in total, times helped, requests left, count.
    /// Strings: per request: player ID, player name, request time (ticks), role ID, stage name.
    /// </summary>
    public class TSSend_AssistList : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_AssistList()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_AssistCount = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_AssistTotalCount = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_BeAssistCount = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_AssistRequestCount = this.GetInt(tOffset++);

            TPlayer.Instance.PlayerData.m_AssistList.Clear();
            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TAssistInfo tInfo = new TPlayerData.TAssistInfo();
                tInfo.m_PlayerID = this.GetString(tNewOffset2++);
                tInfo.m_PlayerName = this.GetString(tNewOffset2++);
                tInfo.m_Time = Convert.ToInt64(this.GetString(tNewOffset2++));
                tInfo.m_RoleID = this.GetString(tNewOffset2++);
                tInfo.m_StageName = this.GetString(tNewOffset2++);

                TPlayer.Instance.AddAssist(tInfo);
            }

            // Set last, so the list is complete when TAssistUIRoot sees the flag.
            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_AssistList");
        }
    }
}
