using System;
using System.Text;
using Fenvelin.Network.T2048;
using Fenvelin;

namespace Fenvelin.Network.T2048
{
    /// <summary>
    /// Reply to TCSend_RequestSynchronizePlayerData: the player's own values.
    /// Ints: rank, exp, max energy, current energy, friend point, tutorial step (TGlobalEnum.TUTORIAL_TYPE),
    /// coins, gems, monster limit, friend limit, feedback friend point, invite count, is invited (0/1),
    /// login count, pass count, assist count, be-assisted count, assist total count, assist request count.
    /// Strings: player name, invite code, energy use time, energy recover time, energy now time (ticks).
    /// </summary>
    public class TSSend_SynchronizePlayerData : TSActionBase
    {
        public TSSend_SynchronizePlayerData()
        {
        }

        public override void run(TSClient iClient)
        {
            int tOffset = 0;
            int tNewOffset2 = 0;
            TPlayerData tData = TPlayer.Instance.PlayerData;

            tData.m_Rank = this.GetInt(tOffset++);
            tData.EXP = this.GetInt(tOffset++);
            tData.m_MaxEnergyPoint = this.GetInt(tOffset++);
            tData.m_CurrentEnergyPoint = this.GetInt(tOffset++);
            tData.m_FriendPoint = this.GetInt(tOffset++);
            tData.m_ToturialType = (TGlobalEnum.TUTORIAL_TYPE)this.GetInt(tOffset++);
            tData.m_Coins = this.GetInt(tOffset++);
            tData.m_Gems = this.GetInt(tOffset++);
            tData.m_MonsterLimit = this.GetInt(tOffset++);
            tData.m_FriendLimitPoint = this.GetInt(tOffset++);
            tData.m_FeedbackFriendPoint = this.GetInt(tOffset++);
            tData.m_InviteCount = this.GetInt(tOffset++);
            tData.m_IsInvite = this.GetInt(tOffset++);
            tData.m_LoginCount = this.GetInt(tOffset++);
            tData.m_PassCount = this.GetInt(tOffset++);
            tData.m_AssistCount = this.GetInt(tOffset++);
            tData.m_BeAssistCount = this.GetInt(tOffset++);
            tData.m_AssistTotalCount = this.GetInt(tOffset++);
            tData.m_AssistRequestCount = this.GetInt(tOffset++);

            tData.m_PlayerName = this.GetString(tNewOffset2++);
            tData.m_InviteCode = this.GetString(tNewOffset2++);
            tData.m_EnergyUseTimeTick = Convert.ToInt64(this.GetString(tNewOffset2++));
            tData.m_EnergyRecoverTime = Convert.ToInt64(this.GetString(tNewOffset2++));
            tData.m_EnergyNowTime = Convert.ToInt64(this.GetString(tNewOffset2++));

            // TInitialUI waits for this flag before it asks for the team members.
            TGameManager.Instance.RefreshSynDataType(TGameManager.SYN_DATA_TYPE.PLAYER);

            TDebug.Log("[Action End]--TSSend_SynchronizePlayerData");
        }
    }
}
