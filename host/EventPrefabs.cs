// The game's host: the event screen's prefab (UI/EventUI, loaded by the main menu's ACTIVITY button), made as an inspector would
// set it and registered with the engine stand-in's Resources.
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        // Slots of the points page (the rows of the exchange table) and reward icons of a leaderboard tier.
        private const int POINT_SLOTS = 3, LEADERBOARD_REWARDS = 5;

        public static void RegisterEvent()
        {
            Resources.AddAsset("UI/EventUI", EventUI());
        }

        // The event screen: TEventUI with its pages and top banner, and its menu buttons, each named by its BUTTON_TYPE.
        private static GameObject EventUI()
        {
            GameObject root = Root("EventUI");
            TEventUI ui = Builder.Add<TEventUI>(root);
            EventPages(root, ui);
            foreach (TEventButton.BUTTON_TYPE type in new[] { TEventButton.BUTTON_TYPE.EXCHANGE, TEventButton.BUTTON_TYPE.LEADERBOARD,
                TEventButton.BUTTON_TYPE.ACTIVITY, TEventButton.BUTTON_TYPE.ROLE, TEventButton.BUTTON_TYPE.BACK })
            {
                Clickable<TEventButton>(root, type.ToString()).e_ButtonType = type;
            }
            return root;
        }

        // The event screen's pages: the helper list, the event and story stage lists, the team check, the points page (TPointActivity,
        // found by its Instance: one slot per row of the exchange table, the player's own row, the button to the leaderboard) and the
        // leaderboard (rows under its panel, the five reward icons of its tier, the button to the reward list).
        private static void EventPages(GameObject root, TEventUI ui)
        {
            // The helper list ("Friend" rows) in its panel.
            HelperList(ui.m_FriendPanel.gameObject, ui.m_FriendGroup);
            // The event list ("Classify" rows), an event's stages ("EventStage") and the story stages of the roles ("RoleStage").
            ListSource<TEventClassifyItem>(ui.m_ActivityClassify.m_Panel, ref ui.m_ActivityClassify.m_Source, "Classify");
            ui.m_ActivityClassify.m_Offset = new Vector3(0f, -150f, 0f);
            ListSource<TEventActivityStageItem>(ui.m_ActivityStage.m_Panel, ref ui.m_ActivityStage.m_Source, "EventStage");
            ui.m_ActivityStage.m_Offset = new Vector3(0f, -120f, 0f);
            ListSource<TEventStoryStageItem>(ui.m_StoryStage.m_Panel, ref ui.m_StoryStage.m_Source, "RoleStage");
            ui.m_StoryStage.m_Offset = new Vector3(0f, -120f, 0f);
            TeamCheck(root, ui.m_BattleCheck);

            TPointActivity points = Builder.Child<TPointActivity>(root, "PointActivity");
            Drop(points.m_PointSource);
            points.m_PointSource = new TPointActivityRewardInfo[POINT_SLOTS];
            for (int i = 0; i < POINT_SLOTS; i++)
            {
                points.m_PointSource[i] = Clickable<TPointActivityRewardInfo>(points.m_Board.gameObject, "Slot" + i);
                points.m_PointSource[i].e_ExchangeType = (TGlobalEnum.EXCHANGE_TYPE)(1 << (i + 1));
            }
            points.m_PlayerSource.m_SpriteName = new[] { "No1", "No2", "No3", "No4", "No5" };
            Builder.Wire(Builder.Child<UISprite>(points.gameObject, "LEADERBOARD_LIST").gameObject, ui, "PointToLeaderboard");

            TLeaderboardGroup board = ui.m_LeaderboardGroup;
            board.m_Source.transform.parent = board.m_Panel.transform;
            Builder.Add<TLeaderboardItemInfo>(board.m_Source.gameObject).m_SpriteName = points.m_PlayerSource.m_SpriteName;
            board.m_Offset = new Vector3(0f, -120f, 0f);
            Drop(board.m_LeaderboardSource);
            board.m_LeaderboardSource = Builder.Children<TLeaderboardRewardInfo>(board.gameObject, "Reward", LEADERBOARD_REWARDS);
            Builder.Wire(Builder.Child<UISprite>(board.gameObject, "REWARD_DETAIL").gameObject, board, "ToLeaderboardDetail");
        }

        // A list's row template, named as its rows, tapped as a row, under the list's panel (clones go beside it).
        private static void ListSource<T>(UIPanel panel, ref UIWidget source, string name) where T : Component
        {
            Object.DestroyImmediate(source.gameObject);
            source = Builder.Child<UIWidget>(panel.gameObject, name);
            Builder.Add<T>(source.gameObject);
            source.gameObject.AddComponent<BoxCollider>();
        }
    }
}
