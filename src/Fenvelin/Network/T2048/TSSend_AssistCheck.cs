/*
 * Replaces the player's assist list with the reply's entries, then refreshes the request count,
 * gems and energy state. Ints, bytes and strings each keep their own read counter, and the
 * trailing fields continue those counters after the list. It ends by clearing
 * TBattleAssistButton.s_IsFirstAssist and setting s_IsReceive.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TSSend_AssistCheck : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_AssistCheck()
        {

        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset = 0;
            int tNewOffset2 = 0;

            // The list is cleared first so the reply replaces it. A count of 0 leaves it empty.
            TPlayer.Instance.PlayerData.m_AssistData.Clear();

            // 召喚數量
            int tCount = this.GetInt(tOffset++);

            // 召喚狀態
            for (int i = 0; i < tCount; i++)
            {
                // Each entry takes two bytes, one string and one int. Entry 1 reads bytes 2 and 3,
                // string 1 and int 2.
                byte tAstType = this.GetByte(tNewOffset++);
                string tAssistTime = this.GetString(tNewOffset2++);
                int tPoint = this.GetInt(tOffset++);
                byte tIsUsed = this.GetByte(tNewOffset++);

                TPlayerData.TAssistData tData = new TPlayerData.TAssistData();
                tData.m_AssistType = (TGlobalEnum.ASSIST_TYPE)tAstType;
                tData.m_AssistTime = Convert.ToInt64(tAssistTime);
                tData.m_AssistPoint = tPoint;
                if (tIsUsed == 1)
                {
                    tData.m_IsUsed = true;
                }
                else
                {
                    tData.m_IsUsed = false;
                }

                TPlayer.Instance.PlayerData.m_AssistData.Add(tData);
            }

            // With 2 entries, the request count is int 3 and the three energy times are strings 2
            // to 4.
            TPlayer.Instance.PlayerData.m_AssistRequestCount = this.GetInt(tOffset++);

            TPlayer.Instance.PlayerData.m_Gems = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_CurrentEnergyPoint = this.GetInt(tOffset++);

            TPlayer.Instance.PlayerData.m_EnergyUseTimeTick = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyRecoverTime = Convert.ToInt64(this.GetString(tNewOffset2++));
            TPlayer.Instance.PlayerData.m_EnergyNowTime = Convert.ToInt64(this.GetString(tNewOffset2++));

            TBattleAssistButton.s_IsFirstAssist = false;

            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_AssistCheck");
        }
    }
}
