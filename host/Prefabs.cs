// The game's host: the engine prefabs the start-up flow loads, made by code with the fields an inspector would set and registered with the engine stand-in's Resources.
using UnityEngine;

namespace T2048Host
{
    public static class Prefabs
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
        private static GameObject Root(string name)
        {
            GameObject obj = new GameObject(name);
            obj.SetActive(false);
            return obj;
        }

        private static T Widget<T>(GameObject parent, string name) where T : Component
        {
            GameObject obj = new GameObject(name);
            obj.transform.parent = parent.transform;
            return obj.AddComponent<T>();
        }
    }
}
