// Stand-in game server's action classes: each TCSend_ the game sends and each TSSend_ it answers with, named as the action list
// (Resources/xml/T2048Action.xml) names them, in Fenvelin.Network.T2048 where TSActionManager looks for them (GAMENAME "T2048").
// Compiled in the servers program only (T2048_GAME_SERVER, set by Servers.csproj): the game's own assembly has classes of the same names.
#if T2048_GAME_SERVER
using System;
using Fenvelin.Network;
using T2048Servers.Game;

namespace Fenvelin.Network.T2048
{
    // A request from the game: its fields are read in order, one cursor per kind; a missing field reads as 0 / "".
    public abstract class Request : TSActionBase
    {
        private int m_Byte;
        private int m_Int;
        private int m_String;

        public override void run(TSClient session)
        {
            GameRules.Handle(GetType().Name, this, session);
        }

        public int B()
        {
            return m_Byte < GetByteCount() ? GetByte(m_Byte++) : 0;
        }

        public int I()
        {
            return m_Int < GetIntCount() ? GetInt(m_Int++) : 0;
        }

        public string S()
        {
            return m_String < GetStringCount() ? GetString(m_String++) : string.Empty;
        }
    }

    // A reply to the game, built field by field.
    public abstract class Reply : TSActionBase
    {
        public Reply B(int value)
        {
            AddByte((byte)value);
            return this;
        }

        public Reply I(int value)
        {
            AddInt(value);
            return this;
        }

        public Reply S(string value)
        {
            AddString(value);
            return this;
        }

        public Reply S(long value)
        {
            AddString(value.ToString());
            return this;
        }
    }

    // The keep-alive a client sends (action 65000) is looked up among the game's actions; it only keeps the session going.
    public sealed class Socket_KeepAlive : TSActionBase
    {
        public override void run(TSClient session)
        {
        }
    }

    public sealed class TCSend_AcceptInviteFriend : Request { }
    public sealed class TCSend_AccountTransferChange : Request { }
    public sealed class TCSend_AccountTransferSet : Request { }
    public sealed class TCSend_AddBags : Request { }
    public sealed class TCSend_AddFrindSlot : Request { }
    public sealed class TCSend_Ads : Request { }
    public sealed class TCSend_AdsGameOver : Request { }
    public sealed class TCSend_Assist : Request { }
    public sealed class TCSend_AssistCheck : Request { }
    public sealed class TCSend_AssistList : Request { }
    public sealed class TCSend_AssistRequest : Request { }
    public sealed class TCSend_AssistUse : Request { }
    public sealed class TCSend_BattleContinue : Request { }
    public sealed class TCSend_BattleExit : Request { }
    public sealed class TCSend_BattleFail : Request { }
    public sealed class TCSend_BuyCoin : Request { }
    public sealed class TCSend_BuyGem : Request { }
    public sealed class TCSend_ChangeOfferRole : Request { }
    public sealed class TCSend_ChangeTeamName : Request { }
    public sealed class TCSend_CheckMail : Request { }
    public sealed class TCSend_CreateAccunt : Request { }
    public sealed class TCSend_CreateRole : Request { }
    public sealed class TCSend_DebugAddCoinGem : Request { }
    public sealed class TCSend_DebugAddNewRole : Request { }
    public sealed class TCSend_DebugOpenAllLevel : Request { }
    public sealed class TCSend_DebugSetRoleLevel : Request { }
    public sealed class TCSend_DeleteFriend : Request { }
    public sealed class TCSend_EnergyRecover : Request { }
    public sealed class TCSend_Evolution : Request { }
    public sealed class TCSend_FirstGacha : Request { }
    public sealed class TCSend_Gacha : Request { }
    public sealed class TCSend_HideAchievementReward : Request { }
    public sealed class TCSend_InviteCode : Request { }
    public sealed class TCSend_InviteFriend : Request { }
    public sealed class TCSend_InviteFriendByID : Request { }
    public sealed class TCSend_KickOut : Request { }
    public sealed class TCSend_LeaderboardAndPoint : Request { }
    public sealed class TCSend_LockMember : Request { }
    public sealed class TCSend_Login : Request { }
    public sealed class TCSend_Marquee : Request { }
    public sealed class TCSend_PowerUp : Request { }
    public sealed class TCSend_RankPointExchange : Request { }
    public sealed class TCSend_ReLogin : Request { }
    public sealed class TCSend_RebuildBattle : Request { }
    public sealed class TCSend_RecoverEnergy : Request { }
    public sealed class TCSend_RedeemCode : Request { }
    public sealed class TCSend_RejectInviteFriend : Request { }
    public sealed class TCSend_RemoteReboot : Request { }
    public sealed class TCSend_RequestAchievement : Request { }
    public sealed class TCSend_RequestActivityBattleLevel : Request { }
    public sealed class TCSend_RequestAllData : Request { }
    public sealed class TCSend_RequestBattleLevel : Request { }
    public sealed class TCSend_RequestBattleResult : Request { }
    public sealed class TCSend_RequestHideAchievementData : Request { }
    public sealed class TCSend_RequestMail : Request { }
    public sealed class TCSend_RequestStoreFeedbackData : Request { }
    public sealed class TCSend_RequestSynchronizeAchievementData : Request { }
    public sealed class TCSend_RequestSynchronizeBattleFriend : Request { }
    public sealed class TCSend_RequestSynchronizeFriendData : Request { }
    public sealed class TCSend_RequestSynchronizeInviteFriendData : Request { }
    public sealed class TCSend_RequestSynchronizeMailData : Request { }
    public sealed class TCSend_RequestSynchronizePlayerData : Request { }
    public sealed class TCSend_RequestSynchronizeRoleRecord : Request { }
    public sealed class TCSend_RequestSynchronizeStageData : Request { }
    public sealed class TCSend_RequestSynchronizeTeamData : Request { }
    public sealed class TCSend_RequestSynchronizeTeamMemberData : Request { }
    public sealed class TCSend_SellMember : Request { }
    public sealed class TCSend_StoryStage : Request { }
    public sealed class TCSend_TeamEdit : Request { }
    public sealed class TCSend_TeamSelect : Request { }
    public sealed class TCSend_TutorialStepFinish : Request { }

    public sealed class TSSend_AccountTransferChange : Reply { }
    public sealed class TSSend_AccountTransferSet : Reply { }
    public sealed class TSSend_Achievement : Reply { }
    public sealed class TSSend_AddNewTeamMember : Reply { }
    public sealed class TSSend_Ads : Reply { }
    public sealed class TSSend_Assist : Reply { }
    public sealed class TSSend_AssistCheck : Reply { }
    public sealed class TSSend_AssistList : Reply { }
    public sealed class TSSend_AssistResult : Reply { }
    public sealed class TSSend_BattleFriend : Reply { }
    public sealed class TSSend_BattleLevel : Reply { }
    public sealed class TSSend_BuyGemFail : Reply { }
    public sealed class TSSend_BuyGemFeedback : Reply { }
    public sealed class TSSend_CheckMail : Reply { }
    public sealed class TSSend_CreateAccunt : Reply { }
    public sealed class TSSend_CreateRole : Reply { }
    public sealed class TSSend_Evolution : Reply { }
    public sealed class TSSend_FirstGacha : Reply { }
    public sealed class TSSend_Gacha : Reply { }
    public sealed class TSSend_InviteCode : Reply { }
    public sealed class TSSend_LeaderboardAndPoint : Reply { }
    public sealed class TSSend_Login : Reply { }
    public sealed class TSSend_Marquee : Reply { }
    public sealed class TSSend_PowerUp : Reply { }
    public sealed class TSSend_RankPointExchange : Reply { }
    public sealed class TSSend_ReLogin : Reply { }
    public sealed class TSSend_RecoverEnergy : Reply { }
    public sealed class TSSend_RedeemCode : Reply { }
    public sealed class TSSend_ResponeInviteFriend : Reply { }
    public sealed class TSSend_SellMember : Reply { }
    public sealed class TSSend_StoryStage : Reply { }
    public sealed class TSSend_SynchronizeAchievementData : Reply { }
    public sealed class TSSend_SynchronizeBattleResult : Reply { }
    public sealed class TSSend_SynchronizeFriendData : Reply { }
    public sealed class TSSend_SynchronizeInviteFriendData : Reply { }
    public sealed class TSSend_SynchronizeMailData : Reply { }
    public sealed class TSSend_SynchronizePlayerData : Reply { }
    public sealed class TSSend_SynchronizeRoleRecord : Reply { }
    public sealed class TSSend_SynchronizeStageData : Reply { }
    public sealed class TSSend_SynchronizeStoreFeedbackData : Reply { }
    public sealed class TSSend_SynchronizeTeamData : Reply { }
    public sealed class TSSend_SynchronizeTeamMemberData : Reply { }
}
#endif
