// The start-up replies of the game server (login, account creation, synchronize) decoded by the game's own
// connection: TConnectServer loads xml/T2048Action from Resources, connects to a bare socket on 127.0.0.1
// that plays the server, and its client dispatches each reply through TSActionManager.DoAction.
using System;
using System.Collections.Generic;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Fenvelin.Network.Tests;
using UnityEngine;
using Xunit;

namespace Replies.Tests
{
    /// <summary>
    /// Shares the collection with the gameplay tests, so the two classes never touch the static
    /// connection and TPlayer state at the same time.
    /// </summary>
    [Collection("Fenvelin.Network")]
    public class StartupReplyTests : GameServerPeer
    {
        // TPlayer stays one instance: two of them finalized throw in TPlayer's finalizer.
        public StartupReplyTests()
            : base((connect, port) =>
            {
                // Drops any TGameManager left from a previous test before a fresh one connects;
                // Dispose releases it again.
                TGameManager.Release();
                // Started as TGameManager.ConnectToServer does.
                connect.ConnectToServer(TGameManager.Instance.ConnectCB, "xml/T2048Action");
                // The connection counts as ready once InitialType reaches CONNECT_SERVER_OK, the
                // state every test here starts from.
                Frames(() => TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CONNECT_SERVER_OK);
            })
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            // Released after the base has reset the engine and closed the sockets.
            TGameManager.Release();
        }

        [Fact]
        public void UnknownDeviceLoginLeadsToAccountCreation()
        {
            TGameManager.Instance.Login();
            // Login sends the device's UDID as the request's first string.
            Assert.Equal(TGlobal.s_UDID, Receive("TCSend_Login").GetString(0));

            // NO_ACCUNT with account type NONE still reaches LOGIN_OK, and the player ID P-NEW is
            // kept for the creation request.
            Send("TSSend_Login", new byte[] { (byte)TGlobalEnum.LOGIN_TYPE.NO_ACCUNT, (byte)TGlobalEnum.ACCUNT_TYPE.NONE }, new int[0], new[] { "P-NEW" });
            Frames(() => TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_OK);
            Assert.Equal(TGlobalEnum.ACCUNT_TYPE.NONE, TPlayer.e_AccuntType);

            // What TInitialUI does when it comes back from the title.
            TGameManager.Instance.AccuntCheck();
            // With account type NONE, AccuntCheck moves to CREATE_ACCUNT and sends the creation
            // request at once.
            Assert.Equal(TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT, TGameManager.Instance.InitialType);
            TSMessage create = Receive("TCSend_CreateAccunt");
            Assert.Equal((byte)TGlobalEnum.ACCUNT_TYPE.NORMAL, create.GetByte(0));
            // String 2 of the request is the ID the login reply gave.
            Assert.Equal("P-NEW", create.GetString(2));

            // An empty reply is enough to reach CREATE_ACCUNT_OK.
            Send("TSSend_CreateAccunt", new byte[0], new int[0], new string[0]);
            Frames(() => TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT_OK);
        }

        [Fact]
        public void KnownPlayerLoginSetsLoginAndAccountTypeAndSkipsCreation()
        {
            TGameManager.Instance.Login();
            Receive("TCSend_Login");

            // LOGIN_OK with a Facebook account and ID P-7; both types and the ID are stored on
            // TPlayer.
            Send("TSSend_Login", new byte[] { (byte)TGlobalEnum.LOGIN_TYPE.LOGIN_OK, (byte)TGlobalEnum.ACCUNT_TYPE.FACEBOOK_ACCUNT }, new int[0], new[] { "P-7" });
            Frames(() => TGameManager.Instance.InitialType == TGlobalEnum.GAME_INITIAL_TYPE.LOGIN_OK);
            Assert.Equal(TGlobalEnum.LOGIN_TYPE.LOGIN_OK, TPlayer.e_LoginType);
            Assert.Equal(TGlobalEnum.ACCUNT_TYPE.FACEBOOK_ACCUNT, TPlayer.e_AccuntType);
            Assert.Equal("P-7", TPlayer.Instance.PlayerData.m_PlayerID);

            TGameManager.Instance.AccuntCheck();
            // For a known account, AccuntCheck goes straight to CREATE_ACCUNT_OK, and no creation
            // request is sent.
            Assert.Equal(TGlobalEnum.GAME_INITIAL_TYPE.CREATE_ACCUNT_OK, TGameManager.Instance.InitialType);
        }

        [Fact]
        public void PlayerSynchronizeReplyFillsPlayerDataAndRaisesItsFlag()
        {
            // The synchronize request carries this ID as its first string.
            TPlayer.Instance.PlayerData.m_PlayerID = "P-7";
            TGameManager.Instance.SynchronizePlayerData();
            Assert.Equal("P-7", Receive("TCSend_RequestSynchronizePlayerData").GetString(0));

            // Read against the asserts, the layout is 12 rank, 3400 EXP and 45 current energy as
            // the fourth value. The tutorial type is sixth and 77 gems is eighth.
            int[] ints = { 12, 3400, 60, 45, 210, (int)TGlobalEnum.TUTORIAL_TYPE.FINISH, 5000, 77, 120, 30, 15, 2, 1, 9, 41, 3, 4, 50, 1 };
            // The name comes first. Of the three long number strings, the second is read as
            // m_EnergyRecoverTime, as in the battle-level reply.
            Send("TSSend_SynchronizePlayerData", new byte[0], ints, new[] { "Rune Team", "AB12", "638000000000000000", "638000003000000000", "638000001000000000" });
            // e_SynDataType holds one flag per synchronized kind, and PLAYER is raised once this
            // reply is handled.
            Frames(() => TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.PLAYER));

            TPlayerData data = TPlayer.Instance.PlayerData;
            Assert.Equal(12, data.m_Rank);
            Assert.Equal(3400, data.EXP);
            Assert.Equal(45, data.m_CurrentEnergyPoint);
            Assert.Equal(TGlobalEnum.TUTORIAL_TYPE.FINISH, data.m_ToturialType);
            Assert.Equal(77, data.m_Gems);
            Assert.Equal(1, data.m_AssistRequestCount);
            Assert.Equal("Rune Team", data.m_PlayerName);
            Assert.Equal(638000003000000000L, data.m_EnergyRecoverTime);
            // The start-up screen's chain goes on from this state to the team members.
            Assert.Equal(TGlobalEnum.GAME_INITIAL_TYPE.SYNCHRONIZE_PLAYER_DATA, TGameManager.Instance.InitialType);
        }

        [Fact]
        public void MailSynchronizeReadsNestedRewardsFromEachIndex()
        {
            TSSend_SynchronizeMailData.s_IsSynchronized = false;
            TConnectServer.Instance.SendAction(new TCSend_RequestSynchronizeMailData());
            Receive("TCSend_RequestSynchronizeMailData");

            // Two mails: the first with two rewards, the second with none.
            int[] ints = { 2, (int)TGlobalEnum.MAIL_TYPE.SYSTEM_REWARD, 7, 2, 1, 1, 300, 4, 0, 0, (int)TGlobalEnum.MAIL_TYPE.SYSTEM_MSG, 30, 0 };
            // Each mail has its ID and three more strings, with each reward's P3 string ("" and
            // R001) after its mail's strings and before the next mail's.
            string[] strings = { "M1", "Gift", "For you", "638000000000000000", "", "R001", "M2", "News", "Hello", "638000000100000000" };
            Send("TSSend_SynchronizeMailData", new byte[0], ints, strings);
            Frames(() => TSSend_SynchronizeMailData.s_IsSynchronized);

            List<TPlayerData.TMailInfo> mails = TPlayer.Instance.PlayerData.m_MailList;
            Assert.Equal(2, mails.Count);
            Assert.Equal("M1", mails[0].m_ID);
            Assert.Equal(7, mails[0].m_LimitDay);
            Assert.Equal(2, mails[0].m_RewardList.Count);
            Assert.Equal(300, mails[0].m_RewardList[0].m_RewardP2);
            Assert.Equal(4, mails[0].m_RewardList[1].m_RewardType);
            Assert.Equal("R001", mails[0].m_RewardList[1].m_RewardP3);
            Assert.Equal("M2", mails[1].m_ID);
            Assert.Equal((int)TGlobalEnum.MAIL_TYPE.SYSTEM_MSG, mails[1].m_MailType);
            Assert.Equal(30, mails[1].m_LimitDay);
            // A reward count of 0 gives an empty list, and the next mail's values are not read as
            // rewards.
            Assert.Empty(mails[1].m_RewardList);
            Assert.True(TGameManager.Instance.e_SynDataType.Has(TGameManager.SYN_DATA_TYPE.MAIL));
        }
    }
}
