// The game's host: the engine prefabs the start-up flow loads, made by code with the fields an inspector would set and registered with the engine stand-in's Resources.
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        // Module roots (Resources "Module/<MODULE_TYPE>", loaded by TCommonModule) and the role head
        // atlas of the rolehead.tp bundle (TDownloadManager.GetHeadAtlasFile).
        public static void Register()
        {
            GameObject logo = Root("TRONPYLOGO");
            logo.AddComponent<TLogo>();
            Resources.AddAsset("Module/TRONPYLOGO", logo);

            // The title screen shows the version, the player ID and the logo, and carries the
            // start-up status screen that goes on with the flow once the player is logged in.
            GameObject title = Root("TITLE");
            TTitle ttitle = title.AddComponent<TTitle>();
            ttitle.m_Version = Widget<UILabel>(title, "Version");
            ttitle.m_UID = Widget<UILabel>(title, "UID");
            ttitle.m_BGIsland = Widget<UITexture>(title, "BGIsland");
            ttitle.m_BGSky = Widget<UITexture>(title, "BGSky");
            ttitle.m_Logo = Widget<UITexture>(title, "Logo");
            ttitle.m_TapToStart = Widget<UILabel>(title, "TapToStart").gameObject;
            Clickable<TTitleButton>(ttitle.m_TapToStart, "TRANSFER").e_ButtonType = TTitleButton.BUTTON_TYPE.TRANSFER;
            InitialUI(title);
            Resources.AddAsset("Module/TITLE", title);

            GameObject initial = Root("INITIAL");
            InitialUI(initial);
            Resources.AddAsset("Module/INITIAL", initial);

            GameObject atlas = Root("HeadAtlas");
            atlas.AddComponent<UIAtlas>();
            Resources.AddAsset("rolehead/HeadAtlas", atlas);
            GameObject head = Root("Head");
            head.tag = "Head";
            head.AddComponent<UISprite>().atlas = atlas.GetComponent<UIAtlas>();
            Resources.AddAsset("rolehead/Head", head);

            Resources.AddAsset("Module/MAINMENU", MainMenu());
            Resources.AddAsset("UI/Village", Village());
            Resources.AddAsset("UI/BulletinUI", Bulletin());
            Resources.AddAsset("UI/WarningUI", Warning());
            Resources.AddAsset("UI/ChangeTeamNameUI", ChangeTeamName());

            GameObject reconnect = Root("RECONNECT");
            TReconnectUI treconnect = Builder.Add<TReconnectUI>(reconnect);
            Builder.Wire(Builder.Child<UILabel>(reconnect, "Reconnect").gameObject, treconnect, "OnReconnect");
            Resources.AddAsset("Module/RECONNECT", reconnect);

            // A role's or monster's art, "Monster/<DataID>", for every DataID of the role and monster tables beside the
            // Resources folder: its "RoleSprite" with a blank texture, the "Effect" an enemy shows, and its shadow.
            string tables = System.IO.Path.Combine(Resources.RootPath ?? ".", "..", "data", "T2048", "Release", "Android", "DATA");
            foreach (string table in new[] { "role.tp", "monster.tp" })
            {
                string file = System.IO.Path.Combine(tables, table);
                string text = System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file) : string.Empty;
                foreach (System.Text.RegularExpressions.Match id in System.Text.RegularExpressions.Regex.Matches(text, "<DataID>([^<]+)</DataID>"))
                {
                    Resources.AddAsset("Monster/" + id.Groups[1].Value, Monster(id.Groups[1].Value));
                }
            }

            // The maintenance screen is a static one: no class of the game's, a label.
            GameObject maintain = Root("MAINTAIN");
            Builder.Child<UILabel>(maintain, "Maintain").text = "Under maintenance";
            Resources.AddAsset("Module/MAINTAIN", maintain);
            RegisterBattle();
            RegisterMail();
            RegisterAchievement();
            RegisterOptions();
            RegisterEvent();
            RegisterTeam();
            RegisterGacha();
            RegisterTutorial();
        }

        private static GameObject Monster(string dataID)
        {
            GameObject root = Root(dataID);
            GameObject sprite = Builder.Object(root, "RoleSprite");
            sprite.AddComponent<tk2dSprite>();
            sprite.AddComponent<MeshRenderer>();
            sprite.AddComponent<tk2dSpriteFromTexture>().texture = new Texture2D(256, 256);
            Builder.Object(root, "Effect");
            Builder.Object(root, "Shadow").AddComponent<tk2dSprite>();
            return root;
        }

        // The main menu: the player's figures, its buttons (each e_ButtonType, named by it), the team bar with its three
        // groups, the offer role's head, and the marquee parts that sit on the menu.
        private static GameObject MainMenu()
        {
            GameObject root = Root("MAINMENU");
            TMainMenuUI ui = Builder.Add<TMainMenuUI>(root);
            // The hard mode switch "HardMode" sits in its root; it is its slider's thumb: dragged, then released on it.
            ui.m_HardMode.transform.parent = ui.m_HardModeRoot.transform;
            ui.m_HardMode.m_Slider.thumb = ui.m_HardMode.transform;
            ui.m_HardMode.gameObject.AddComponent<BoxCollider>();
            Button(ui.m_AdvButton, TMainMenuButton.BUTTON_TYPE.ADVENTURE);
            Button(ui.m_GachaButton, TMainMenuButton.BUTTON_TYPE.GACHA);
            Button(ui.m_VillageButton, TMainMenuButton.BUTTON_TYPE.VILLAGE);
            Button(ui.m_OfferRoleButton, TMainMenuButton.BUTTON_TYPE.OFFER_ROLE);
            Button(ui.m_StoreButton, TMainMenuButton.BUTTON_TYPE.STORE);
            Badge(ui.m_StoreButton, TCountNumber.STATUS_TYPE.STORE);
            Badge(ui.m_GachaButton, TCountNumber.STATUS_TYPE.GASHA);
            Button(ui.m_EventButton, TMainMenuButton.BUTTON_TYPE.ACTIVITY);
            Button(ui.m_CompeteButton, TMainMenuButton.BUTTON_TYPE.COMPETE);
            Button(ui.m_BagsButton, TMainMenuButton.BUTTON_TYPE.BACKBAG);
            Button(Builder.Add<TMainMenuButton>(ui.m_Mail), TMainMenuButton.BUTTON_TYPE.MAIL);
            Button(Builder.Add<TMainMenuButton>(ui.m_AssistButton), TMainMenuButton.BUTTON_TYPE.ASSIST);
            Button(Builder.Child<TMainMenuButton>(ui.m_ButtonRoot, "TEAM"), TMainMenuButton.BUTTON_TYPE.TEAM);
            Button(Builder.Child<TMainMenuButton>(ui.m_ButtonRoot, "OPTION"), TMainMenuButton.BUTTON_TYPE.OPTION);

            TTeamHead bar = Builder.Add<TTeamHead>(ui.m_TeamGroup);
            Drop(bar.m_TeamHeadGroup);
            Drop(bar.m_Circles);
            bar.m_TeamHeadGroup = Builder.Children<TTeamHeadGroup>(ui.m_TeamGroup, "TeamHeadGroup", 3);
            for (int i = 0; i < 3; i++)
            {
                bar.m_TeamHeadGroup[i].e_PosType = (TTeamHeadGroup.POS_TYPE)i;
            }
            bar.m_Circles = Builder.Children<UISprite>(ui.m_TeamGroup, "Circle", 5);
            Builder.Add<TPressHeadShowRole>(ui.m_OfferRoleFrame.gameObject);

            Builder.Child<TMarqueeManage>(root, "Marquee");
            TMarqueeUI marquee = Builder.Child<TMarqueeUI>(root, "MarqueeUI");
            Drop(marquee.m_PlayAry);
            marquee.m_PlayAry = Builder.Children<TMarqueeSource>(marquee.gameObject, "MarqueeSource", 3);
            Builder.Child<TNewsboard>(root, "Newsboard");
            return root;
        }

        // A button's badge "Count" (TCountNumber, its sprite and its label): "!" while the back office has a store or gacha bonus.
        private static void Badge(Component button, TCountNumber.STATUS_TYPE type)
        {
            TCountNumber badge = Builder.Child<TCountNumber>(button.gameObject, "Count");
            badge.gameObject.AddComponent<UISprite>();
            badge.e_Type = type;
        }

        // The village: its function buttons, the picture and social centres (their items are their buttons), the banner
        // the code finds as "TopBaner", and the buttons of the village itself.
        private static GameObject Village()
        {
            GameObject root = Root("Village");
            TVillage village = Builder.Add<TVillage>(root);
            village.m_VillageTopBaner.name = "TopBaner";
            ScenarioTopButtons(root);
            foreach (TVillageFunction.FUNCTION_TYPE type in new[] { TVillageFunction.FUNCTION_TYPE.GACHA, TVillageFunction.FUNCTION_TYPE.PICTURE,
                TVillageFunction.FUNCTION_TYPE.SOCIAL, TVillageFunction.FUNCTION_TYPE.STORE, TVillageFunction.FUNCTION_TYPE.EVENT })
            {
                Clickable<TVillageFunction>(village.m_FunctionRoot.gameObject, type.ToString()).e_Function = type;
            }
            village.m_PictureFunction.m_Items = Items(village.m_PictureFunction, TVillageButton.BUTTON_TYPE.HELP, TVillageButton.BUTTON_TYPE.CREDITLIST,
                TVillageButton.BUTTON_TYPE.ACCOUNT_TRANSFER, TVillageButton.BUTTON_TYPE.ROLE_PICTURE, TVillageButton.BUTTON_TYPE.SCENARIO,
                TVillageButton.BUTTON_TYPE.ACHIEVEMENT);
            village.m_SocialFunction.m_Items = Items(village.m_SocialFunction, TVillageButton.BUTTON_TYPE.FRIEND_LIST,
                TVillageButton.BUTTON_TYPE.FRIEND_CHECK, TVillageButton.BUTTON_TYPE.ID_SEARCH, TVillageButton.BUTTON_TYPE.REWARD);
            foreach (TVillageButton.BUTTON_TYPE type in new[] { TVillageButton.BUTTON_TYPE.BACK, TVillageButton.BUTTON_TYPE.BULLETIN,
                TVillageButton.BUTTON_TYPE.OPTION, TVillageButton.BUTTON_TYPE.NAMECHANGE, TVillageButton.BUTTON_TYPE.SORT })
            {
                Clickable<TVillageButton>(root, type.ToString()).e_Button = type;
            }
            return root;
        }

        // The bulletin: its row template (its picture hidden until one loads, and the picture's frame), and the OK button wired to
        // OnCheck.
        private static GameObject Bulletin()
        {
            GameObject root = Root("BulletinUI");
            TBulletinUI bulletin = Builder.Add<TBulletinUI>(root);
            TBulletinUIInfo row = Builder.Add<TBulletinUIInfo>(bulletin.m_Source.gameObject);
            row.m_Img.gameObject.SetActive(false);
            row.m_TextureBG = Builder.Child<UISprite>(row.gameObject, "TextureBG");
            Builder.Wire(Builder.Child<UILabel>(root, "OK").gameObject, bulletin, "OnCheck");
            return root;
        }

        // The warning dialog: its OK and cancel buttons.
        private static GameObject Warning()
        {
            GameObject root = Root("WarningUI");
            TWarningUI warning = Builder.Add<TWarningUI>(root);
            warning.m_ButtonScript.name = "WarningOK";
            warning.m_CancelScript.name = "WarningCancel";
            warning.m_ButtonScript.gameObject.AddComponent<BoxCollider>();
            warning.m_CancelScript.gameObject.AddComponent<BoxCollider>();
            return root;
        }

        // The name change: the input, whose label the confirm button reads, and the confirm and back buttons.
        private static GameObject ChangeTeamName()
        {
            GameObject root = Root("ChangeTeamNameUI");
            TChangeRoleNameUI ui = Builder.Add<TChangeRoleNameUI>(root);
            ui.m_Input.name = "NameInput";
            ui.m_Input.label = Builder.Child<UILabel>(ui.m_Input.gameObject, "Label");
            TChangeTeamNameBtn confirm = Clickable<TChangeTeamNameBtn>(root, "NameConfirm");
            confirm.e_BtnType = TChangeTeamNameBtn.BUTTON_TYPE.CONFIRM_BUTTON;
            confirm.m_Label = ui.m_Input.label;
            Clickable<TChangeTeamNameBtn>(root, "NameBack").e_BtnType = TChangeTeamNameBtn.BUTTON_TYPE.BACK_BUTTON;
            return root;
        }

        // The objects the builder gave an array field, before the prefab sets the array the code indexes.
        internal static void Drop(Component[] items)
        {
            foreach (Component item in items)
            {
                UnityEngine.Object.DestroyImmediate(item.gameObject);
            }
        }

        internal static void Button(TMainMenuButton button, TMainMenuButton.BUTTON_TYPE type)
        {
            button.e_ButtonType = type;
            button.name = type.ToString();
            if (button.GetComponent<Collider>() == null)
            {
                button.gameObject.AddComponent<BoxCollider>();
            }
        }

        // A role head the player holds for its role card: TPressHeadShowRole (the head's own script gives it the role) and a collider.
        internal static void PressHead(GameObject head)
        {
            head.AddComponent<TPressHeadShowRole>();
            if (head.GetComponent<Collider>() == null)
            {
                head.AddComponent<BoxCollider>();
            }
        }

        // A button: a child with T, a sprite (a blank placeholder named as the button) and a collider.
        internal static T Clickable<T>(GameObject parent, string name) where T : Component
        {
            UISprite widget = Builder.Child<UISprite>(parent, name);
            widget.spriteName = name;
            widget.gameObject.AddComponent<BoxCollider>();
            return Builder.Add<T>(widget.gameObject);
        }

        private static UIWidget[] Items(TItemAnimation group, params TVillageButton.BUTTON_TYPE[] types)
        {
            Drop(group.m_Items);
            UIWidget[] items = new UIWidget[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                TVillageButton button = Clickable<TVillageButton>(group.gameObject, types[i].ToString());
                button.e_Button = types[i];
                items[i] = button.GetComponent<UIWidget>();
            }
            return items;
        }

        // TInitialUI with its status label, tips and loading bar.
        private static void InitialUI(GameObject root)
        {
            TInitialUI ui = root.AddComponent<TInitialUI>();
            ui.m_StatusLabel = Widget<UILabel>(root, "Status");

            GameObject tips = new GameObject("Tips");
            tips.transform.parent = root.transform;
            ui.m_Tips = tips.AddComponent<TTips>();
            ui.m_Tips.m_TitleLabel = Widget<UILabel>(tips, "Title");
            ui.m_Tips.m_MessengeLabel = Widget<UILabel>(tips, "Messenge");

            TLoading loading = Widget<UIWidget>(root, "Loading").gameObject.AddComponent<TLoading>();
            loading.m_Root = loading.GetComponent<UIWidget>();
            loading.m_LoadingLabel = Widget<UILabel>(loading.gameObject, "Label");
            loading.m_PercentageLabel = Widget<UILabel>(loading.gameObject, "Percentage");
            loading.m_LoadingBarSlider = Widget<UIWidget>(loading.gameObject, "Bar").gameObject.AddComponent<UISlider>();
            loading.m_Shiny = Widget<UISprite>(loading.gameObject, "Shiny");
            ui.m_Loading = loading;
        }

        // A prefab is not in the scene: its root is made inactive before anything is added, so no
        // Awake runs on it; Instantiate gives active copies.
        internal static GameObject Root(string name)
        {
            GameObject obj = new GameObject(name);
            obj.SetActive(false);
            return obj;
        }

        internal static T Widget<T>(GameObject parent, string name) where T : Component
        {
            GameObject obj = new GameObject(name);
            obj.transform.parent = parent.transform;
            return obj.AddComponent<T>();
        }
    }
}
