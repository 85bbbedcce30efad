// The game's host: the prefabs of achievements, scenario replay and the login reward (UI/AchievementRoot, UI/AchievementBoardUI...),
// made by code with the fields an inspector would set, buttons wired as the inspector wired them.
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        // Day cells of the login reward board.
        private const int LOGIN_DAYS = 7;

        public static void RegisterAchievement()
        {
            Resources.AddAsset("UI/AchievementRoot", AchievementRoot());
            Resources.AddAsset("UI/AchievementBoardUI", AchievementBoard());
            Resources.AddAsset("UI/LeaderboardRewardUI", LeaderboardReward());
            Resources.AddAsset("UI/RankExchangeCheckUI", RankExchangeCheck());
            Resources.AddAsset("UI/LoginRewardUI", LoginReward());
            Resources.AddAsset("UI/CompeteUI", CompeteUI());
            Resources.AddAsset("UI/ScenarioListRoot", ScenarioList());
            Resources.AddAsset("Module/SCENARIO", ScenarioModule("SCENARIO"));
            Resources.AddAsset("Module/SCENARIO_POST", ScenarioModule("SCENARIO_POST"));
            Resources.AddAsset("ScenarioEffect", ScenarioEffect());
            Resources.AddAsset("Scenario/SC001", Scenario("SC001", "SR001", "The island is quiet tonight.", "Too quiet. Stay close to me.",
                "Runes glow on the shore..."));
        }

        // The compete screen: its pages (the modes on the first, START_GAME on the pattern page), the helper list and the team check.
        private static GameObject CompeteUI()
        {
            GameObject root = Root("CompeteUI");
            TCompeteUI ui = Builder.Add<TCompeteUI>(root);
            foreach (TCompetePage page in new[] { ui.m_CompeteGroup, ui.m_CompetePattem, ui.m_MedalExchange, ui.m_Rank, ui.m_AddBuff, ui.m_Raiders,
                ui.m_CurrentRank })
            {
                page.m_RightSide = new System.Collections.Generic.List<UIWidget>();
                page.m_LeftSide = new System.Collections.Generic.List<UIWidget>();
                page.m_DownSide = new System.Collections.Generic.List<UIWidget>();
            }
            foreach (TCompeteButton.BUTTON_TYPE type in new[] { TCompeteButton.BUTTON_TYPE.COMPETE_HOLD, TCompeteButton.BUTTON_TYPE.COMPETE_WISDOM,
                TCompeteButton.BUTTON_TYPE.COMPETE_STORM, TCompeteButton.BUTTON_TYPE.COMPETE_SURMOUNT })
            {
                Clickable<TCompeteButton>(ui.m_CompeteGroup.gameObject, type.ToString()).e_ButtonType = type;
            }
            Clickable<TCompeteButton>(ui.m_CompetePattem.gameObject, "START_GAME").e_ButtonType = TCompeteButton.BUTTON_TYPE.START_GAME;
            Clickable<TCompeteButton>(root, "BACK").e_ButtonType = TCompeteButton.BUTTON_TYPE.BACK;
            HelperList(Builder.Object(root, "FriendPanel"), ui.m_FriendGroup);
            TeamCheck(root, ui.m_BattleCheck);
            return root;
        }

        // A battle's helper list: it hides the panel it sits in until a helper is to be chosen; its rows "Friend" under its grid.
        internal static void HelperList(GameObject panel, TFriendGroup friends)
        {
            if (panel.GetComponent<UIPanel>() == null)
            {
                panel.AddComponent<UIPanel>();
            }
            friends.transform.parent = panel.transform;
            Object.DestroyImmediate(friends.m_Source.gameObject);
            friends.m_Source = Builder.Child<UIWidget>(friends.m_Panel.gameObject, "Friend");
            PressHead(Builder.Add<TFriend>(friends.m_Source.gameObject).m_FriendPic.gameObject);
            friends.m_Source.gameObject.AddComponent<BoxCollider>();
            friends.m_Offset = new Vector3(0f, -120f, 0f);
        }

        // A battle's team check: three pages, one page dot per team, four members each; its buttons BATTLECHECK and the arrows.
        internal static void TeamCheck(GameObject root, TBattleCheck check)
        {
            check.m_TeamRoot.AddComponent<UIWidget>();
            TBattleGroup[] groups = { check.m_BattleGroup1, check.m_BattleGroup2, check.m_BattleGroup3 };
            for (int i = 0; i < groups.Length; i++)
            {
                groups[i].e_PosType = (TBattleGroup.POSITION_TYPE)i;
                groups[i].m_BattleMember = Builder.Children<TBattleMemberInfo>(groups[i].gameObject, "Member", 4);
                for (int m = 0; m < 4; m++)
                {
                    groups[i].m_BattleMember[m].e_MemberType = (TGlobalEnum.MEMBER_TYPE)m;
                    PressHead(groups[i].m_BattleMember[m].gameObject);
                }
            }
            check.m_BattleGroupAry = groups;
            Drop(check.m_Pages);
            check.m_Pages = Builder.Children<UISprite>(check.gameObject, "Page", 5);
            foreach (TAdventureButton.BUTTON_TYPE type in new[] { TAdventureButton.BUTTON_TYPE.BATTLECHECK, TAdventureButton.BUTTON_TYPE.LEFTARROW,
                TAdventureButton.BUTTON_TYPE.RIGHTARROW })
            {
                Clickable<TAdventureButton>(root, type.ToString()).e_ButtonType = type;
            }
        }

        // The login reward board: a week of day cells and the OK button wired to OnCheck.
        private static GameObject LoginReward()
        {
            GameObject root = Root("LoginRewardUI");
            TLoginRewardUI board = Builder.Add<TLoginRewardUI>(root);
            Drop(board.m_RewardInfo);
            board.m_RewardInfo = Builder.Children<TLoginRewardInfo>(root, "Day", LOGIN_DAYS);
            Builder.Wire(Builder.Child<UISprite>(root, "LoginOK").gameObject, board, "OnCheck");
            return root;
        }

        // The tabs of the scenario replay on the village (chapters, events), each a sprite the code listens on.
        internal static void ScenarioTopButtons(GameObject village)
        {
            TScenarioTopBtn tabs = Builder.Child<TScenarioTopBtn>(village, "ScenarioTopBtn");
            foreach (GameObject tab in new[] { tabs.m_ChapterBtn, tabs.m_ActivityBtn })
            {
                tab.AddComponent<UISprite>();
                tab.AddComponent<BoxCollider>();
            }
            tabs.m_ChapterLabel.text = "Chapters";
            tabs.m_ActivityLabel.text = "Events";
        }

        // The replay list: its row template "Source" (a TScenarioInfo, which finds the village banner itself) under the list's panel.
        private static GameObject ScenarioList()
        {
            GameObject root = Root("ScenarioListRoot");
            TScenarioListGroup list = Builder.Add<TScenarioListGroup>(root);
            list.m_Source.transform.parent = list.m_Panel.transform;
            list.m_Source.gameObject.AddComponent<BoxCollider>();
            TScenarioInfo row = Builder.Add<TScenarioInfo>(list.m_Source.gameObject);
            UnityEngine.Object.DestroyImmediate(row.m_VillageTopBaner.gameObject);
            row.m_VillageTopBaner = null;
            list.m_Offset = new Vector3(0f, -100f, 0f);
            return root;
        }

        // The scenario module's root: its panel and titles (the scenario itself is loaded as "Scenario/<TalkId>").
        private static GameObject ScenarioModule(string name)
        {
            GameObject root = Root(name);
            Builder.Add<TScenarioUI>(root);
            return root;
        }

        private static GameObject ScenarioEffect()
        {
            GameObject root = Root("ScenarioEffect");
            Builder.Add<TScenarioEffect>(root);
            return root;
        }

        // A scenario: its characters (by scenario role ID), the role template they are made from, its lines (the speaker says the
        // first ones, the last is told), the dialog box with its "Skip" button and the screen a tap on which goes on ("Tap").
        private static GameObject Scenario(string id, string role, params string[] lines)
        {
            GameObject root = Root(id);
            TScenarioManager scenario = Builder.Add<TScenarioManager>(root);
            Builder.Add<TScenarioRoleControl>(scenario.m_RolePrefab);
            scenario.m_RolePrefab.SetActive(false);
            scenario.m_Sequence.m_SceneID = id;
            scenario.m_Sequence.m_Character.Add(new TScenarioCharacter { m_ID = role });
            for (int i = 0; i < lines.Length; i++)
            {
                scenario.m_Sequence.m_Dialog.Add(new TDialog { m_ID = i < lines.Length - 1 ? role : string.Empty, m_Content = lines[i] });
            }
            Builder.Child<UISprite>(root, "Tap").gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<TCollidee>();
            scenario.m_Dialog.m_SkipBtn.name = "Skip";
            Builder.Wire(scenario.m_Dialog.m_SkipBtn, scenario, "Skip");
            return root;
        }

        // The reward list of the leaderboard's tiers: a tier template under its panel (five reward icons) and the Confirm button.
        private static GameObject LeaderboardReward()
        {
            GameObject root = Root("LeaderboardRewardUI");
            TLeaderboardRewardUI ui = Builder.Add<TLeaderboardRewardUI>(root);
            ui.m_Source.transform.parent = ui.m_Panel.transform;
            TLeaderboardRewardUISource tier = Builder.Add<TLeaderboardRewardUISource>(ui.m_Source.gameObject);
            Drop(tier.m_Source);
            tier.m_Source = Builder.Children<TLeaderboardRewardInfo>(tier.gameObject, "Reward", LEADERBOARD_REWARDS);
            ui.m_Offset = new Vector3(0f, -150f, 0f);
            Builder.Wire(Builder.Child<UISprite>(root, "Confirm").gameObject, ui, "ConfirmClick");
            return root;
        }

        // The exchange's check: its confirm and cancel buttons (the code listens on their objects).
        private static GameObject RankExchangeCheck()
        {
            GameObject root = Root("RankExchangeCheckUI");
            TRankExchangeCheckUI check = Builder.Add<TRankExchangeCheckUI>(root);
            check.m_ConfirButton.name = "ExchangeConfirm";
            check.m_CancelButton.name = "ExchangeCancel";
            check.m_ConfirButton.gameObject.AddComponent<BoxCollider>();
            check.m_CancelButton.gameObject.AddComponent<BoxCollider>();
            return root;
        }

        // The achievement list: its row template "Source" (a TAchievementInfo) on the board that slides in, rows one under another.
        private static GameObject AchievementRoot()
        {
            GameObject root = Root("AchievementRoot");
            TAchievementRoot list = Builder.Add<TAchievementRoot>(root);
            list.m_Source.transform.parent = list.m_Board;
            Builder.Add<TAchievementInfo>(list.m_Source.gameObject);
            list.m_Offset = new Vector3(0f, -100f, 0f);
            return root;
        }

        // The board that announces reached achievements, one name after another.
        private static GameObject AchievementBoard()
        {
            GameObject root = Root("AchievementBoardUI");
            Builder.Add<TAchievementBoardUI>(root);
            return root;
        }
    }
}
