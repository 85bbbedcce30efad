// The game's host: the team screen, the offer role screens, the backpack and its dialogs, the role card and the sort and filter
// screens, made by code with the fields an inspector would set.
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        public static void RegisterTeam()
        {
            Resources.AddAsset("UI/Team", Team());
            Resources.AddAsset("UI/OfferRoleInfoUI", OfferRoleInfo());
            Resources.AddAsset("UI/OfferRoleSelect", OfferRoleSelect());
            Resources.AddAsset("UI/OfferRoleChangeUI", OfferRoleChange());
            Resources.AddAsset("UI/RoleInfo", RoleInfo());
            Resources.AddAsset("UI/Backbag", Backbag());
            Resources.AddAsset("UI/BagsFullWarning", BagsFull());
            Resources.AddAsset("UI/RoleCheckUI", RoleCheck());
            Resources.AddAsset("UI/SellCheckUI", SellCheck());
            Resources.AddAsset("UI/EvolutionEffect", EvolutionEffect());
            Resources.AddAsset("UI/SequencePanel", SequencePanel());
            Resources.AddAsset("UI/FilterBoard", FilterBoard());

            // A material's description (a tap on a filled evolution material): its name and text; a tap on its board closes it.
            GameObject materials = Root("MaterialsMsg");
            TMaterialsMsg tmaterials = Builder.Add<TMaterialsMsg>(materials);
            Builder.Wire(tmaterials.m_Board.gameObject, tmaterials, "Click");
            Resources.AddAsset("UI/MaterialsMsg", materials);
        }

        // The team screen: three team groups (LEFT, CENTER, RIGHT by where they start), each with its three member slots whose
        // remove button is wired to OnRemove; the role list with its tile (a TEAM tile); the switch dialog; the buttons named
        // by their type.
        private static GameObject Team()
        {
            GameObject root = Root("Team");
            TTeamUI ui = Builder.Add<TTeamUI>(root);
            UnityEngine.Object.DestroyImmediate(ui.m_EditTargetMember.gameObject);
            ui.m_EditTargetMember = null;
            Drop(ui.m_TeamGroups);
            ui.m_TeamGroups = new TTeamGroup[3];
            for (int i = 0; i < 3; i++)
            {
                TTeamGroup.POSITION_TYPE position = (TTeamGroup.POSITION_TYPE)i;
                TTeamGroup group = Builder.Child<TTeamGroup>(root, position.ToString());
                group.e_PositionType = position;
                group.m_Left = group.m_Right = null;
                TeamMember(group.m_Leader, TGlobalEnum.MEMBER_TYPE.MEMBER_ONE);
                TeamMember(group.m_Member2, TGlobalEnum.MEMBER_TYPE.MEMBER_TWO);
                TeamMember(group.m_Member3, TGlobalEnum.MEMBER_TYPE.MEMBER_THREE);
                ui.m_TeamGroups[i] = group;
            }
            Drop(ui.m_SelectCircles);
            ui.m_SelectCircles = Builder.Children<UISprite>(root, "SelectCircle", 5);

            ui.m_RoleGroup.gameObject.AddComponent<UIPanel>();
            ui.m_RoleGroup.m_MemberHeadSource.e_UIType = TMemberHeadInfo.UI_TYPE.TEAM;
            HeadTile(ui.m_RoleGroup.m_MemberHeadSource.gameObject);

            // The switch dialog is its own panel; its check and cancel close it.
            TTeamMemberSwitch memberSwitch = ui.m_MemberSwitch;
            UnityEngine.Object.DestroyImmediate(memberSwitch.m_Root.gameObject);
            memberSwitch.m_Root = memberSwitch.gameObject.AddComponent<UIPanel>();
            memberSwitch.m_Arrow.m_ArrowWidgetArray = Builder.Children<UIWidget>(memberSwitch.m_Arrow.gameObject, "Arrow", 3);
            memberSwitch.m_CheckButton.name = "SwitchCheck";
            memberSwitch.m_CancelButton.name = "SwitchCancel";
            Builder.Wire(memberSwitch.m_CheckButton.gameObject, memberSwitch, "FadeOut");
            Builder.Wire(memberSwitch.m_CancelButton.gameObject, memberSwitch, "FadeOut");
            // Its two heads' groups can be dragged too (a head of an unfinished tutorial turns that off).
            memberSwitch.m_OriginalMember.m_HeadInfo.m_Group.gameObject.AddComponent<UIDragScrollView>();
            memberSwitch.m_TargetMember.m_HeadInfo.m_Group.gameObject.AddComponent<UIDragScrollView>();

            UnityEngine.Object.DestroyImmediate(ui.m_EditButton);
            UnityEngine.Object.DestroyImmediate(ui.m_CheckButton);
            UnityEngine.Object.DestroyImmediate(ui.m_ResetButton);
            UnityEngine.Object.DestroyImmediate(ui.m_SortButton);
            UnityEngine.Object.DestroyImmediate(ui.m_ResetButtonSprite.gameObject);
            ui.m_EditButton = TeamButton(root, TTeamButton.BUTTON_TYPE.SELECT);
            ui.m_CheckButton = TeamButton(root, TTeamButton.BUTTON_TYPE.CHECK);
            ui.m_ResetButton = TeamButton(root, TTeamButton.BUTTON_TYPE.RESET);
            ui.m_ResetButtonSprite = ui.m_ResetButton.GetComponent<UISprite>();
            ui.m_SortButton = TeamButton(root, TTeamButton.BUTTON_TYPE.SORT);
            TeamButton(root, TTeamButton.BUTTON_TYPE.BACK);
            UnityEngine.Object.DestroyImmediate(ui.m_ChangeRoot.m_LeftButton.gameObject);
            UnityEngine.Object.DestroyImmediate(ui.m_ChangeRoot.m_RightButton.gameObject);
            ui.m_ChangeRoot.m_LeftButton = TeamButton(ui.m_ChangeRoot.gameObject, TTeamButton.BUTTON_TYPE.LEFT).GetComponent<UIWidget>();
            ui.m_ChangeRoot.m_RightButton = TeamButton(ui.m_ChangeRoot.gameObject, TTeamButton.BUTTON_TYPE.RIGHT).GetComponent<UIWidget>();
            return root;
        }

        private static void TeamMember(TTeamMember member, TGlobalEnum.MEMBER_TYPE type)
        {
            member.e_MemberType = type;
            PressHead(member.gameObject);
            member.m_HeadFrame.transform.parent = member.m_HeadRoot.transform;
            member.m_HeadPic.transform.parent = member.m_HeadRoot.transform;
            member.m_RemoveButton.name = "Remove";
            Builder.Wire(member.m_RemoveButton.gameObject, member, "OnRemove");
        }

        private static GameObject TeamButton(GameObject parent, TTeamButton.BUTTON_TYPE type)
        {
            TTeamButton button = Clickable<TTeamButton>(parent, type.ToString());
            button.e_ButtonTYpe = type;
            return button.gameObject;
        }

        // A member tile of a list ("Tile"; the list's copies are "Tile(Clone)"): its own widget is its group (m_Group, m_Widget),
        // which can be dragged (a UIDragScrollView), its pick number sits in its pick mark, and it is tapped on its collider.
        private static void HeadTile(GameObject tile)
        {
            tile.name = "Tile";
            UIWidget own = tile.GetComponent<UIWidget>() ?? tile.AddComponent<UIWidget>();
            tile.AddComponent<UIDragScrollView>();
            tile.AddComponent<BoxCollider>();
            foreach (Component c in tile.GetComponents<Component>())
            {
                System.Reflection.FieldInfo group = c.GetType().GetField("m_SelectGroup"), number = c.GetType().GetField("m_SelectNumber");
                if (group != null && number != null)
                {
                    ((UILabel)number.GetValue(c)).transform.parent = ((GameObject)group.GetValue(c)).transform;
                }
                foreach (string name in new[] { "m_Group", "m_Widget" })
                {
                    System.Reflection.FieldInfo field = c.GetType().GetField(name);
                    if (field != null && field.GetValue(c) is UIWidget widget && widget != own)
                    {
                        UnityEngine.Object.DestroyImmediate(widget.gameObject);
                        field.SetValue(c, own);
                    }
                }
            }
        }

        // The objects the builder gave an array field; an array the class itself makes (of nulls) has none.
        private static void DropSet(Component[] items)
        {
            Drop(System.Array.FindAll(items, item => item != null));
        }

        // The offer role card: change (to the selection screen), detail and cancel, wired as the inspector did.
        private static GameObject OfferRoleInfo()
        {
            GameObject root = Root("OfferRoleInfoUI");
            TOfferRoleUI ui = Builder.Add<TOfferRoleUI>(root);
            Builder.Wire(Clickable<UIWidget>(root, "Change").gameObject, ui, "OnChangeOfferRole");
            Builder.Wire(Clickable<UIWidget>(root, "Detail").gameObject, ui, "OnDetail");
            Builder.Wire(Clickable<UIWidget>(root, "Cancel").gameObject, ui, "OnCancel");
            return root;
        }

        // The offer role selection: the member list with its tile, and its back and sort buttons.
        private static GameObject OfferRoleSelect()
        {
            GameObject root = Root("OfferRoleSelect");
            TOfferRoleSelectUI ui = Builder.Add<TOfferRoleSelectUI>(root);
            HeadTile(ui.m_MemberGroup.m_MonsterSource.gameObject);
            foreach (TOfferRoleSelectButton.BUTTON_TYPE type in new[] { TOfferRoleSelectButton.BUTTON_TYPE.BACK, TOfferRoleSelectButton.BUTTON_TYPE.SORT })
            {
                Clickable<TOfferRoleSelectButton>(root, type.ToString()).e_ButtonType = type;
            }
            return root;
        }

        // The offer role change check: change (sends the new offer role), detail and cancel.
        private static GameObject OfferRoleChange()
        {
            GameObject root = Root("OfferRoleChangeUI");
            TOfferRoleChangeUI ui = Builder.Add<TOfferRoleChangeUI>(root);
            Builder.Wire(Clickable<UIWidget>(root, "Change").gameObject, ui, "OnChangeOfferRole");
            Builder.Wire(Clickable<UIWidget>(root, "Detail").gameObject, ui, "OnDetail");
            Builder.Wire(Clickable<UIWidget>(root, "Cancel").gameObject, ui, "OnCancel");
            return root;
        }

        // The role card: its passive lines (the second with descriptions), its stars (one per rarity), and its buttons named by their type.
        private static GameObject RoleInfo()
        {
            GameObject root = Root("RoleInfo");
            TRoleInfoUI ui = Builder.Add<TRoleInfoUI>(root);
            ui.m_PassiveInfo.e_Type = TRolePassiveSkill.STATUS_TYPE.DESC;
            foreach (GameObject star in ui.m_StarGroup)
            {
                UnityEngine.Object.DestroyImmediate(star);
            }
            ui.m_StarGroup = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                ui.m_StarGroup[i] = Builder.Object(root, "Star" + (i + 1));
                ui.m_StarGroup[i].SetActive(false);
            }
            foreach (TRoleInfoButton.BUTTON_TYPE type in new[] { TRoleInfoButton.BUTTON_TYPE.BACK, TRoleInfoButton.BUTTON_TYPE.LOCK,
                TRoleInfoButton.BUTTON_TYPE.SKILL_INFO, TRoleInfoButton.BUTTON_TYPE.STORY, TRoleInfoButton.BUTTON_TYPE.ROLE_AUDIO, TRoleInfoButton.BUTTON_TYPE.QUEST })
            {
                Clickable<TRoleInfoButton>(root, type.ToString()).e_ButtonType = type;
            }
            return root;
        }

        // The backpack: the member list with its tile, the power up page (its skip wired to OnSkip) and the evolution page
        // with their five material slots, and the backpack buttons named by their type.
        private static GameObject Backbag()
        {
            GameObject root = Root("Backbag");
            TBackbagUI ui = Builder.Add<TBackbagUI>(root);
            ui.m_MonsterGroup.gameObject.AddComponent<UIPanel>();
            GameObject source = ui.m_MonsterGroup.m_MonsterSource.gameObject;
            Builder.Add<TBackbagMonsterInfo>(source);
            HeadTile(source);

            TBackbagPowerUp powerUp = ui.m_PowerUpScript;
            ui.m_SkipBtn.name = "Skip";
            Builder.Wire(ui.m_SkipBtn, powerUp, "OnSkip");
            DropSet(powerUp.m_ElementRole);
            powerUp.m_ElementRole = Builder.Children<TBackbagPowerUpElementRole>(powerUp.gameObject, "Material", 5);
            foreach (TBackbagPowerUpElementRole element in powerUp.m_ElementRole)
            {
                element.gameObject.AddComponent<BoxCollider>();
            }

            TBackbagEvolution evolution = ui.m_EvolutionScript;
            DropSet(evolution.m_ElementArray);
            evolution.m_ElementArray = new TBackbagEvolutionElement[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject slot = Builder.Object(evolution.gameObject, "EvoMaterial" + i);
                slot.AddComponent<BoxCollider>();
                TBackbagEvolutionElement element = slot.AddComponent<TBackbagEvolutionElement>();
                element.m_Element = new TBackbagEvolutionElement.TElement
                {
                    m_Empty = Builder.Child<UISprite>(slot, "Empty"),
                    m_HeadFrame = Builder.Child<UISprite>(slot, "HeadFrame"),
                    m_Count = Builder.Child<UILabel>(slot, "Count"),
                };
                element.m_Element.m_HeadPic = Builder.Child<UISprite>(element.m_Element.m_HeadFrame.gameObject, "HeadPic");
                Builder.Add<TPressHeadShowRole>(slot);
                evolution.m_ElementArray[i] = element;
            }
            evolution.m_Button.name = "EvoButton";

            foreach (TBackbagButton.BUTTON_TYPE type in new[] { TBackbagButton.BUTTON_TYPE.BACK, TBackbagButton.BUTTON_TYPE.SORT, TBackbagButton.BUTTON_TYPE.SELL,
                TBackbagButton.BUTTON_TYPE.SELLOUT, TBackbagButton.BUTTON_TYPE.POWER_UP_CHECK, TBackbagButton.BUTTON_TYPE.POWER_UP_SELECT,
                TBackbagButton.BUTTON_TYPE.EVO_CHECK, TBackbagButton.BUTTON_TYPE.POWER_UP_TO_EVO })
            {
                Clickable<TBackbagButton>(root, type.ToString()).e_ButtonType = type;
            }
            // Tutorial 2 frames the tagged button (TTutorialButtonFrame.Resize by tag).
            root.transform.Find(TBackbagButton.BUTTON_TYPE.POWER_UP_SELECT.ToString()).gameObject.tag = "TUTORIAL_2_15";
            return root;
        }

        // More slots: check (buys them) and cancel, wired as the inspector did.
        private static GameObject BagsFull()
        {
            GameObject root = Root("BagsFullWarning");
            TBagsFullUI ui = Builder.Add<TBagsFullUI>(root);
            Builder.Wire(Clickable<UIWidget>(root, "Check").gameObject, ui, "OnCheck");
            Builder.Wire(Clickable<UIWidget>(root, "Cancel").gameObject, ui, "OnCancel");
            return root;
        }

        // The role check of the backpack: its buttons are its fields, named plainly.
        private static GameObject RoleCheck()
        {
            GameObject root = Root("RoleCheckUI");
            TRoleCheckUI ui = Builder.Add<TRoleCheckUI>(root);
            foreach (GameObject button in new[] { ui.m_InfoButton, ui.m_PowerUpButton, ui.m_EvolutionButton, ui.m_BackButton })
            {
                button.AddComponent<BoxCollider>();
            }
            // Tutorial 2 frames the power up (step 10) and evolution (step 31) buttons by their tags and sprites.
            ui.m_PowerUpButton.AddComponent<UISprite>();
            ui.m_PowerUpButton.tag = "TUTORIAL_2_10";
            ui.m_EvolutionButton.AddComponent<UISprite>();
            ui.m_EvolutionButton.tag = "TUTORIAL_2_31";
            return root;
        }

        // The sell confirmation: check sells the picked members, cancel closes it.
        private static GameObject SellCheck()
        {
            GameObject root = Root("SellCheckUI");
            root.AddComponent<UIPanel>();
            Clickable<TBackbagButton>(root, "SellCheck").e_ButtonType = TBackbagButton.BUTTON_TYPE.SELL_CHECK;
            Clickable<TBackbagButton>(root, "SellCancel").e_ButtonType = TBackbagButton.BUTTON_TYPE.SELL_CANCEL;
            return root;
        }

        // The evolution effect: five eaten roles, the holy lights (the first the main one), skip wired to OnSkip.
        private static GameObject EvolutionEffect()
        {
            GameObject root = Root("EvolutionEffect");
            TEvolutionEffect ui = Builder.Add<TEvolutionEffect>(root);
            Drop(ui.m_EatRoles);
            ui.m_EatRoles = Builder.Children<TEvolutionEatRole>(root, "EatRole", 5);
            Drop(ui.m_HolyLight);
            ui.m_HolyLight = Builder.Children<TEvolutonHolyLight>(root, "HolyLight", 2);
            ui.m_HolyLight[0].m_IsMainLight = true;
            Builder.Wire(Clickable<UIWidget>(root, "Skip").gameObject, ui, "OnSkip");
            return root;
        }

        // The sort panel: the sort and filter buttons of TSortAndFilterBtnManagre (each its field's name), its filter receiver
        // with the five filter rows.
        private static GameObject SequencePanel()
        {
            GameObject root = Root("SequencePanel");
            TSequencePanel panel = Builder.Add<TSequencePanel>(root);
            TSortAndFilterBtnManagre buttons = Builder.Add<TSortAndFilterBtnManagre>(panel.m_SequenceButtonManager);
            DropSet(buttons.m_FilterRecevier.m_FilterInfoAry);
            buttons.m_FilterRecevier.m_FilterInfoAry = Builder.Children<TFilterListInfo>(buttons.m_FilterRecevier.gameObject, "FilterInfo", 5);
            foreach (System.Reflection.FieldInfo field in typeof(TSortAndFilterBtnManagre).GetFields())
            {
                if (field.FieldType == typeof(GameObject) && field.GetValue(buttons) is GameObject button)
                {
                    button.AddComponent<BoxCollider>();
                }
            }
            return root;
        }

        // The filter board: its five filter rows.
        private static GameObject FilterBoard()
        {
            GameObject root = Root("FilterBoard");
            TFilterBoard board = Builder.Add<TFilterBoard>(root);
            DropSet(board.m_FilterInfoAry);
            board.m_FilterInfoAry = Builder.Children<TFilterListInfo>(board.m_FilterBoard, "FilterInfo", 5);
            return root;
        }
    }
}
