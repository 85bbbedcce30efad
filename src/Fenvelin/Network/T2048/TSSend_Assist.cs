/*
 * Handles an incoming assist. It reads the assist point, updates the player's m_BeAssistCount, and
 * reads the helper's name, role and message. These go to the battle assist button only when both
 * TBattle and that button exist. Otherwise only m_BeAssistCount changes.
 */
using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;
using UnityEngine;

namespace Fenvelin.Network.T2048
{
    public class TSSend_Assist : TSActionBase
    {
        /// <summary>
        /// Fallback messages, used in turn when an assist arrives with a null or empty message.
        /// </summary>
        private static string[] s_AssistMsg = 
        { 
            "幫你打氣了！",
            "來支援你了！",
            "兄弟，Hold著",
            "小強你不能死啊！",
            "左手只是輔助",
            "就說你很需要我吧",
            "不要！不要！不要停~~",
            "都給你打就好啦",
            "閃開，讓專業的來",
            "我不會讓你死的",
        };
        /// <summary>
        /// Shared across all assists, this holds the index of the next fallback message. It wraps
        /// to 0 after the last of the 10.
        /// </summary>
        private static int s_MsgIndex = 0;

        public TSSend_Assist()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset1 = 0;
            int tNewOffset2 = 0;

            // 被召喚次數
            int tPoint = this.GetInt(tOffset++);
            TPlayer.Instance.PlayerData.m_BeAssistCount = this.GetInt(tOffset++);

            // The helper's ID, name and offered role come before the message string, since strings have their own index.
            string tPlayerID = this.GetString(tNewOffset2++);
            string tPlayetName = this.GetString(tNewOffset2++);
            string tRoleID = this.GetString(tNewOffset2++);

            string tMsg = this.GetString(tNewOffset2++);
            // Only an empty message advances the index. For example, after index 9 is used,
            // s_MsgIndex returns to 0, so the eleventh empty message repeats the first text.
            if (string.IsNullOrEmpty(tMsg))
            {
                tMsg = s_AssistMsg[s_MsgIndex];

                s_MsgIndex++;
                if (s_MsgIndex >= s_AssistMsg.Length)
                {
                    s_MsgIndex = 0;
                }
            }

            if (TBattle.Instance != null)//on battle
            {
                if (TBattleAssistButton.Instance != null)
                {
                    TBattleAssistButton.Instance.ReceiveAssist(tPoint, tPlayetName, tRoleID, tMsg);
                }
            }

            TDebug.Log("[Action End]--TSSend_Assist");
        }
    }
}
