// The game's host: the prefabs of mail, friends and assist (UI/MailRoot, UI/MailCheckUI, the friend screens, UI/AssistUI and its
// popups), made by code with the fields an inspector would set, buttons wired as the inspector wired them.
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        // Reward slots a mail row and the claim popup hold (system mail carries up to five items).
        private const int MAIL_REWARD_SLOTS = 5;

        public static void RegisterMail()
        {
            Resources.AddAsset("UI/MailRoot", MailRoot());
            Resources.AddAsset("UI/MailCheckUI", MailCheck());
            Resources.AddAsset("UI/FriendListRoot", FriendList());
            Resources.AddAsset("UI/FriendInviteCheck", FriendPopup("FriendInviteCheck", TFriendInviteButton.BUTTON_TYPE.ACCEPT,
                TFriendInviteButton.BUTTON_TYPE.REJECT, TFriendInviteButton.BUTTON_TYPE.CANCEL));
            Resources.AddAsset("UI/FriendInfo", FriendPopup("FriendInfo", TFriendInviteButton.BUTTON_TYPE.DELETE,
                TFriendInviteButton.BUTTON_TYPE.DETAIL, TFriendInviteButton.BUTTON_TYPE.BACK));
            Resources.AddAsset("UI/IDSearch", IDSearch());
            Resources.AddAsset("UI/QRCodeScaner", QRCodeScaner());
            Resources.AddAsset("UI/InviteRewardUI", InviteReward());
            Resources.AddAsset("UI/FriendFullWarning", FriendFullWarning());
            Resources.AddAsset("UI/AssistUI", AssistUI());
            Resources.AddAsset("UI/AssistCheckUI", AssistCheck());
            Resources.AddAsset("UI/AssistFunctionUI", AssistFunction());
            // The battle's parts of these screens, on the battle's prefabs when they do not carry them: the result's friend invite
            // (the helper's name, rank, figures and head) and the help button.
            GameObject result = Resources.Load<GameObject>("Module/RESULT");
            TResultUI resultUI = result == null ? null : result.GetComponent<TResultUI>();
            if (resultUI != null && resultUI.m_FriendInviteGroup != null && resultUI.m_FriendInviteGroup.GetComponent<TResultInviteFriend>() == null)
            {
                Builder.Add<TResultInviteFriend>(resultUI.m_FriendInviteGroup.gameObject);
            }
            GameObject battle = Resources.Load<GameObject>("UI/BattleUI2");
            if (battle != null && battle.GetComponentInChildren<TBattleAssistButton>(true) == null)
            {
                BattleAssist(battle);
            }
        }

        // The mailbox: its row template "Mail" (a TMailItem with five reward slots, tapped as a row), the count and the back button.
        private static GameObject MailRoot()
        {
            GameObject root = Root("MailRoot");
            TMailRoot mail = Builder.Add<TMailRoot>(root);
            mail.m_Source.name = "Mail";
            mail.m_Source.gameObject.AddComponent<BoxCollider>();
            TMailItem item = Builder.Add<TMailItem>(mail.m_Source.gameObject);
            Drop(item.m_RewardAry);
            item.m_RewardAry = Builder.Children<TMailRewardInfo>(item.gameObject, "Reward", MAIL_REWARD_SLOTS);
            // The row drags the list; TMailItem turns that off while a tutorial runs.
            item.m_Source.gameObject.AddComponent<UIDragScrollView>();
            mail.m_Offset = new Vector3(0f, -120f, 0f);
            Clickable<TMailButton>(root, "BACK").e_ButtonTYpe = TMailButton.BUTTON_TYPE.BACK;
            return root;
        }

        // The claim popup: the mail's title, content and reward slots, and its CHECK and CANCEL buttons.
        private static GameObject MailCheck()
        {
            GameObject root = Root("MailCheckUI");
            TMailCheckUI check = Builder.Add<TMailCheckUI>(root);
            Drop(check.m_RewardAry);
            check.m_RewardAry = Builder.Children<TMailRewardInfo>(root, "Reward", MAIL_REWARD_SLOTS);
            Clickable<TMailButton>(root, "CHECK").e_ButtonTYpe = TMailButton.BUTTON_TYPE.CHECK;
            Clickable<TMailButton>(root, "CANCEL").e_ButtonTYpe = TMailButton.BUTTON_TYPE.CANCEL;
            return root;
        }

        // The friend list of the social centre: its row template "Friend" (a TFriendInfo, tapped as a row).
        private static GameObject FriendList()
        {
            GameObject root = Root("FriendListRoot");
            TFriendListGroup list = Builder.Add<TFriendListGroup>(root);
            list.m_Source.name = "Friend";
            list.m_Source.gameObject.AddComponent<BoxCollider>();
            PressHead(Builder.Add<TFriendInfo>(list.m_Source.gameObject).m_FriendPic.gameObject);
            list.m_Offset = new Vector3(0f, -120f, 0f);
            return root;
        }

        // The invite popup ("Invite" in its name) and the friend's info popup ("Info"): TFriendInviteCheck and its three buttons.
        private static GameObject FriendPopup(string name, params TFriendInviteButton.BUTTON_TYPE[] buttons)
        {
            GameObject root = Root(name);
            Builder.Add<TFriendInviteCheck>(root);
            foreach (TFriendInviteButton.BUTTON_TYPE type in buttons)
            {
                Clickable<TFriendInviteButton>(root, type.ToString()).e_ButtonType = type;
            }
            return root;
        }

        // Invite by ID: the player's own ID and QR code, the ID input (with its label), the invite, back and scan buttons.
        private static GameObject IDSearch()
        {
            GameObject root = Root("IDSearch");
            TIDSearch search = Builder.Add<TIDSearch>(root);
            search.m_Input.name = "IDInput";
            search.m_Input.label = Builder.Child<UILabel>(search.m_Input.gameObject, "Label");
            foreach (TVillageButton.BUTTON_TYPE type in new[] { TVillageButton.BUTTON_TYPE.IDSEARCH_CHECK, TVillageButton.BUTTON_TYPE.IDSEARCH_BACK,
                TVillageButton.BUTTON_TYPE.QRCODE_SCAN_OPEN })
            {
                Clickable<TVillageButton>(search.m_Root.gameObject, type.ToString()).e_Button = type;
            }
            return root;
        }

        // The QR scanner: the camera picture, the sight, and the back button.
        private static GameObject QRCodeScaner()
        {
            GameObject root = Root("QRCodeScaner");
            Builder.Add<TQRCodeInviteFriend>(root);
            Clickable<TVillageButton>(root, TVillageButton.BUTTON_TYPE.QRCODE_SCAN_BACK.ToString()).e_Button = TVillageButton.BUTTON_TYPE.QRCODE_SCAN_BACK;
            return root;
        }

        // The invite code: the player's code and count, the code input, and the submit button wired to Check.
        private static GameObject InviteReward()
        {
            GameObject root = Root("InviteRewardUI");
            TInviteReward reward = Builder.Add<TInviteReward>(root);
            reward.m_Input.name = "CodeInput";
            reward.m_Input.label = Builder.Child<UILabel>(reward.m_Input.gameObject, "Label");
            reward.m_Button.name = "InviteSubmit";
            Builder.Wire(reward.m_Button.gameObject, reward, "Check");
            return root;
        }

        // Too many friends: the counts and the buy (OnCheck) and cancel (OnCancel) buttons.
        private static GameObject FriendFullWarning()
        {
            GameObject root = Root("FriendFullWarning");
            TFriendFullWarning warning = Builder.Add<TFriendFullWarning>(root);
            Builder.Wire(Builder.Child<UISprite>(root, "FriendFullCheck").gameObject, warning, "OnCheck");
            Builder.Wire(Builder.Child<UISprite>(root, "FriendFullCancel").gameObject, warning, "OnCancel");
            return root;
        }

        // Help (main menu): the counts, the next reward's preview, the row template "AssistPlayer" (its "Help" button wired to
        // ButtonClick) and "AssistBack" wired to BackToAdvOrVillage.
        private static GameObject AssistUI()
        {
            GameObject root = Root("AssistUI");
            TAssistUIRoot ui = Builder.Add<TAssistUIRoot>(root);
            ui.m_Source.name = "AssistPlayer";
            TAssistPlayerItem item = Builder.Add<TAssistPlayerItem>(ui.m_Source.gameObject);
            item.m_Button.name = "Help";
            Builder.Wire(item.m_Button.gameObject, item, "ButtonClick");
            ui.m_Offset = new Vector3(0f, -120f, 0f);
            Builder.Wire(Builder.Child<UISprite>(root, "AssistBack").gameObject, ui, "BackToAdvOrVillage");
            return root;
        }

        // The help popup: the message typed in "AssistMsg", and "AssistOK" (AssistCheck), "AssistCancel" and "AssistMsgSubmit" (OnSubmit).
        private static GameObject AssistCheck()
        {
            GameObject root = Root("AssistCheckUI");
            TAssistCheckUI check = Builder.Add<TAssistCheckUI>(root);
            Builder.Wire(Builder.Child<UISprite>(root, "AssistOK").gameObject, check, "AssistCheck");
            Builder.Wire(Builder.Child<UISprite>(root, "AssistCancel").gameObject, check, "AssistCancel");
            Builder.Wire(Builder.Child<UISprite>(root, "AssistMsgSubmit").gameObject, check, "OnSubmit");
            check.m_MsgLabel.name = "AssistMsg";
            check.m_MsgLabel.gameObject.AddComponent<UIInput>().label = check.m_MsgLabel;
            return root;
        }

        // The battle's help menu: "AtkUp" and "DefUp" (the buttons the code turns off once that help is on), "Damage", "Heal", "Close".
        private static GameObject AssistFunction()
        {
            GameObject root = Root("AssistFunctionUI");
            TAssistFunctionUI menu = Builder.Add<TAssistFunctionUI>(root);
            menu.m_AtkUpButton.name = "AtkUp";
            menu.m_DefUpButton.name = "DefUp";
            Builder.Wire(menu.m_AtkUpButton.gameObject, menu, "AtkUp");
            Builder.Wire(menu.m_DefUpButton.gameObject, menu, "DefUp");
            foreach (string handler in new[] { "Damage", "Heal", "Close" })
            {
                Builder.Wire(Builder.Child<UISprite>(root, handler).gameObject, menu, handler);
            }
            return root;
        }

        // The battle's help button "AssistButton" (one TBattleAssistPoint per help type, each with as many point marks as
        // TBattleAssistPoint.SetPoint shows), its banner, and the buff the battle reads.
        private static void BattleAssist(GameObject battle)
        {
            TBattleAssistButton button = Builder.Child<TBattleAssistButton>(battle, "AssistButton");
            button.gameObject.AddComponent<BoxCollider>();
            Drop(button.m_AssistPoint);
            button.m_AssistPoint = Builder.Children<TBattleAssistPoint>(button.gameObject, "AssistPoint", 4);
            foreach (TBattleAssistPoint point in button.m_AssistPoint)
            {
                Object.DestroyImmediate(point.m_PointSprite[0]);
                point.m_PointSprite = new GameObject[5];
                for (int i = 0; i < point.m_PointSprite.Length; i++)
                {
                    point.m_PointSprite[i] = Builder.Object(point.gameObject, "PointMark" + i);
                }
            }
            // The banner's head, name, message and dialog stand under its root, which slides and fades them together.
            TBattleAssistShow show = button.m_AssistShow;
            foreach (Component part in new Component[] { show.m_HeadFrame, show.m_HeadPic, show.m_NameLabel, show.m_Msg, show.m_Dialog })
            {
                part.transform.parent = show.m_Root.transform;
            }
            if (battle.GetComponentInChildren<TBattleAssistBuff>(true) == null)
            {
                Builder.Child<TBattleAssistBuff>(battle, "BattleAssistBuff");
            }
        }
    }
}
