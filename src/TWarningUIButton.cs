/*
 * Carries out the action of a warning-dialog button according to its BUTTON_TYPE, which
 * TWarningUI.FadeIn sets. Clicks are ignored while TMaskUI.s_IsCanInput is false. Otherwise the
 * action for the type runs, the warning mask is disabled, the account-transfer input lock is
 * released if that UI exists, and a confirm sound plays. Actions include reconnecting or
 * reinitialising the game, quitting, opening the store or mail, battle resume or give-up, and
 * recording control.
 */
using Holoville.HOTween;
using UnityEngine;

public class TWarningUIButton : MonoBehaviour
{
    /// <summary>
    /// These are the dialog button actions, with the trailing comments describing each one. MAX is
    /// the cancel-type default in TWarningUI.FadeIn and falls through to the default case.
    /// </summary>
    public enum BUTTON_TYPE
    {
        NONE = 0,                                    //無特殊功能
        VERSION_UPDATE,                              //版本更新         
        SERVER_CONNECT_ERROR,                        //連線到平台失敗
        RECONNECT,                                   //重新連線到遊戲 
        EVOLUTION_CHECK,                             //進化提示
        CANCEL,                                      //關閉聊票按鈕
        POWERUP_CHECK,                               //強化提示
        DISCONNECTED,                                //斷線.重建場景  
        BUY_GEM,                                     //單鑽不足, 導到鑽石購買分頁
        TO_MAIL,                                     //到郵件
        QUIT,                                        //結束遊戲   
        ACCOUNT_TRANSFER_SET,                        //轉移帳號.設定資料  
        ACCOUNT_TRANSFER_OK,                         //轉移帳號.接入 
        ACCOUNT_TRANSFER_CHANGE,                     //轉移帳號.轉換
        BATTLEU_CONTINUE,                            //戰鬥中離開接續
        BATTLEU_CLEAR,                               //戰鬥中離開刪除
        BATTLE_RESTART,                              //遊城戰鬥放棄陣亡
        ACCUNT_STATUS_ERROR,                         //帳戶狀態異常
        REDEEM_CODE,                                 //兌換代碼
        RANK_EXCHANGE,                               //排行榜兌換
        GAME_ACCUNT_EXCHANGE_CHECK,                  //遊戲帳號實名認證.地區符合
        GAME_ACCUNT_EXCHANGE_CANCEL,                 //遊戲帳號實名認證.地區不符合
        ADS_CHECK_UI,
        RECORD_CHECK,                                //錄影.
        RECORD_STOP,                                 //錄影.停止
        RECORD_RESUME,                               //錄影.繼續/暫停
        MAIL_CHECK,                                 //讀取郵件確認
        GACHA_CHECK,                                //抽卡確認
        GACHA_CANCEL,                               //抽卡取消
        ASSIST_USEGEM_CHECK,                        //出招使用鑽石確認
        MAX
    }

    public BUTTON_TYPE e_ButtonType;

    private void OnClick()
    {

        // TWarningUI sets this flag to false when FadeOut begins and to true when its fade-in
        // finishes. As a result, further clicks during a fade-out do nothing and cannot run an
        // action twice.
        if (!TMaskUI.s_IsCanInput)
            return;
        switch (e_ButtonType)
        {
            case BUTTON_TYPE.NONE:
                break;
            case BUTTON_TYPE.VERSION_UPDATE:

                // Opens the store address supplied by the platform manager, then quits the
                // application.
                Application.OpenURL(TBOManager.Instance.GetAppStoreURL());
                Application.Quit();
                break;
            case BUTTON_TYPE.SERVER_CONNECT_ERROR:
                TGameManager.Instance.ConnectToServer();

                break;
            case BUTTON_TYPE.RECONNECT:
                TGameManager.Instance.ReConnect();
                break;
            case BUTTON_TYPE.EVOLUTION_CHECK:
                TBackbagUI.Instance.DoEvolution();          
                break;
            case BUTTON_TYPE.CANCEL:
                TLocalNotifications.Instance.CancelAllLocalNotifications();
                break;
            case BUTTON_TYPE.POWERUP_CHECK:
                TBackbagUI.Instance.DoPowerUp();               
                break;
            case BUTTON_TYPE.DISCONNECTED:
                TGameManager.Instance.ReInitial();
                break;
            case BUTTON_TYPE.BUY_GEM:

                TMainMenuUI.Instance.DirectToStore();
                break;
            case BUTTON_TYPE.TO_MAIL:

                // Opens the mail by sending OnClick to the main menu's mail button object, reusing
                // that button's own handler. DontRequireReceiver prevents an error if no component
                // on the object handles the message.
                TMainMenuButton tButton = TMainMenuUI.Instance.m_Mail.GetComponent<TMainMenuButton>();
                tButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case BUTTON_TYPE.QUIT:

                Application.Quit();
                break;
            case BUTTON_TYPE.ACCOUNT_TRANSFER_SET:

                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ACCOUNT_TRANSFER, TAccountTansferInputUI.STATUS_TYPE.SHOW_ACCOUNT);
                break;
            case BUTTON_TYPE.ACCOUNT_TRANSFER_OK:

                // Drops any existing connection and marks the game as waiting to connect before
                // the module change is requested. All music and sound effects are then stopped.
                if(TConnectServer.Instance.IsConnected2())
                    TConnectServer.Instance.Client.Disconnect();
                TGameManager.s_eOnlineType = TGlobalEnum.ONLINE_TYPE.WAIT_CONNECT;
                TModuleSystem.Instance.ReadyChangeModule(10, 2.0f);
                TAudioManager.Instance.StopBGM();
                TAudioManager.Instance.StopAllSound();
                break;
            case BUTTON_TYPE.ACCOUNT_TRANSFER_CHANGE:

                TAccountTansferInputUI.Instance.CheckToServer();
                break;
            case BUTTON_TYPE.BATTLEU_CONTINUE:

                TGameManager.Instance.ResumeBattle();
                break;
            case BUTTON_TYPE.BATTLEU_CLEAR:

                TGameManager.Instance.GiveupBattle();
                break;
            case BUTTON_TYPE.BATTLE_RESTART:

                TGameManager.Instance.RestartBattle();
                break;
            case BUTTON_TYPE.ACCUNT_STATUS_ERROR:

                Application.Quit();
                break;
            case BUTTON_TYPE.REDEEM_CODE:
                
            break;
            case BUTTON_TYPE.RANK_EXCHANGE:
                break;
            case BUTTON_TYPE.GAME_ACCUNT_EXCHANGE_CHECK:
                break;
            case BUTTON_TYPE.GAME_ACCUNT_EXCHANGE_CANCEL:

                TGameManager.Instance.CheckVersion();
                break;
            case BUTTON_TYPE.ADS_CHECK_UI:
                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ADS);
                break;
            case BUTTON_TYPE.RECORD_CHECK:
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.RECORD, null);
                break;
            case BUTTON_TYPE.RECORD_STOP:
                // The recording actions check for a recorder instance first, so they do nothing
                // when none exists.
                if(TRecordSystem.Instance != null)
                    TRecordSystem.Instance.StopRecording();
                break;
            case BUTTON_TYPE.RECORD_RESUME:
                if(TRecordSystem.Instance != null)
                    TRecordSystem.Instance.PauseAndResumeRecording();
                break;
            case BUTTON_TYPE.MAIL_CHECK:
                if (TMailRoot.Instance != null)
                {
                    TMailRoot.Instance.CheckMail();  
                }
                break;
            case BUTTON_TYPE.GACHA_CHECK:
                TGachaUI.Instance.Gacha();
                break;
            case BUTTON_TYPE.GACHA_CANCEL:
                break;
            case BUTTON_TYPE.ASSIST_USEGEM_CHECK:
                // Requests assist with the stored assist type and the localized name of the
                // currently selected stage.
                TBattleAssistButton.Instance.AssistRequest(TAssistFunctionUI.s_AssistType, TLocalizationSystem.Instance.GetText(TGlobal.s_SelectStage.StageStrID));
                break;
            default:
                break;
        }
        // This runs after every type, including NONE and the types whose case only breaks, so any
        // accepted click closes the warning.
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.WARNING_UI);

        // Releases the account-transfer input lock whenever that UI exists, whichever button was
        // pressed.
        if (TAccountTansferInputUI.Instance != null)
            TAccountTansferInputUI.Instance.m_IsLock = false;

        // The confirm sound plays last, after the warning mask has been disabled.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
    }
}
