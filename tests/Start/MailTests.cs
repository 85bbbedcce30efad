// Mail, friends and assist played by their scripts (data/seed/mail.play, friends-*.play) on the two finished players of
// data/seed/friends.json: A "Ann" (device friend-a, player 200000001, code AN01) and B "Bob" (friend-b, 200000002, code BO02).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Start.Tests
{
    public class FriendsServers : SeededServers
    {
        public FriendsServers() : base("friends.json")
        {
        }

        // A play script of data/seed/, its QR photo file moved into this fixture's folder.
        public string[] Script(string name)
        {
            return Lines(name).Select(l => l.Replace(MailTests.QR_FILE, QrFile)).ToArray();
        }

        public string QrFile
        {
            get { return Path.Combine(Temp, "qr.png"); }
        }

        // The store's player of that ID, as JSON text (up to the next player).
        public string Player(string id)
        {
            string store = Store();
            int start = store.IndexOf("\"PlayerID\": \"" + id + "\"", StringComparison.Ordinal);
            int next = store.IndexOf("\"PlayerID\"", start + 1, StringComparison.Ordinal);
            return next < 0 ? store.Substring(start) : store.Substring(start, next - start);
        }
    }

    public class FriendRowsServers : SeededServers
    {
        public FriendRowsServers() : base("friends-rows.json")
        {
        }
    }

    public class MailTests : IClassFixture<FriendsServers>
    {
        public const string QR_FILE = "/tmp/t2048-friend-b-qr.png";
        private readonly FriendsServers m_Servers;

        public MailTests(FriendsServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void AClaimCreditsTheMailsRewardsAndTheGameRefusesAnEnergyRefillAtFullEnergy()
        {
            List<string> log = m_Servers.PlayAs("friend-a", m_Servers.Script("mail.play"));

            int claimed = log.FindIndex(l => l.EndsWith("MailRoot(Clone)/Count: 2 / 100"));
            Assert.True(claimed > 0, string.Join("\n", log));
            List<string> afterClaim = SeededServers.LastShow(log.GetRange(0, log.FindIndex(claimed, l => l.StartsWith("=== end of show")) + 1));
            Assert.Contains(afterClaim, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 6"));
            Assert.Contains(afterClaim, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 1300"));
            Assert.DoesNotContain(afterClaim, l => l.Contains("Starter pack"));
            Assert.Contains(log, l => l.EndsWith("WarningUI(Clone)/Information: Your energy is already full."));
            List<string> screen = SeededServers.LastShow(log);
            Assert.Contains(screen, l => l.EndsWith("MailRoot(Clone)/Count: 1 / 100"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerCoins: 1800"));
            string ann = m_Servers.Player("200000001");
            Assert.DoesNotContain("M0001", ann);
            Assert.Contains("M0002", ann);
            Assert.Contains("\"FriendPoint\": 60", ann);

            // After a restart only the refused mail is left: the claimed system mail is not sent again.
            screen = SeededServers.LastShow(m_Servers.PlayAs("friend-a", "wait module MAINMENU", "wait BulletinUI(Clone)/Source(Clone)",
                "tap BulletinUI(Clone)/OK", "wait 2", "tap MAIL", "wait MailRoot(Clone)/Mail(Clone)", "wait 2", "show"));
            Assert.Contains(screen, l => l.EndsWith("MailRoot(Clone)/Count: 1/100"));
            Assert.Single(screen, l => l.Contains("Mail(Clone)/Title"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PalyerGems: 6"));
        }
    }

    public class FriendsTests : IClassFixture<FriendsServers>
    {
        private readonly FriendsServers m_Servers;

        public FriendsTests(FriendsServers servers)
        {
            m_Servers = servers;
        }

        // B invites A by ID (a 5-digit ID refused first) and shows its QR; A, its list full, buys slots with its one gem, accepts,
        // deletes B, invites B by the QR photo, and takes B's invite code after its own is refused; B rejects A's invite.
        [Fact]
        public void TwoPlayersInviteAcceptDeleteScanAndReject()
        {
            List<string> b1 = m_Servers.PlayAs("friend-b", m_Servers.Script("friends-b1.play"));
            Assert.Contains(b1, l => l.EndsWith("WarningUI(Clone)/Title: Friend ID"));
            Assert.Contains("\"200000002\"", m_Servers.Player("200000001"));
            Assert.True(File.Exists(m_Servers.QrFile));

            m_Servers.HostSettings["T2048_CAMERA_IMAGE"] = m_Servers.QrFile;
            List<string> a = m_Servers.PlayAs("friend-a", m_Servers.Script("friends-a.play"));
            m_Servers.HostSettings.Remove("T2048_CAMERA_IMAGE");
            Assert.Contains(a, l => l.EndsWith("FriendFullWarning(Clone)/MaxCount: 0"));
            Assert.Contains(a, l => l.EndsWith("WarningUI(Clone)/Information: Friend slots: 5"));
            Assert.Contains(a, l => l.EndsWith("WarningUI(Clone)/Information: You are now friends with\\nBob"));
            Assert.Contains(a, l => l.EndsWith("Village(Clone)/FriendCount: 好友數:1/5"));
            Assert.Contains(a, l => l.EndsWith("WarningUI(Clone)/Information: You are no longer friends with\\nBob"));
            Assert.Contains(a, l => l.EndsWith("IDSearch(Clone)/IDInput/Label: 200000002"));
            Assert.Contains(a, l => l.EndsWith("WarningUI(Clone)/Information: That is not an invite code you can use."));
            Assert.Contains(a, l => l.EndsWith("WarningUI(Clone)/Information: The invite code was accepted."));
            string ann = m_Servers.Player("200000001");
            Assert.Contains("\"IsInvited\": 1", ann);
            Assert.Contains("\"FriendLimit\": 5", ann);
            Assert.Contains("\"Gems\": 0", ann);
            Assert.Contains("\"Friends\": []", ann);
            string bob = m_Servers.Player("200000002");
            Assert.Contains("\"InviteCount\": 1", bob);
            Assert.Contains("\"Friends\": []", bob);
            Assert.Contains("\"200000001\"", bob);

            List<string> b2 = m_Servers.PlayAs("friend-b", m_Servers.Script("friends-b2.play"));
            Assert.Contains(b2, l => l.EndsWith("WarningUI(Clone)/Information: You turned down the invitation of\\nAnn"));
            Assert.Contains("\"Invites\": []", m_Servers.Player("200000002"));
        }
    }

    // A list of three invitations (Dee, Cid, Bob): the first row accepted, then the row that moved up into its place; Bob's is left,
    // once, before and after a sort rebuilds the list.
    public class FriendRowsTests : IClassFixture<FriendRowsServers>
    {
        private readonly FriendRowsServers m_Servers;

        public FriendRowsTests(FriendRowsServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void TheRowThatMovedUpIsTheOneAccepted()
        {
            List<List<string>> shows = SeededServers.Shows(m_Servers.PlayAs("friend-a", SeededServers.Lines("friends-rows.play")));
            List<string> screen = shows[shows.Count - 2];
            Assert.Single(screen, l => l.Contains("/FriendName: "));
            Assert.Contains(screen, l => l.EndsWith("FriendListRoot(Clone)/Friend(Clone)/FriendName: Bob"));
            Assert.Single(shows.Last(), l => l.Contains("/FriendName: "));
            Assert.Contains(shows.Last(), l => l.EndsWith("FriendListRoot(Clone)/Friend/FriendName: Bob"));

            // The adventure's helper list: the two friends once each, and Bob, an adventurer.
            List<string> helpers = SeededServers.LastShow(m_Servers.PlayAs("friend-a", SeededServers.Lines("helpers.play"))).Where(l => l.Contains("FriendGroup/")).ToList();
            foreach (string name in new[] { "Bob", "Cid", "Dee" })
            {
                Assert.Single(helpers, l => l.EndsWith("/FriendName: " + name));
            }
        }
    }

    public class AssistTests : IClassFixture<FriendsServers>
    {
        private readonly FriendsServers m_Servers;

        public AssistTests(FriendsServers servers)
        {
            m_Servers = servers;
        }

        // A asks for help in a battle; B, refused with 5 energy, refills from its mail and helps; A's next battle has the point.
        [Fact]
        public void APlayerAsksInABattleAnotherHelpsFromTheMainMenuAndTheNextBattleHasThePoint()
        {
            List<string> a1 = m_Servers.PlayAs("friend-a", m_Servers.Script("assist-a1.play"));
            Assert.Contains(a1, l => l.Contains("BattleUI2(Clone)/AssistButton/AssistTime: 19:"));
            Assert.DoesNotContain(a1, l => l.Contains("/AssistShow/"));

            List<string> b1 = m_Servers.PlayAs("friend-b", m_Servers.Script("assist-b1.play"));
            Assert.Contains(b1, l => l.EndsWith("AssistUI(Clone)/AssistPlayer/Desc: [FFFF00]Ann[-] in [FFFF00]Cliff[-] needs help."));
            Assert.Contains(b1, l => l.EndsWith("WarningUI(Clone)/Information: 體力不夠無法應援"));
            List<string> screen = SeededServers.Shows(b1).Last(s => s.Any(l => l.Contains("AssistUI(Clone)")));
            Assert.Contains(screen, l => l.EndsWith("AssistUI(Clone)/AssistCount: Helped today：1"));
            Assert.DoesNotContain(screen, l => l.Contains("AssistPlayer/PlayerName"));
            Assert.Contains(screen, l => l.EndsWith("MAINMENU(Clone)/PlayerEnergy: 13/23"));
            string bob = m_Servers.Player("200000002");
            Assert.Contains("\"Energy\": 13", bob);
            Assert.Contains("\"AssistTotalCount\": 1", bob);
            Assert.Contains("\"RoleID\": \"M04030155\"", bob);
            string ann = m_Servers.Player("200000001");
            Assert.Contains("\"BeAssistCount\": 1", ann);
            Assert.Contains("\"HelperID\": \"200000002\"", ann);

            List<string> a2 = m_Servers.PlayAs("friend-a", m_Servers.Script("assist-a2.play"));
            Assert.Contains(a2, l => l.EndsWith("BattleUI2(Clone)/AssistButton/AssistPoint0/Point: 1"));
        }
    }
}
