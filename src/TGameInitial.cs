/*
 * Bootstraps the game as a single scene object. On its first Awake it starts the Facebook and
 * AppsFlyer SDKs, creates the game's manager singletons, applies saved audio and notification
 * preferences from PlayerPrefs and registers the ads callbacks, and OnDestroy releases the same
 * singletons. Each frame it drives the player and game manager updates, handles the Escape (system
 * back) key and polls the account status through TBOManager every 300 seconds. Pausing the app or
 * pressing back reschedules local notifications. It also downloads gacha and activity images one
 * at a time, each step starting the next, and stores the decoded textures on per-entry
 * TBOTextureInfo objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

/// <summary>
/// A single instance is kept in s_Instance. Later copies remove this component in Awake, so only
/// the first one runs the setup and the teardown in OnDestroy.
/// </summary>
public class TGameInitial : MonoBehaviour
{
    /// <summary>
    /// Holds one entry per gacha that has at least one image name. Each entry's m_Textures fills in
    /// download order while the chain started by LoadGachaTexture runs.
    /// </summary>
    public List<TBOTextureInfo>     m_GachaTextureList                  = new List<TBOTextureInfo>();
    /// <summary>
    /// Holds activity entries that have at least one image name. Banner images go into the entry's
    /// m_Textures, while images named with "FlyShip" go to m_FlyShipTextureList instead.
    /// </summary>
    public List<TBOTextureInfo>     m_ActivityPromoTextureList          = new List<TBOTextureInfo>();
    public List<TBOTextureInfo>     m_BulletinTextureList               = new List<TBOTextureInfo>();
    /// <summary>
    /// Decoded images whose names contain "FlyShip", gathered from all activity entries in download
    /// order.
    /// </summary>
    public List<Texture>            m_FlyShipTextureList                = new List<Texture>();
    public List<string>             m_TextureIDList                     = new List<string>();

    /// <summary>
    /// Guards the account-status poll. It is false while a request is pending, so Update starts no
    /// second one, and CheckPlayerStatusCallback sets it back to true.
    /// </summary>
    protected bool                  m_IsCanChecking                     = true;

    public  const int               PAUSE_RECONNECT_TIME                = 30;       //與Server重連需間隔時間

    public enum RECONNECT_TYPE
    {
        NONE,               //無此類型
        CHECK_NETWORK,      //網路連線
        RECONNECT,          //重新連線
        MAX,
    }
    protected RECONNECT_TYPE        e_ReconnectType;            //重連類型

    /// <summary>
    /// Set by the first Awake and cleared by that object's OnDestroy, so it is null before Awake
    /// and after teardown.
    /// </summary>
    protected static TGameInitial   s_Instance                   = null;
    public static TGameInitial      Instance                     { get { return s_Instance;     } }

    /// <summary>
    /// Filled lazily by GetHeadAtlas and GetLowHeadAtlas from tagged scene objects and kept for the
    /// rest of the run.
    /// </summary>
    public static UIAtlas           s_HeadAtlas                  = null;
    public static UIAtlas           s_LowHeadAtlas               = null;
    /// <summary>
    /// Set to true in OnApplicationQuit and reset to false by Awake.
    /// </summary>
    public static bool              s_IsQuit                     = false;
    /// <summary>
    /// Both the gacha and the activity download chains share this buffer. Each step clears it
    /// before fetching, so a failed download does not leave the previous image's bytes to be
    /// decoded again.
    /// </summary>
    protected byte[]                m_ByteAry                    = null;                                 //圖片Byte陣列
    protected int                   m_GachaIndex                 = 0;                                    //扭蛋圖片Index
    protected int                   m_GachaTextureIndex          = 0;                                    //扭蛋圖片Index
    protected int                   m_Index                      = 0;                                    //圖片Index
    protected int                   m_InfoIndex                  = 0;                                    //資訊Index(大的迴圈Index)
    /// <summary>
    /// Wall-clock DateTime ticks (100 ns units) captured when the app is paused.
    /// </summary>
    protected long                  m_PauseTime                  = 0;                                    //離開暫停時間
    /// <summary>
    /// Success flag of the latest activity or FlyShip download. SetTextureGetIndex resets it before
    /// each step.
    /// </summary>
    protected bool                  m_IsTextureOK                = false;                                //UIAtlas是否建立完成
    /// <summary>
    /// Success flag of the latest gacha download. SetGachaIndex resets it before each step.
    /// </summary>
    protected bool                  m_IsGachTexturOK             = false;                                //UIAtlas是否建立完成
    /// <summary>
    /// Holds the Time.time of the last status check, or of Awake. Update compares the elapsed
    /// seconds against PLAYERSTATUS_CHECK_TIME.
    /// </summary>
    protected float                 m_PlayerStatusCheckTime      = 0f;                                   //帳號確認時間
    private const float             PLAYERSTATUS_CHECK_TIME      = 300f;                                 //確認帳號狀態時間間格

    private static Facebook.Unity.InitDelegate hf;
    /// <summary>
    /// Only the first instance does the setup. TGoogleAppleStore.Instance.Initial and
    /// TLocalNotifications.Instance.Initial further down rely on the Create calls made earlier in
    /// this method.
    /// </summary>
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;

            //Facebook check
            if ( Facebook.Unity.FB.IsInitialized)
            {
                // If the Facebook SDK is not ready yet, ActivateApp is deferred to the Init
                // callback so that it runs on an initialised SDK.
                Facebook.Unity.FB.ActivateApp();
            }
            else
            {
                Facebook.Unity.FB.Init(() => {
                    Facebook.Unity.FB.ActivateApp();
                });
            }
            
            //AppsFlyer
            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            TDebug.Warning("AppsFlyer Key set");
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.setIsDebug(true);
            // The string arguments name the scene object and its methods that receive the in-app
            // validation and conversion-data results.
            AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
            AppsFlyer.trackAppLaunch();
            TDebug.Warning("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());

            //初始化
            TGameManager.Create();
            TPlayer.Create();
            TBattlePrepareAgent.Create();
            TGoogleAppleStore.Create();
            TLocalNotifications.Create();
            TBreakLineProcess.Create();
            //讀取遊戲環境設定檔
            if (PlayerPrefs.GetInt("Music", 1) == 1)
            {
                // The "Music" key defaults to 1, so a first launch with nothing saved starts with
                // music on, subject to the volume check below.
                TGameSetting.s_IsMusicOn            = true;
                TAudioManager.Instance.IsBGMMute    = false;            
            }
            else
            {
                TGameSetting.s_IsMusicOn            = false;
                TAudioManager.Instance.IsBGMMute    = true;
            }
            // The saved volume is applied after the Music on/off flag: a volume of 0 mutes music
            // even if "Music" is 1; above 0 the flag stands.
            TAudioManager.Instance.BGMVolume        = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
            // With Music=0, a non-zero volume such as the default 0.5 does not unmute. Music plays
            // only when the flag is on and the volume is above 0.
            if (TAudioManager.Instance.BGMVolume > 0f && TGameSetting.s_IsMusicOn)
            {
                TGameSetting.s_IsMusicOn            = true;
                TAudioManager.Instance.IsBGMMute    = false;
            }
            else 
            {
                TGameSetting.s_IsMusicOn            = false;
                TAudioManager.Instance.IsBGMMute    = true;
            }

            // "Sound" defaults to 1 like "Music", but the saved SoundVolume defaults to 1 instead
            // of 0.5.
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                TGameSetting.s_IsSoundOn           = true;
                TAudioManager.Instance.IsSEMute    = false;
            }
            else
            {
                TGameSetting.s_IsSoundOn           = false;
                TAudioManager.Instance.IsSEMute    = true;
            }
            // Same rule as music: a sound-effect volume of 0 mutes, above 0 the "Sound" flag stands.
            TAudioManager.Instance.SEVolume        = PlayerPrefs.GetFloat("SoundVolume", 1f);
            if (TAudioManager.Instance.SEVolume > 0f && TGameSetting.s_IsSoundOn)
            {
                TGameSetting.s_IsSoundOn           = true;
                TAudioManager.Instance.IsSEMute    = false;
            }
            else
            {
                TGameSetting.s_IsSoundOn           = false;
                TAudioManager.Instance.IsSEMute    = true;
            }

            // Missing keys read as 1, so push notifications and battle prompts both default to on.
            if (PlayerPrefs.GetInt("PushNotification", 1) == 1)
            {
                TGameSetting.s_IsPushNotification  = true;
            }
            else
            {
                TGameSetting.s_IsPushNotification  = false;
            }

            if (PlayerPrefs.GetInt("BattlePrompt", 1) == 1)
            {
                TGameSetting.s_IsBattlePrompt  = true;
            }
            else
            {
                TGameSetting.s_IsBattlePrompt  = false;
            }
            
            // Stores the persistent data path in TGlobal so other code can read it there.
            TGlobal.s_DataPath              = Application.persistentDataPath;

            TGoogleAppleStore.Instance.Initial();
            s_IsQuit                        = false;
            Application.runInBackground     = true;
            // Routes the three ads outcomes to the callbacks at the end of this class.
            TAds.Instance.RegisterAdsAction(AdsFinishedCallback, AdsSkipedCallback, AdsFailedCallback);
            // Starting the timer here delays the first account-status poll until 300 seconds after
            // startup.
            m_PlayerStatusCheckTime         = Time.time;
            TLocalNotifications.Instance.Initial();
            // Only one touch is reported, so UI and gameplay see single-finger input.
            Input.multiTouchEnabled         = false;
        }
        else
            Destroy(this);
    }

    /// <summary>
    /// Picks the atlas by rarity: values below 3 use the low head atlas and 3 or above the normal
    /// one. For example, 2 gives the low atlas and 3 the normal one.
    /// </summary>
    public static UIAtlas GetHeadAtlas(int iRare)
    {
        if (iRare < 3)
        {
            return GetLowHeadAtlas();
        }
        return GetHeadAtlas();
    }

    /// <summary>
    /// Finds the object tagged "Head", keeps its sprite's atlas in s_HeadAtlas and destroys that
    /// object, so later calls return the cached atlas. If no tagged object or sprite is found, null
    /// is returned and the search runs again on the next call.
    /// </summary>
    protected static UIAtlas GetHeadAtlas()
    {
        if (s_HeadAtlas == null)
        {
            
            GameObject _HeadObj = GameObject.FindGameObjectWithTag("Head");
            if(_HeadObj != null)
            {
                UISprite _HeadSprite = _HeadObj.GetComponent<UISprite>();
                if (_HeadSprite != null)
                {
                    s_HeadAtlas = new UIAtlas();
                    s_HeadAtlas = _HeadSprite.atlas;
                    Destroy(_HeadSprite.gameObject);
                }
            }

        }
        return s_HeadAtlas;
    }

    /// <summary>
    /// Uses the same lazy lookup with the "LowHead" tag, but the source object is left in the
    /// scene.
    /// </summary>
    protected static UIAtlas GetLowHeadAtlas()
    {
        if (s_LowHeadAtlas == null)
        {
            GameObject _LowHeadObj = GameObject.FindGameObjectWithTag("LowHead");
            if (_LowHeadObj != null)
            {
                UISprite _HeadSprite = _LowHeadObj.GetComponent<UISprite>();
                if (_HeadSprite != null)
                {
                    s_LowHeadAtlas = _HeadSprite.atlas;
                }
            }
        }
        return s_LowHeadAtlas;
    }

    /// <summary>
    /// Teardown runs only for the registered instance and mirrors Awake's Create calls, so
    /// destroying a duplicate skips it. The lists are set to null afterwards, so the download
    /// methods must not run on this object after OnDestroy.
    /// </summary>
    void OnDestroy()
    {        
        if (s_Instance == this)
        {
            s_Instance = null;
            TGameManager.Release();
            TPlayer.Release();
            TBattlePrepareAgent.Release();
            TGoogleAppleStore.Release();
            TLocalNotifications.Release();
            TBreakLineProcess.Release();

            m_GachaTextureList.Clear();
            m_GachaTextureList = null;

            m_FlyShipTextureList.Clear();
            m_FlyShipTextureList = null;

            m_ActivityPromoTextureList.Clear();
            m_ActivityPromoTextureList = null;
        }
    }   

    /// <summary>
    /// TPlayer and TGameManager are ticked from here every frame, so their updates stop when this
    /// object is gone.
    /// </summary>
    void Update()
    {
        TPlayer.Instance.Update();
        TGameManager.Instance.Update();
        //按系統上的返回鍵的反應
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key does nothing until the tutorial is finished.
            if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
            {
                return;
            }

            //跳出確認離開遊戲
            TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"), TLocalizationSystem.Instance.GetText("BATTLE_EXIT_MSG"), TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.QUIT, TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);

            //推播通知
            if (TStoreItem.s_IsCanBuy && TGameSetting.s_IsPushNotification)
            {
                //取消所有推播
                TLocalNotifications.Instance.CancelAllLocalNotifications();
                //推播三天內回歸
                TLocalNotifications.Instance.NotificationsThreeDaysComeBack();
                //體力回滿推播
                if (TLocalNotifications.Instance.IsRecoverEnergy())
                {
                    TLocalNotifications.Instance.NotificationsRecoverEnergy();
                }

                //任務設定推播
                if (TLocalNotifications.Instance.IsMissionStart())
                {
                    TLocalNotifications.Instance.NotificationsMissionStart();
                }
            }
        }

        #region 檢查帳號狀態
        // Polls only while the status reads 0 and no request is pending. While the status stays
        // non-zero, this condition fails and no further polls start.
        if (m_IsCanChecking && TBOManager.Instance.GetPlayerAccuntStatus() == 0 && (Time.time - m_PlayerStatusCheckTime) >= PLAYERSTATUS_CHECK_TIME)
        {
            m_IsCanChecking = false;
            // m_IsCanChecking is cleared first, so frames spent inside the coroutine start no
            // extra requests. The callback re-enables polling and restarts the 300-second timer.
            StartCoroutine(TBOManager.Instance.GetPlayerStatus(CheckPlayerStatusCallback, TBOManager.Instance.m_GameName, TBOManager.Instance.m_PublishCode, TBOManager.Instance.GetPlayerID()));
        }
        #endregion
    }

    /// <summary>
    /// Runs when the status request ends and re-arms polling. If the account status is non-zero, it
    /// disconnects the server client when one exists and shows a warning that includes the player's
    /// ID.
    /// </summary>
    protected void CheckPlayerStatusCallback()
    {
        m_IsCanChecking = true;
        m_PlayerStatusCheckTime = Time.time;
        if (TBOManager.Instance.GetPlayerAccuntStatus() != 0 && TConnectServer.Instance != null && TConnectServer.Instance.Client != null)
        {
            TConnectServer.Instance.Client.Disconnect();
            TMaskUI.Instance.EnableWarningUI("帳號異常", "帳號發生異常狀況，請聯繫客服人員\n\n您的ID：" + TBOManager.Instance.GetPlayerID() + "\n\n客服聯繫方式：service@helpdesk.example", TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.ACCUNT_STATUS_ERROR, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
        }
    }

    /// <summary>
    /// On pause it records the time and reschedules notifications the same way as the back key. On
    /// resume it cancels the pending ones so they do not fire while the game is open. Both branches
    /// need TStoreItem.s_IsCanBuy, and scheduling also needs push notifications to be enabled.
    /// </summary>
    void OnApplicationPause(bool iIsPause)
    {
        if (iIsPause)
        {
            TDebug.Log("[OnApplicationPause] : true");
            m_PauseTime = System.DateTime.Now.Ticks;
            //推播通知
            if (TStoreItem.s_IsCanBuy && TGameSetting.s_IsPushNotification)
            {
                //取消所有推播
                TLocalNotifications.Instance.CancelAllLocalNotifications();
                //推播三天內回歸
                TLocalNotifications.Instance.NotificationsThreeDaysComeBack();
                //體力回滿推播
                if (TLocalNotifications.Instance.IsRecoverEnergy())
                {
                    TLocalNotifications.Instance.NotificationsRecoverEnergy();
                }

                //任務設定推播
                if (TLocalNotifications.Instance.IsMissionStart())
                {
                    TLocalNotifications.Instance.NotificationsMissionStart();
                }
            }
        }
        else
        {
            TDebug.Log("[OnApplicationPause] : false");

            if (!TStoreItem.s_IsCanBuy)
            {
                return;
            }

            //取消所有推播
            TLocalNotifications.Instance.CancelAllLocalNotifications();
        }
    }

    /// <summary>
    /// Only flags the quit; the singleton teardown happens in OnDestroy.
    /// </summary>
    void OnApplicationQuit()
    {
        TDebug.Log("[OnApplicationQuit]");
        s_IsQuit = true;
    }

    void OnApplicationFocus(bool iFocus)
    {
        if (iFocus)
        {
            TDebug.Log("OnApplicationFocus : true");
        }
        else
        {
            TDebug.Log("OnApplicationFocus : false");
        }
    }

    #region 下載圖片
    //扭蛋圖片
    public void LoadGachaTexture()
    {
        // Rebuilds m_GachaTextureList from TBOManager's gacha data and starts the image chain. A
        // null or empty list leaves the previous entries and textures untouched.
        List<TGashaponInfo> _GachaList = TBOManager.Instance.GetGashapon();
        m_GachaTextureIndex = 0;
        m_GachaIndex = 0;
        if (_GachaList != null && _GachaList.Count != 0)
        {
            m_GachaTextureList.Clear();
            for (int i = 0; i < _GachaList.Count; i++)
            {
                TBOTextureInfo _Info = new TBOTextureInfo();
                if (_Info == null)
                {
                    continue;
                }

                //BO 回傳的資料有問題，因此做此防呆
                if (_GachaList[i].buff_id == null || _GachaList[i].buff_id.Count == 0)
                {
                    // An entry without a buff id still loads, with an empty m_ID.
                    _Info.m_ID = string.Empty;
                }
                else
                {
                    _Info.m_ID          = _GachaList[i].buff_id[0].m_ID;
                }
                
                _Info.m_Title           = _GachaList[i].title;
                _Info.m_ToTime          = _GachaList[i].to_date;
                _Info.m_Gasha_type      = _GachaList[i].gasha_type;

                // For example, "a/b//c" splits into a, b, an empty part and c. The empty part is
                // skipped, which leaves three image names.
                string[] _s = _GachaList[i].img.Split('/');
                foreach (string s in _s)
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }
                    _Info.m_Imgs.Add(s);
                }

                // Dropping entries that have no image names keeps every list entry non-empty,
                // which SetGachaIndex relies on when it indexes m_Imgs.
                if (_Info.m_Imgs.Count != 0)
                {
                    m_GachaTextureList.Add(_Info);
                }
            }

            if (m_GachaTextureList.Count != 0)
            {
                SetGachaIndex();
            }
        }
    }

    /// <summary>
    /// Picks the next (entry, image) pair and starts its download, and GetGachaTexturE calls it
    /// again after each success. With entries of 2 and 1 images the order is (0,0), (0,1), then
    /// index 2 passes entry 0 and moves to (1,0). After that, entry index 2 passes the end of the
    /// list and the chain ends.
    /// </summary>
    protected void SetGachaIndex()
    {
        m_IsGachTexturOK = false;
        if (m_ByteAry != null)
        {
            Array.Clear(m_ByteAry, 0, m_ByteAry.Length);
            m_ByteAry = null;
        }

        // Rolls over to the next entry only after the current entry's last image. It moves one
        // entry at a time, so each entry needs at least one image.
        if (m_GachaTextureIndex > m_GachaTextureList[m_GachaIndex].m_Imgs.Count - 1)
        {
            m_GachaTextureIndex = 0;
            m_GachaIndex++;
        }

        if (m_GachaIndex > m_GachaTextureList.Count - 1)
        {
            
            return;
        }

        StartCoroutine(GetGachaTexturE(m_GachaTextureList[m_GachaIndex].m_Imgs[m_GachaTextureIndex]));
    }

    /// <summary>
    /// Waits for the download, then decodes the bytes into a new Texture2D; LoadImage replaces the
    /// 1x1 size with the image's own. It adds the texture to the current entry and then advances
    /// the chain.
    /// </summary>
    IEnumerator GetGachaTexturE(string iImgID)
    {
        if (m_ByteAry != null)
        {
            Array.Clear(m_ByteAry, 0, m_ByteAry.Length);
            m_ByteAry = null;
        }

        yield return StartCoroutine(LoadGachaTexturE(iImgID));
        // Only a successful download advances the chain. After an error, the remaining images are
        // not requested.
        if (m_IsGachTexturOK && m_ByteAry != null)
        {
            Texture2D _Texture2D = new Texture2D(1, 1);
            _Texture2D.LoadImage(m_ByteAry);
            m_GachaTextureList[m_GachaIndex].m_Textures.Add(_Texture2D);
            m_GachaTextureIndex++;
            SetGachaIndex();
        }
    }
    
    /// <summary>
    /// Requests m_Img_URL followed directly by the file name, with no separator added.
    /// </summary>
    IEnumerator LoadGachaTexturE(string iFileName)
    {
        if (string.IsNullOrEmpty(iFileName))
        {
            yield return null;
        }

        string _URL = TBOManager.Instance.m_Img_URL;
        _URL += iFileName;
        WWW _WWW = new WWW(_URL);
        yield return _WWW;
        // On error, m_ByteAry and the flag keep the values the caller left: null and false.
        if (string.IsNullOrEmpty(_WWW.error))
        {
            m_ByteAry = _WWW.bytes;
            m_IsGachTexturOK = true;
        }
    }

    //活動/飛點廣告圖片
    public void LoadActivityTexture()
    {
        // Follows the same flow as LoadGachaTexture, but over activity data, and images named with
        // "FlyShip" are collected separately while they download.
        List<TActivityInfo> Info = TBOManager.Instance.GetActivity();
        m_IsTextureOK = false;
        m_Index = 0;
        m_InfoIndex = 0;
        if (Info != null && Info.Count != 0)
        {
            m_ActivityPromoTextureList.Clear();
            for (int i = 0; i < Info.Count; i++)
            {
                TBOTextureInfo _Info = new TBOTextureInfo();
                if (_Info == null)
                {
                    continue;
                }

                //BO 回傳的資料有問題，因此做此防呆
                if (Info[i].xml_id == null || Info[i].xml_id.Count == 0)
                {
                    _Info.m_ID = string.Empty;
                }
                else
                {
                    // The first xml_id entry supplies the ID; when that list is missing or empty,
                    // m_ID is set to an empty string.
                    _Info.m_ID = Info[i].xml_id[0].id;
                }
                
                _Info.m_Title = Info[i].title;
                _Info.m_ToTime = Info[i].to_date;

                string[] _s = Info[i].img.Split('/');
                foreach (string s in _s)
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }
                    _Info.m_Imgs.Add(s);
                }

                // As with gacha entries, only entries with at least one image name are kept, so
                // SetTextureGetIndex can index m_Imgs.
                if (_Info.m_Imgs.Count != 0)
                {
                    m_ActivityPromoTextureList.Add(_Info);
                }
            }

            if (m_ActivityPromoTextureList.Count != 0)
            {
                SetTextureGetIndex();
            }
        }
    }

    /// <summary>
    /// Unlike SetGachaIndex, this advances m_Index right after starting the download, so the call
    /// back here already points at the next image. GetActivityTexture reads m_InfoIndex when the
    /// download completes, and it is still the current entry because the rollover only happens in
    /// the next call.
    /// </summary>
    protected void SetTextureGetIndex()
    {        
        m_IsTextureOK = false;
        if (m_ByteAry != null)
        {
            Array.Clear(m_ByteAry, 0, m_ByteAry.Length);
            m_ByteAry = null;
        }

        // With entries of 1 and 2 images, the first call starts (0,0) and sets m_Index to 1. The
        // next call sees 1 > 0 and starts (1,0), then (1,1). After that, m_Index 2 > 1 moves
        // m_InfoIndex to 2 and the chain ends.
        if (m_Index > m_ActivityPromoTextureList[m_InfoIndex].m_Imgs.Count - 1)
        {
            m_Index = 0;
            m_InfoIndex++;
        }

        if (m_InfoIndex > m_ActivityPromoTextureList.Count - 1)
        {

            return;
        }

        StartCoroutine(GetActivityTexture(m_ActivityPromoTextureList[m_InfoIndex].m_Imgs[m_Index]));
        m_Index++;
    }

    /// <summary>
    /// Routes by name: names containing "FlyShip" are stored in m_FlyShipTextureList, and all other
    /// names go to the current entry's m_Textures.
    /// </summary>
    IEnumerator GetActivityTexture(string iImgID)
    {     
        if (string.IsNullOrEmpty(iImgID))
        {
            yield return null;
        }
        //飛點
        if (iImgID.Contains("FlyShip"))
        {
            yield return StartCoroutine(LoadFlyShipTexture(iImgID));
            // The FlyShip branch advances whenever the flag is set, even without bytes, while the
            // banner branch needs both the flag and the bytes.
            if (m_IsTextureOK)
            {
                if (m_ByteAry != null)
                {
                    Texture2D _Texture2D = new Texture2D(1, 1);
                    _Texture2D.LoadImage(m_ByteAry);
                    m_FlyShipTextureList.Add(_Texture2D);
                }
                SetTextureGetIndex();
            }
            
        }
        else //EventBanner
        {
            yield return StartCoroutine(LoadActivityTexturE(iImgID));
            if (m_IsTextureOK && m_ByteAry != null)
            {
                Texture2D _Texture2D = new Texture2D(1, 1);
                _Texture2D.LoadImage(m_ByteAry);
                m_ActivityPromoTextureList[m_InfoIndex].m_Textures.Add(_Texture2D);
                SetTextureGetIndex();
            }
        }
    }

    /// <summary>
    /// Performs the same request as LoadGachaTexturE, but reports success through m_IsTextureOK.
    /// </summary>
    IEnumerator LoadActivityTexturE(string iFiles)
    {
        if (!iFiles.Contains("EventBanner"))
        {
            yield return null;
        }
        string _URL = TBOManager.Instance.m_Img_URL;
        _URL += iFiles;
        WWW _WWW = new WWW(_URL);
        yield return _WWW;
        if (string.IsNullOrEmpty(_WWW.error))
        {
            m_ByteAry = _WWW.bytes;
            m_IsTextureOK = true;
        }
    }

    /// <summary>
    /// The FlyShip counterpart of LoadActivityTexturE, which also reports through m_IsTextureOK and
    /// m_ByteAry.
    /// </summary>
    IEnumerator LoadFlyShipTexture(string iFiles)
    {
        if (!iFiles.Contains("FlyShip"))
        {
            yield return null;
        }

        string _URL = TBOManager.Instance.m_Img_URL;
        _URL += iFiles;
        WWW _WWW = new WWW(_URL);
        yield return _WWW;
        if (string.IsNullOrEmpty(_WWW.error))
        {
            m_ByteAry = _WWW.bytes;
            m_IsTextureOK = true;
        }
    }
    #endregion

    /// <summary>
    /// Disconnects first and then starts TConnectServer's network-stability check. Unlike
    /// CheckPlayerStatusCallback there is no null check, so TConnectServer.Instance and its Client
    /// must exist.
    /// </summary>
    public void AutoReconnect()
    {
        TConnectServer.Instance.Client.Disconnect();
        TConnectServer.Instance.StartCheckNetworkStable();
    }

    //以下廣告是回報狀態
    public void AdsFinishedCallback()
    {
        // Each ads callback marks that an ads reply is awaited and resets TSSend_Ads' receive flag
        // and reward type to MAX. It then sends the outcome through TCSend_Ads when
        // TAdsCheckUI.se_AdsType is RESULT, or through TCSend_AdsGameOver when it is BATTLE. Any
        // other type sends nothing, but the waiting flag is still set.
        TGlobal.s_IsWaitAds = true;
        TSSend_Ads.s_IsReceive = false;
        TSSend_Ads.s_AdsRewardType = TGlobalEnum.ADS_REWARD_TYPE.MAX;
        if (TAdsCheckUI.se_AdsType == TAdsCheckUI.ADS_REWARD_TYPE.RESULT)
        {
            TConnectServer.Instance.SendAction(new TCSend_Ads(TGlobalEnum.ADS_TYPE.FINISH));
        }
        else if (TAdsCheckUI.se_AdsType == TAdsCheckUI.ADS_REWARD_TYPE.BATTLE)
        {
            TConnectServer.Instance.SendAction(new TCSend_AdsGameOver(TGlobalEnum.ADS_TYPE.FINISH));
        }

    }

    /// <summary>
    /// Reports SKIP in the same way as AdsFinishedCallback.
    /// </summary>
    public void AdsSkipedCallback()
    {
        TGlobal.s_IsWaitAds = true;
        TSSend_Ads.s_IsReceive = false;
        TSSend_Ads.s_AdsRewardType = TGlobalEnum.ADS_REWARD_TYPE.MAX;
        if (TAdsCheckUI.se_AdsType == TAdsCheckUI.ADS_REWARD_TYPE.RESULT)
        {
            TConnectServer.Instance.SendAction(new TCSend_Ads(TGlobalEnum.ADS_TYPE.SKIP));
        }
        else if (TAdsCheckUI.se_AdsType == TAdsCheckUI.ADS_REWARD_TYPE.BATTLE)
        {
            TConnectServer.Instance.SendAction(new TCSend_AdsGameOver(TGlobalEnum.ADS_TYPE.SKIP));
        }

    }

    /// <summary>
    /// Reports FAIL in the same way as AdsFinishedCallback.
    /// </summary>
    public void AdsFailedCallback()
    {
        TGlobal.s_IsWaitAds = true;
        TSSend_Ads.s_IsReceive = false;
        TSSend_Ads.s_AdsRewardType = TGlobalEnum.ADS_REWARD_TYPE.MAX;
        if (TAdsCheckUI.se_AdsType == TAdsCheckUI.ADS_REWARD_TYPE.RESULT)
        {
            TConnectServer.Instance.SendAction(new TCSend_Ads(TGlobalEnum.ADS_TYPE.FAIL));
        }
        else if (TAdsCheckUI.se_AdsType == TAdsCheckUI.ADS_REWARD_TYPE.BATTLE)
        {
            TConnectServer.Instance.SendAction(new TCSend_AdsGameOver(TGlobalEnum.ADS_TYPE.FAIL));
        }

    }

}
