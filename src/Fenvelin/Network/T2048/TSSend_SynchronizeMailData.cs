using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizeMailData (and to TCSend_RequestMail): the player's mail,
    /// replacing the list. Each mail is laid out as TCSend_CheckMail sends it back.
    /// Ints: count, then per mail: mail type (TGlobalEnum.MAIL_TYPE), limit days, reward count, then per
    /// reward: reward type (TGlobalEnum.REWARD_TYPE), P1, P2.
    /// Strings: per mail: mail ID, title, description, date time (ticks), then per reward: P3.
    /// </summary>
    public class TSSend_SynchronizeMailData : TSActionBase
    {
        public static bool s_IsSynchronized = false;

        public TSSend_SynchronizeMailData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;

            TPlayer.Instance.PlayerData.m_MailList.Clear();

            int tCount = this.GetInt(tOffset++);
            for (int i = 0; i < tCount; i++)
            {
                TPlayerData.TMailInfo tMail = new TPlayerData.TMailInfo();
                tMail.m_MailType = this.GetInt(tOffset++);
                tMail.m_LimitDay = this.GetInt(tOffset++);
                tMail.m_ID = this.GetString(tNewOffset2++);
                tMail.m_MailTitle = this.GetString(tNewOffset2++);
                tMail.m_MailDesc = this.GetString(tNewOffset2++);
                tMail.m_DateTime = Convert.ToInt64(this.GetString(tNewOffset2++));

                int tRewardCount = this.GetInt(tOffset++);
                for (int j = 0; j < tRewardCount; j++)
                {
                    TPlayerData.TRewardInfo tReward = new TPlayerData.TRewardInfo();
                    tReward.m_RewardType = this.GetInt(tOffset++);
                    tReward.m_RewardP1 = this.GetInt(tOffset++);
                    tReward.m_RewardP2 = this.GetInt(tOffset++);
                    tReward.m_RewardP3 = this.GetString(tNewOffset2++);
                    tMail.m_RewardList.Add(tReward);
                }

                TPlayer.Instance.AddReward(tMail);
            }

            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.MAIL);
            s_IsSynchronized = true;

            TDebug.Log("[Action End]--TSSend_SynchronizeMailData");
        }
    }
}
