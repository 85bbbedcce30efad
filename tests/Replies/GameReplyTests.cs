// The gameplay replies of the game server (battle level, battle result, rank exchange, gem purchase) decoded by
// the game's own connection: TConnectServer loads xml/T2048Action from Resources, connects to a bare socket on
// 127.0.0.1 that plays the server, and its client dispatches each reply through TSActionManager.DoAction.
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
    /// Tests in one xUnit collection never run in parallel, and these classes share the static
    /// connection, the TPlayer instance and the reply flags.
    /// </summary>
    [Collection("Fenvelin.Network")]
    public class GameReplyTests : GameServerPeer
    {
        /// <summary>
        /// The base class calls this lambda after starting its listener. The lambda returns only
        /// once ConnectToServer's callback has run, and the base then accepts the client's socket
        /// from the listener's backlog.
        /// </summary>
        public GameReplyTests()
            : base((connect, port) =>
            {
                // Captured by the callback, so Frames can step the engine until the connection
                // reports success. Frames fails the test after ten seconds.
                bool connected = false;
                connect.ConnectToServer(() => connected = true, "xml/T2048Action");
                Frames(() => connected);
            })
        {
        }

        /// <summary>
        /// Resets the statics the rank-exchange test sets, so a later test starts with fading off
        /// and no leftover reward.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            TSynchronizeUI.s_IsCanFadeOut = false;
            TPointActivity.s_ExchangeData = null;
        }

        [Fact]
        public void BattleLevelReplyFillsTheWavesTheBattleReadsAndTheResultRequestReportsThem()
        {
            // Clears the prepared battle and sets the globals a normal battle without a friend
            // starts from. The two multipliers of 1000 come back in the result request checked at
            // the end.
            TBattlePrepareAgent.Release();
            TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.NORMAL;
            TGlobal.s_SelectBattleFriend = null;
            TGlobal.s_IsBattleEstablish = false;
            TBattleParameter.s_GetCoinMultiply = 1000;
            TBattleParameter.s_GetExpMultiply = 1000;

            // What TBattlePrepare sends for a new battle.
            TConnectServer.Instance.SendAction(new TCSend_RequestBattleLevel(7, "I01"));
            // Int 0 of the request carries the level number 7 given to the constructor.
            Assert.Equal(7, Receive("TCSend_RequestBattleLevel").GetInt(0));

            // Two waves: a money dropper and a plain monster, then a boss that drops a role.
            byte[] bytes = { (byte)TGlobalEnum.DROP_ITEM_TYPE.MONEY, (byte)TGlobalEnum.DROP_ITEM_TYPE.NONE, (byte)TGlobalEnum.DROP_ITEM_TYPE.ROLE };
            // Read against the asserts below, 4411 becomes m_BattleSN, 120 becomes m_DropCoin and
            // 37 the player's energy. The values after them give two monsters and then one, with
            // 300 as the first monster's m_Value1 and 9 as the boss's level.
            int[] ints = { 4411, 7, 120, 80, 1, 37, 2, 2, 5, 300, 0, 6, 0, 0, 1, 9, 0, 0 };
            // The three long number strings follow the group and drop IDs, and the second one is
            // read as m_EnergyRecoverTime. Each monster then takes three strings, and the boss's
            // middle one, R900, is its m_DropRoleID.
            string[] strings = { "I01", "G07", "R900", "638000000000000000", "638000003000000000", "638000001000000000",
                                 "E01", "", "D1", "E02", "", "D2", "B01", "R900", "D3" };
            Send("TSSend_BattleLevel", bytes, ints, strings);
            // Frames steps the engine until the reply's handler raises this flag, so the asserts
            // read the battle data only after dispatch.
            Frames(() => TSSend_BattleLevel.s_IsReceiveBattleLevel);

            // m_WaveMonster is a list of waves, each a list of monsters, so [1][0] is the boss.
            TBattlePrepareAgent.TBattleData data = TBattlePrepareAgent.Instance.m_BattleData;
            Assert.Equal(4411, data.m_BattleSN);
            Assert.Equal("G07", data.m_MonsterGroupID);
            Assert.Equal(120, data.m_DropCoin);
            Assert.Equal("R900", data.m_DropMonster);
            Assert.Equal(new[] { 2, 1 }, data.m_WaveMonster.ConvertAll(w => w.Count).ToArray());
            Assert.Equal("E01", data.m_WaveMonster[0][0].m_MonsterID);
            Assert.Equal(300, data.m_WaveMonster[0][0].m_Value1);
            Assert.Equal(TGlobalEnum.DROP_ITEM_TYPE.MONEY, data.m_WaveMonster[0][0].e_DropItemType);
            Assert.Equal(9, data.m_WaveMonster[1][0].m_MonsterLV);
            Assert.Equal("R900", data.m_WaveMonster[1][0].m_DropRoleID);
            Assert.Equal(TGlobalEnum.DROP_ITEM_TYPE.ROLE, data.m_WaveMonster[1][0].e_DropItemType);
            Assert.Equal(37, TPlayer.Instance.PlayerData.m_CurrentEnergyPoint);
            Assert.Equal(638000003000000000L, TPlayer.Instance.PlayerData.m_EnergyRecoverTime);
            // Handling the reply also marks the battle established, which the setup cleared.
            Assert.True(TGlobal.s_IsBattleEstablish);

            // Killing the boss marks its drop taken (TEnemyMonster); the result request reports each wave's drops.
            data.m_WaveMonster[1][0].m_IsGetDrop = true;
            TConnectServer.Instance.SendAction(new TCSend_RequestBattleResult());
            TSMessage result = Receive("TCSend_RequestBattleResult");
            // Expected are 2, then the two multipliers of 1000, then 2 and 1, the sizes of the two
            // waves.
            Assert.Equal(new[] { 2, 1000, 1000, 2, 1 }, new[] { result.GetInt(0), result.GetInt(1), result.GetInt(2), result.GetInt(3), result.GetInt(4) });
            // After the battle type comes one byte per monster in wave order: 0, 0, 1, since only
            // the boss's m_IsGetDrop was set.
            Assert.Equal(new byte[] { (byte)TGlobalEnum.BATTLE_TYPE.NORMAL, 0, 0, 1 }, new[] { result.GetByte(0), result.GetByte(1), result.GetByte(2), result.GetByte(3) });
        }

        [Fact]
        public void BattleResultReplyReachesWhatTheResultScreenShowsAndReplacesEarlierDrops()
        {
            // With 100 friend points held before the reply, the reply's total of 130 gives an
            // expected s_GetFP of 30.
            TPlayer.Instance.PlayerData.m_FriendPoint = 100;
            // An earlier drop that must be gone once the reply arrives, since the list is expected
            // to hold only the two roles the reply names.
            TResultAgent.AddDropRole("OLD", 1, 0);
            // Cleared so Frames waits for this reply and does not see a flag left from an earlier
            // test.
            TSSend_SynchronizeBattleResult.s_IsBattleResultReceive = false;

            // Rank 13, coins 250, exp 90 and gems 2 lead, and the friend-point total 130 is the
            // seventh value. The last value, 450, is the second role's EXP.
            int[] ints = { 13, 250, 90, 2, 5250, 8090, 130, 2, 0, 450 };
            // The bytes 1 and 0 are the two roles' new flags, matching R100 as new and R200 as not
            // new.
            Send("TSSend_SynchronizeBattleResult", new byte[] { 1, 0 }, ints, new[] { "R100", "R200" });
            Frames(() => TSSend_SynchronizeBattleResult.s_IsBattleResultReceive);

            Assert.Equal(13, TResultAgent.s_Rank);
            Assert.Equal(250, TResultAgent.s_GetCoin);
            Assert.Equal(90, TResultAgent.s_GetExp);
            Assert.Equal(2, TResultAgent.s_GetGem);
            Assert.Equal(130, TResultAgent.s_TotalFriendPoint);
            Assert.Equal(30, TResultAgent.s_GetFP);
            Assert.Equal(new[] { "R100", "R200" }, TResultAgent.s_DropRoleList.ConvertAll(d => d.m_RoleID).ToArray());
            Assert.True(TResultAgent.s_DropRoleList[0].m_IsNew);
            Assert.False(TResultAgent.s_DropRoleList[1].m_IsNew);
            Assert.Equal(450, TResultAgent.s_DropRoleList[1].m_EXP);
        }

        /// <summary>
        /// Creates a GameObject with the given name holding one component of type T, for the fields
        /// the screens under test read.
        /// </summary>
        private static T Widget<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RankExchangeReplyTakesTheCheckScreensSuccessOrNotEnoughPointsBranch(bool iSuccess)
        {
            // The check screen and its reply handling need a mask screen and localized text to be
            // present.
            new GameObject("MaskUI").AddComponent<TMaskUI>();
            TLocalizationSystem.Initial();
            // Lets the check screen fade out; Dispose sets it back to false.
            TSynchronizeUI.s_IsCanFadeOut = true;
            // 500 points are held against a price of 300, so success leaves 200 and a refusal
            // leaves 500, the values the reply carries.
            TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint = 500;

            // The reward picked on the point screen: 300 points for coins.
            TPointActivityRewardInfo reward = Widget<TPointActivityRewardInfo>("Reward");
            reward.gameObject.AddComponent<BoxCollider>();
            reward.m_Get = Widget<UISprite>("Get");
            reward.m_Get.gameObject.SetActive(false);
            // Only Price is checked in the request, as int 1 equal to 300; the other fields
            // describe the coin reward.
            reward.m_RankData = new TRankExchangeDataCenter.TRankExchangeData { Price = 300, ExchaType = 1, ExchaParameter1 = "2", ExchaParameter2 = 5000 };
            reward.e_Type = TGlobalEnum.SYSMAIL_TYPE.COIN;
            reward.e_ExchangeType = TGlobalEnum.EXCHANGE_TYPE.ITEM_3;
            // MAX is the starting value. The final assert expects Has against ITEM_3 to be false
            // for it and true only after a successful exchange.
            TPointActivity.e_ItemType = TGlobalEnum.EXCHANGE_TYPE.MAX;
            TPointActivity.s_ExchangeData = reward;
            // The point screen the reward sits on (it hides itself at Awake); a success marks the reward's type exchanged there.
            GameObject points = new GameObject("PointActivity");
            // AddComponent on an inactive object defers Awake until SetActive(true), so the board
            // and label are assigned before Awake runs.
            points.SetActive(false);
            TPointActivity activity = points.AddComponent<TPointActivity>();
            activity.m_Board = new GameObject("Board").transform;
            activity.m_UsePoint = Widget<UILabel>("UsePoint");
            points.SetActive(true);

            GameObject screen = new GameObject("RankExchangeCheckUI");
            // Same order as for the point screen: fields first, then activation runs Awake.
            screen.SetActive(false);
            TRankExchangeCheckUI check = screen.AddComponent<TRankExchangeCheckUI>();
            check.m_ConfirButton = Widget<UISprite>("Confirm");
            check.m_CancelButton = Widget<UISprite>("Cancel");
            check.m_CancelLabel = Widget<UILabel>("CancelLabel");
            check.m_Content = Widget<UILabel>("Content");
            check.m_Panel = Widget<UIPanel>("Panel");
            // Starting at 0.5 means neither end of the fade holds yet, so the wait below ends only
            // once the tween has reached 0 or 1.
            check.m_Panel.alpha = 0.5f;
            screen.SetActive(true);

            // Sends the exchange request for the reward held in TPointActivity.s_ExchangeData.
            check.RankExchange();
            TSMessage request = Receive("TCSend_RankPointExchange");
            Assert.Equal(300, request.GetInt(1));

            // Byte 1 is success, and the int is the points left: 200 after paying 300 of 500, or
            // the unchanged 500.
            Send("TSSend_RankPointExchange", new byte[] { (byte)(iSuccess ? 1 : 0) }, new[] { iSuccess ? 200 : 500 }, new string[0]);
            // The screen clears the flag when it takes the reply, then its panel tween runs to the end.
            Frames(() => !TSSend_RankPointExchange.s_IsReceive && (check.m_Panel.alpha == 0.0f || check.m_Panel.alpha == 1.0f));

            Assert.Equal(iSuccess ? 200 : 500, TPlayer.Instance.PlayerData.m_LeaderboardPointData.m_UsePoint);
            // Success fades the result in with a single close button and marks the reward got;
            // not enough points fades the screen out and leaves the reward open.
            Assert.Equal(iSuccess ? 1.0f : 0.0f, check.m_Panel.alpha);
            Assert.Equal(!iSuccess, check.m_ConfirButton.gameObject.activeSelf);
            Assert.Equal(iSuccess, reward.m_Get.gameObject.activeSelf);
            // The reward's collider is disabled only on success, in step with its Get sprite.
            Assert.Equal(!iSuccess, reward.GetComponent<BoxCollider>().enabled);
            Assert.Equal(iSuccess, TCoreTools.Has(TPointActivity.e_ItemType, reward.e_ExchangeType));
        }

        [Fact]
        public void GemPurchaseReplyGivesGemsOnlyWhenTheServerCreditedThem()
        {
            // Starting at 10 lets each step below tell an unchanged count from a credited one.
            TPlayer.Instance.PlayerData.m_Gems = 10;

            TSSend_BuyGemFeedback.s_IsReceive = false;
            // A first value of 0 means nothing was credited, so the 9999 beside it is ignored and
            // the gems stay at 10.
            Send("TSSend_BuyGemFeedback", new byte[0], new[] { 0, 9999 }, new string[0]);
            Frames(() => TSSend_BuyGemFeedback.s_IsReceive);
            Assert.Equal(0, TSSend_BuyGemFeedback.s_GemCount);
            Assert.Equal(10, TPlayer.Instance.PlayerData.m_Gems);

            TSSend_BuyGemFail.s_IsReceive = false;
            // A failure reply with no values leaves the gems as they are.
            Send("TSSend_BuyGemFail", new byte[0], new int[0], new string[0]);
            Frames(() => TSSend_BuyGemFail.s_IsReceive);
            Assert.Equal(10, TPlayer.Instance.PlayerData.m_Gems);

            TSSend_BuyGemFeedback.s_IsReceive = false;
            Send("TSSend_BuyGemFeedback", new byte[0], new[] { 60, 70 }, new string[0]);
            Frames(() => TSSend_BuyGemFeedback.s_IsReceive);
            // The gems become 70, the reply's second value, not 10 + 60, so that value is taken as
            // the new total.
            Assert.Equal(70, TPlayer.Instance.PlayerData.m_Gems);
        }
    }
}
