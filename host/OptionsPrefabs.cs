// The game's host: the prefabs of the options, help, credits, role handbook, account transfer and redeem code screens,
// and the testers' debug panel of the first scene with the battle's message panel, made as an inspector would
// set them and registered with the engine stand-in's Resources.
using System;
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        // A monster group's monsters (Monster1ID..Monster9ID) and the battle's members.
        private const int BATTLE_MSG_ENEMIES = 9, BATTLE_MSG_MEMBERS = 4;

        public static void RegisterOptions()
        {
            Resources.AddAsset("UI/GameSetting", GameSetting());
            Resources.AddAsset("UI/HelpRoot", HelpRoot());
            Resources.AddAsset("UI/CrediRoot", CrediRoot());
            Resources.AddAsset("UI/RoleManualPanel", RoleManualPanel());
            Resources.AddAsset("UI/AccountTransfer", AccountTransfer());
            Resources.AddAsset("UI/AccountTransferInputUI", AccountTransferInput());
            Resources.AddAsset("UI/RedeemCodeUI", RedeemCode());
            GameObject battleUI = Resources.Load<GameObject>("UI/BattleUI2");
            if (battleUI != null)
            {
                BattleMsg(battleUI.GetComponent<TBattle>());
            }
        }

        // The battle's message panel on the battle UI registered before (TBattle.m_BattleMsg, hidden until the debug panel's
        // function switches it): an info per enemy a monster group holds and one per member, each with its text.
        private static void BattleMsg(TBattle battle)
        {
            GameObject msg = battle.m_BattleMsg;
            TBattleMSGPanel panel = Builder.Add<TBattleMSGPanel>(msg);
            foreach (GameObject info in panel.m_EnemyInfos)
            {
                UnityEngine.Object.DestroyImmediate(info);
            }
            panel.m_EnemyInfos = Array.ConvertAll(Builder.Children<TBattleEnemyDebugInfo>(msg, "EnemyInfo", BATTLE_MSG_ENEMIES), info => info.gameObject);
            TBattleMemberDebugInfo[] members = Builder.Children<TBattleMemberDebugInfo>(msg, "MemberInfo", BATTLE_MSG_MEMBERS);
            for (int i = 0; i < members.Length; i++)
            {
                members[i].e_Member = (TGlobalEnum.MEMBER_TYPE)i;
            }
            msg.SetActive(false);
        }

        // The testers' debug panel under TSystem (T2048_DEBUG=1): the TOGGLE button, and the TDebug object it shows and hides,
        // which holds the LOG, WARNING, ERROR and FUNCTION buttons, the log text in its dragged panel, and the function list
        // with its button template; and the game's debug switch (TGameDebug.m_IsDebug) on a scene object of its own.
        public static void DebugSystem(GameObject system)
        {
            TDebugSystem debugSystem = Builder.Child<TDebugSystem>(system, "DebugSystem");
            GameObject toggle = debugSystem.m_ToggleButton;
            toggle.name = TDebugButton.BUTTON_TYPE.TOGGLE.ToString();
            toggle.AddComponent<UISprite>().spriteName = toggle.name;
            toggle.AddComponent<BoxCollider>();
            Builder.Add<TDebugButton>(toggle).e_ButtonType = TDebugButton.BUTTON_TYPE.TOGGLE;

            GameObject panel = Builder.Object(debugSystem.gameObject, "Debug");
            foreach (Component part in new Component[] { debugSystem.m_Background, debugSystem.m_DebugButtons.transform, debugSystem.m_DebugFunction.transform,
                debugSystem.m_DragMsgPanel })
            {
                part.transform.parent = panel.transform;
            }
            debugSystem.m_DebugText.transform.parent = debugSystem.m_DragMsgPanel.transform;
            debugSystem.m_DragDebugCollider.transform.parent = debugSystem.m_DebugText.transform;
            debugSystem.m_DragButtonPanel.transform.parent = debugSystem.m_DebugFunction.transform;
            foreach (TDebugButton.BUTTON_TYPE type in new[] { TDebugButton.BUTTON_TYPE.LOG, TDebugButton.BUTTON_TYPE.WARNING, TDebugButton.BUTTON_TYPE.ERROR,
                TDebugButton.BUTTON_TYPE.FUNCTION })
            {
                Clickable<TDebugButton>(debugSystem.m_DebugButtons, type.ToString()).e_ButtonType = type;
            }
            TDebugFunctionButton function = Clickable<TDebugFunctionButton>(debugSystem.m_DragButtonPanel.gameObject, "DebugFunctionButton");
            TDebug debug = panel.AddComponent<TDebug>();
            debug.m_DebugMsg = debugSystem.m_DebugText;
            debug.m_DebugFunctionRoot = debugSystem.m_DebugFunction;
            debug.m_DebugFunctionButton = function.gameObject;

            GameObject gameDebug = new GameObject("GameDebug");
            UnityEngine.Object.DontDestroyOnLoad(gameDebug);
            gameDebug.AddComponent<TGameDebug>().m_IsDebug = true;
        }

        // The settings: the four switches wired to their handlers, the two volume sliders (a thumb each, sending the slider's
        // change to the panel), OK wired to OnCheck, the language buttons, and the captions, each a TLocalization label.
        private static GameObject GameSetting()
        {
            GameObject root = Root("GameSetting");
            TGameSetting setting = Builder.Add<TGameSetting>(root);
            Builder.Wire(setting.m_MusicSprite.gameObject, setting, "OnMusic");
            Builder.Wire(setting.m_SoundSprite.gameObject, setting, "OnSound");
            Builder.Wire(setting.m_PushNotifySprite.gameObject, setting, "OnPushNotify");
            Builder.Wire(setting.m_BattlePrompt.gameObject, setting, "OnBattlePrompt");
            Builder.Wire(Clickable<UISprite>(root, "SettingOK").gameObject, setting, "OnCheck");
            Slider(setting.m_MusicVolumeSlider, setting, "OnMusicVolumeChange");
            Slider(setting.m_SoundVolumeSlider, setting, "OnSoundVolumeChange");
            Clickable<TLocalizationButton>(root, "CHT").m_Button = TLocalizationButton.LANGUAGE_TYPE.CHT;
            Clickable<TLocalizationButton>(root, "ENG").m_Button = TLocalizationButton.LANGUAGE_TYPE.ENG;
            foreach (string key in new[] { "GAME_SETTING", "MUSIC", "SOUND", "PUSH_NOTIFY", "BATTLE_PROMPT", "LANGUAGE" })
            {
                Builder.Child<UILabel>(root, key).gameObject.AddComponent<TLocalization>().m_Key = key;
            }
            return root;
        }

        private static void Slider(UISlider slider, Component receiver, string functionName)
        {
            slider.thumb = Builder.Object(slider.gameObject, "Thumb").transform;
            slider.thumb.gameObject.AddComponent<BoxCollider>();
            slider.eventReceiver = receiver.gameObject;
            slider.functionName = functionName;
        }

        // The help list: its row template (a topic or an entry, tapped), and the text pop-up with its close button.
        private static GameObject HelpRoot()
        {
            GameObject root = Root("HelpRoot");
            THelpUI popup = Builder.Child<THelpUI>(root, "HelpUI");
            popup.m_ConfirButton.name = "HelpConfirm";
            popup.m_ConfirButton.AddComponent<BoxCollider>();
            THelpGroup group = Builder.Add<THelpGroup>(root);
            group.m_Source.name = "HelpItem";
            group.m_Source.gameObject.AddComponent<BoxCollider>();
            group.m_Source.transform.parent = group.m_Panel.transform;
            group.m_Offset = new Vector3(0f, -100f, 0f);
            THelpInfo row = group.m_Source.gameObject.AddComponent<THelpInfo>();
            row.m_HelpUI = popup;
            Builder.Add<THelpInfo>(row.gameObject);
            // The banner is found by name ("TopBaner") when the row starts.
            UnityEngine.Object.DestroyImmediate(row.m_VillageTopBaner.gameObject);
            row.m_VillageTopBaner = null;
            return root;
        }

        // The credits: the panel that rolls and the entry template under it.
        private static GameObject CrediRoot()
        {
            GameObject root = Root("CrediRoot");
            TCreditListGroup group = Builder.Add<TCreditListGroup>(root);
            group.m_Source.name = "Credit";
            group.m_Source.transform.parent = group.m_Panel.transform;
            Builder.Add<TCreditList>(group.m_Source.gameObject);
            return root;
        }

        // The role handbook: the panel its cells go in, and the cell template "Role" (the frame holds the head and the number).
        private static GameObject RoleManualPanel()
        {
            GameObject root = Root("RoleManualPanel");
            TRoleManualPanel panel = Builder.Add<TRoleManualPanel>(root);
            panel.m_Source.name = "Role";
            panel.m_Source.transform.parent = panel.m_Panel.transform;
            panel.m_Offset = new Vector3(120f, -120f, 0f);
            TRoleManualInfo cell = Builder.Add<TRoleManualInfo>(panel.m_Source.gameObject);
            cell.m_Head.transform.parent = cell.m_Frame.transform;
            cell.m_Label.transform.parent = cell.m_Frame.transform;
            return root;
        }

        // The account transfer's explanation: its slide with the tips, and the two buttons on it.
        private static GameObject AccountTransfer()
        {
            GameObject root = Root("AccountTransfer");
            TAccountTransfer transfer = Builder.Add<TAccountTransfer>(root);
            foreach (TAccountTransferInfo.STATUS_TYPE type in new[] { TAccountTransferInfo.STATUS_TYPE.ACCONUT_TRANSFER, TAccountTransferInfo.STATUS_TYPE.BACK_HOME })
            {
                Clickable<TAccountTransferInfo>(transfer.m_SourceAry[0].gameObject, type.ToString()).e_Type = type;
            }
            return root;
        }

        // The account transfer's input: everything on the board that slides in; each input writes into the label the panel
        // reads, and the OK and cancel buttons are wired to OnCheck and OnCancel.
        private static GameObject AccountTransferInput()
        {
            GameObject root = Root("AccountTransferInputUI");
            TAccountTansferInputUI ui = Builder.Add<TAccountTansferInputUI>(root);
            foreach (Component part in new Component[] { ui.m_TopTitleLabel, ui.m_BottomTitleLabel, ui.m_TopInput, ui.m_BottomInput, ui.m_UseTime,
                ui.m_CheckButton.transform, ui.m_CancelButton.transform })
            {
                part.transform.parent = ui.m_Board.transform;
            }
            ui.m_TopInputLabel.transform.parent = ui.m_TopInput.transform;
            ui.m_BottomInputLabel.transform.parent = ui.m_BottomInput.transform;
            ui.m_TopInput.label = ui.m_TopInputLabel;
            ui.m_BottomInput.label = ui.m_BottomInputLabel;
            Builder.Wire(ui.m_CheckButton, ui, "OnCheck");
            Builder.Wire(ui.m_CancelButton, ui, "OnCancel");
            return root;
        }

        // The redeem code: the input, the code and message labels, and the OK and cancel buttons wired to OnCheck and OnCancel.
        private static GameObject RedeemCode()
        {
            GameObject root = Root("RedeemCodeUI");
            TRedeemCodeUI ui = Builder.Add<TRedeemCodeUI>(root);
            ui.m_Input.name = "RedeemInput";
            ui.m_Input.label = Builder.Child<UILabel>(ui.m_Input.gameObject, "Label");
            Builder.Wire(Clickable<UISprite>(ui.m_Board.gameObject, "RedeemOK").gameObject, ui, "OnCheck");
            Builder.Wire(Clickable<UISprite>(ui.m_Board.gameObject, "RedeemCancel").gameObject, ui, "OnCancel");
            return root;
        }
    }
}
