// The game's host: the first scene, made by code as the Unity scene would hold it — TSystem with its children, and the managers the start-up flow reaches through their Instance.
using System;
using UnityEngine;

namespace T2048Host
{
    public static class FirstScene
    {
        // Engine settings first, then the managers (awake in this order, TGameInitial last), then
        // TSystem, which starts the module system and the first module.
        public static void Build(HostSettings settings)
        {
            if (settings.ResourcesPath != null)
            {
                Resources.RootPath = settings.ResourcesPath;
            }
            if (settings.PersistentDataPath != null)
            {
                Application.persistentDataPath = settings.PersistentDataPath;
            }
            if (settings.DeviceId != null)
            {
                SystemInfo.deviceUniqueIdentifier = settings.DeviceId;
            }
            Application.version = settings.Version;
            WebCamTexture.ImageFile = settings.CameraImage;
            UnityEngine.Random.InitState(settings.Seed);
            Prefabs.Register();

            GameObject managers = new GameObject("Managers");
            managers.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(managers);

            TConnectServer connect = managers.AddComponent<TConnectServer>();
            connect.m_GameName = settings.GameName;
            connect.m_CoreName = settings.GameName;

            TBOManager bo = managers.AddComponent<TBOManager>();
            bo.m_BO_Release_URL = settings.BackOfficeUrl;
            bo.m_BO_Test_URL = settings.BackOfficeUrl;
            bo.m_BO_PHP = string.Empty;
            bo.m_GameName = settings.GameName;
            bo.m_PublishCode = settings.PublishCode;
            bo.m_Img_URL = settings.BackOfficeUrl.TrimEnd('/') + "/img/";

            TDownloadManager download = managers.AddComponent<TDownloadManager>();
            download.m_ListFilename = "filelist.xml";
            download.m_LocalizationListFileName = "localizationlist.xml";

            TSavedDataManager saved = managers.AddComponent<TSavedDataManager>();
            saved.m_Filename = "SavedData.xml";

            TAudioManager audio = managers.AddComponent<TAudioManager>();
            GameObject audioData = new GameObject("AudioData");
            audioData.transform.parent = managers.transform;
            for (int i = 0; i < (int)TGlobalEnum.SOUND_TYPE.MAX; i++)
            {
                new GameObject(((TGlobalEnum.SOUND_TYPE)i).ToString()).transform.parent = audioData.transform;
            }

            managers.AddComponent<TAds>();
            // The store's products as the inspector and the billing plug-in's settings name them: one by IAP_TYPE, with its title,
            // description and price.
            TInAppPurchase iap = managers.AddComponent<TInAppPurchase>();
            string[] prices = { "$0.99", "$1.99", "$2.99", "$4.99", "$7.99", "$14.99", "$24.99", "$49.99", "$74.99" };
            iap.m_ProductIDs = new string[(int)TGlobalEnum.IAP_TYPE.MAX];
            for (int i = 0; i < iap.m_ProductIDs.Length; i++)
            {
                iap.m_ProductIDs[i] = "t2048.gems." + (i + 1);
                UltimateMobileSettings.Instance.InAppProducts.Add(new UM_InAppProduct { AndroidId = iap.m_ProductIDs[i], IOSId = iap.m_ProductIDs[i],
                    IsConsumable = true, Title = "Gem pack " + (i + 1), Description = "Gem pack " + (i + 1), LocalizedPrice = prices[i], ActualPrice = prices[i] });
            }
            managers.AddComponent<TBattleTimeMachine>();
            TFormula formula = managers.AddComponent<TFormula>();
            formula.m_NumberType = TGlobalEnum.NUMBER_TYPE.NUMBER_256;
            // A merged heart heals by its own number (one value per NUMBER_TYPE, 2 ... 2048).
            formula.m_HeartHeal = (int[])TGlobal.s_NumberArray.Clone();
            // The mask UI with the synchronize overlay it finds among its children.
            GameObject mask = new GameObject("MaskUI");
            mask.transform.parent = managers.transform;
            GameObject synchronize = new GameObject("SynchronizeUI");
            synchronize.transform.parent = mask.transform;
            synchronize.AddComponent<TSynchronizeUI>().m_Panel = synchronize.AddComponent<UIPanel>();
            mask.AddComponent<TMaskUI>();
            managers.AddComponent<TGameInitial>();

            GameObject system = new GameObject("TSystem");
            system.SetActive(false);
            GameObject systemUI = new GameObject("SystemUI");
            systemUI.transform.parent = system.transform;
            systemUI.AddComponent<Camera>();
            systemUI.AddComponent<UICamera>();
            GameObject gameUI = new GameObject("GameUISystem");
            gameUI.transform.parent = system.transform;
            gameUI.AddComponent<TGameUISystem>();
            // The copyright line under the system UI, the helpers the screens reach through their Instance, and the
            // game UI's camera.
            TCopyRightSystem copyRight = Builder.Child<TCopyRightSystem>(system, "CopyRight");
            copyRight.m_CopyRightText.text = "(c) All rights reserved.";
            Builder.Child<TInsertPicToLabel>(gameUI, "InsertPicToLabel").m_Atlas = Builder.Child<UIAtlas>(gameUI, "SymbolAtlas");
            Builder.Child<TRoleShow>(gameUI, "RoleShow");
            if (settings.Debug)
            {
                Prefabs.DebugSystem(system);
            }

            TSystem tsystem = system.AddComponent<TSystem>();
            tsystem.m_FirstModuleID = settings.FirstModule;
            tsystem.m_IsDebug = settings.Debug;
            tsystem.m_VersionCode = settings.Version;
            tsystem.m_TargetResolution = new Vector2(Screen.width, Screen.height);
            tsystem.m_TargetFPS = 30;
            tsystem.m_iOSExamineCode = string.Empty;
            tsystem.m_iOSExamineServerIP = string.Empty;
            tsystem.m_iOSExamineFileServerIP = string.Empty;
            tsystem.m_GameUICamera = systemUI.GetComponent<Camera>();

            managers.SetActive(true);
            system.SetActive(true);
            Debug.Log("[T2048Host] first scene made: back office " + bo.FinalURL + ", game " + settings.GameName + ", version " + settings.Version);
        }
    }
}
