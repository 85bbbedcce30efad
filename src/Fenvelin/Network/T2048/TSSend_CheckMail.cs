using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_CheckMail: the mail's rewards are given, and the player's totals after them.
    /// A role reward arrives as its own TSSend_AddNewTeamMember.
    /// Ints: gems, coins, friend point, current energy, monster limit, friend limit.
    /// </summary>
    public class TSSend_CheckMail : TSActionBase
    {
        public static bool s_IsReceive = false;

        public TSSend_CheckMail()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            TPlayerData tData = TPlayer.Instance.PlayerData;

            tData.m_Gems = this.GetInt(tOffset++);
            tData.m_Coins = this.GetInt(tOffset++);
            tData.m_FriendPoint = this.GetInt(tOffset++);
            tData.m_CurrentEnergyPoint = this.GetInt(tOffset++);
            tData.m_MonsterLimit = this.GetInt(tOffset++);
            tData.m_FriendLimitPoint = this.GetInt(tOffset++);

            TPlayer.Instance.AchievementManager.CheckRewardReachAch();

            // Set last; TMailRoot then removes the claimed mail.
            s_IsReceive = true;

            TDebug.Log("[Action End]--TSSend_CheckMail");
        }
    }
}
