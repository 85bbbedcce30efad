// The options, the account transfer and the debug panel played through the host from the seeded players: the options kept over a restart, the language, help,
// credits and marquee (options.play, help.play); the account transfer to a second device (transfer-old.play,
// transfer-new.play); the redeem code (redeem.play); the testers' debug panel in a battle (debug-battle.play, T2048_DEBUG=1).
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Start.Tests
{
    /// <summary>
    /// xUnit builds one SeededServers for this class and shares it between both facts. The options
    /// runs and the redeem run therefore play against the same fixture.
    /// </summary>
    public class OptionsTests : IClassFixture<SeededServers>
    {
        private readonly SeededServers m_Servers;

        public OptionsTests(SeededServers servers)
        {
            m_Servers = servers;
        }

        // The shows of a log, each a list of its lines.
        [Fact]
        public void OptionsAreKeptOverARestartAndTheLanguageHelpCreditsAndMarqueeShowTheirTexts()
        {
            // The list of shows is indexed from 0, so shows[2] is the third `show` in the options
            // script's log. In that show the music switch has its off sprite.
            List<List<string>> shows = SeededServers.Shows(m_Servers.Play(SeededServers.Lines("options.play")));
            Assert.Contains(shows[2], l => l.EndsWith("GameSetting(Clone)/MusicSprite: Common_SwitchOff"));
            // The slider moved after the switch leaves the music off.
            Assert.Contains(shows[2], l => l.StartsWith("audio  music mute True volume 0.25,"));
            // The same label reads "Music" in the fourth show and a translated text in the fifth,
            // so the language change between those shows took effect.
            Assert.Contains(shows[3], l => l.EndsWith("GameSetting(Clone)/MUSIC: Music"));
            Assert.Contains(shows[4], l => l.EndsWith("GameSetting(Clone)/MUSIC: 音樂"));

            // help.play is a separate run of the host. The audio and prefs line checked in its
            // first show therefore comes from what the options run saved, not from anything this
            // run tapped.
            List<string> log = m_Servers.Play(SeededServers.Lines("help.play"));
            shows = SeededServers.Shows(log);
            string kept = "audio  music mute True volume 0.25, sound mute True volume 1; prefs Music 0 Sound 0 MusicVolume 0.25 SoundVolume 1";
            // Contains(string, collection) compares whole lines for equality, so every value,
            // including both volumes and all four prefs, must match exactly.
            Assert.Contains(kept, shows[0]);
            // Single fails when the first show has no marquee label or more than one.
            string first = shows[0].Single(l => l.Contains("MarqueeSource0/Label: "));
            // The text after ": " is compared, because the two node paths differ. For example, if
            // the first label is "…MarqueeSource0/Label: A", a second label
            // "…MarqueeSource1/Label: B" passes, while an empty label or another "A" fails.
            Assert.Contains(shows[1], l => l.Contains("MarqueeSource1/Label: ") && !l.EndsWith(": ") && l.Substring(l.IndexOf(": ")) != first.Substring(first.IndexOf(": ")));
            Assert.Contains(shows[4], l => l.EndsWith("HelpUI/Content: " + "Swipe the board: runes of the same number that meet merge into the next number, and each merge charges the members of its colour."));
            Assert.Contains(shows[6], l => l.EndsWith("Panel/Credit/TitleLabel: Stand-in data"));
            Assert.Contains(shows[6], l => l.EndsWith("Panel/Credit(Clone)/TitleLabel: Thanks"));
            Assert.Contains(shows[7], l => l.EndsWith("Village(Clone)/TopBaner/BanerText: Picture center"));
        }

        [Fact]
        public void AListedRedeemCodeIsAcceptedOnceWithItsMailAndAnEmptyOrUnlistedCodeIsRefused()
        {
            // Each index is one `show` of redeem.play, in script order.
            List<List<string>> shows = SeededServers.Shows(m_Servers.Play(SeededServers.Lines("redeem.play")));

            // The first refusal appears only on the redeem panel's own SystemInfo line, with no
            // WarningUI popup in that show. The next refusal, in the second show, uses the popup.
            Assert.Contains(shows[0], l => l.EndsWith("RedeemCodeUI(Clone)/SystemInfo: Wrong code."));
            Assert.DoesNotContain(shows[0], l => l.Contains("WarningUI"));
            Assert.Contains(shows[1], l => l.EndsWith("WarningUI(Clone)/Information: Wrong code."));
            Assert.Contains(shows[2], l => l.EndsWith("WarningUI(Clone)/Information: Code accepted: the gift is in your mail."));
            // Entering the accepted code a second time is refused with its own message.
            Assert.Contains(shows[3], l => l.EndsWith("WarningUI(Clone)/Information: This code was already used."));
            string store = m_Servers.Store();
            // \s* allows any spacing or line breaks between the JSON fields. The mail entry must
            // carry the code in its ID, followed directly by a Type field.
            Assert.Matches("\"ID\": \"Redeem-WELCOME2048\",\\s*\"Type\": 4,", store);
            // The array must hold exactly one entry, so the refused second use added no duplicate.
            Assert.Matches("\"RedeemedCodes\": \\[\\s*\"WELCOME2048\"\\s*\\]", store);
        }
    }

    // The account transfer moves the seeded player to another device, so it has a store of its own.
    public class TransferServers : SeededServers
    {
    }

    public class TransferTests : IClassFixture<TransferServers>
    {
        private readonly TransferServers m_Servers;

        public TransferTests(TransferServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void APasswordSetOnOneDeviceLetsASecondDeviceTakeTheAccountOverButNotWithAWrongPassword()
        {
            // After the old device sets its password, the last show of that run has both inputs
            // filled.
            List<string> screen = SeededServers.LastShow(m_Servers.Play(SeededServers.Lines("transfer-old.play")));
            Assert.Contains(screen, l => l.EndsWith("AccountTransferInputUI(Clone)/Board/TopInput/TopInputLabel: 0100000001"));
            Assert.Contains(screen, l => l.EndsWith("AccountTransferInputUI(Clone)/Board/BottomInput/BottomInputLabel: pass1234"));

            // PlayAs runs the host under another device id against the same TransferServers store
            // that the old-device run wrote.
            List<string> log = m_Servers.PlayAs("new-device", SeededServers.Lines("transfer-new.play"));
            // The first attempt on the new device uses a wrong password and is refused before the
            // takeover succeeds.
            Assert.Contains(SeededServers.Shows(log)[0], l => l.EndsWith("WarningUI(Clone)/Information: Wrong password."));
            // This is a whole-line match against the log and names the seeded player's ID.
            Assert.Contains("LoginStatus : LOGIN_OK : NORMAL : 100000001", log);
            Assert.Contains(SeededServers.LastShow(log), l => l.EndsWith("MAINMENU(Clone)/PlayerName: Seeded"));
            // The stored player now has the new device's UDID.
            Assert.Matches("\"PlayerID\": \"100000001\",\\s*\"UDID\": \"new-device\"", m_Servers.Store());
        }
    }

    public class DebugPanelTests : IClassFixture<BattleServers>
    {
        private readonly BattleServers m_Servers;

        public DebugPanelTests(BattleServers servers)
        {
            m_Servers = servers;
        }

        [Fact]
        public void TheDebugPanelListsTheLogAndShowsTheBattlesValues()
        {
            // The setting is put in place before Play, so this run of the host starts with the
            // debug panel enabled.
            m_Servers.HostSettings["T2048_DEBUG"] = "1";
            List<string> log = m_Servers.Play(SeededServers.Lines("debug-battle.play"));

            List<List<string>> shows = SeededServers.Shows(log);
            Assert.Contains(shows[0], l => l.Contains("DebugSystem/Debug/DragMsgPanel/DebugText: [FFFFFF][Log List][-]"));
            Assert.Contains(shows[0], l => l.EndsWith("DebugFunctionButton/Label: 戰鬥訊息開關"));
            Assert.Contains(shows[0], l => l.Contains("BattleMsg/EnemyInfo0/InfoText: [F0000F]基本HP : "));
            Assert.Contains(shows[0], l => l.Contains("BattleMsg/MemberInfo0/InfoText: [F0000F]基本HP : 300"));
            // In the second show, after the panel is toggled, neither the battle messages nor the
            // debug panel's lines are on screen.
            Assert.DoesNotContain(shows[1], l => l.Contains("BattleMsg/") || l.Contains("DebugSystem/Debug/"));
        }
    }
}
