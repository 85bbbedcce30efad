/*
 * Serializes a mail for a check-mail action. It adds the local player ID, then the mail's ID, type
 * byte, title, description, date text and limit days, then its rewards.
 */
using System;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    public class TCSend_CheckMail : TSActionBase
    {
        public TCSend_CheckMail(TPlayerData.TMailInfo iMailInfo)
        {
            AddString(TPlayer.Instance.PlayerData.m_PlayerID);

            AddString(iMailInfo.m_ID);
            AddByte((byte)iMailInfo.m_MailType);
            AddString(iMailInfo.m_MailTitle);
            AddString(iMailInfo.m_MailDesc);
            AddString(iMailInfo.m_DateTime.ToString());
            AddInt(iMailInfo.m_LimitDay);

            // The count comes first, then three ints and a string for each reward. For example,
            // two rewards add 6 ints and 2 strings.
            AddInt(iMailInfo.m_RewardList.Count);
            for (int i = 0; i < iMailInfo.m_RewardList.Count;i++)
            {
                AddInt(iMailInfo.m_RewardList[i].m_RewardType);
                AddInt(iMailInfo.m_RewardList[i].m_RewardP1);
                AddInt(iMailInfo.m_RewardList[i].m_RewardP2);
                AddString(iMailInfo.m_RewardList[i].m_RewardP3);
            }
        }
    }
}
