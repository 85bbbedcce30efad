/*
 * Lets the player type a redeem code, checks it locally, sends it to the server and reports the
 * result. Update runs every frame. It copies the input field into m_InputValue and the echo label,
 * and clears the status line while the field is selected. When a request is pending, the sync UI
 * may fade out and the response flag is set, it also handles the reply. OnCheck closes the shared
 * TMaskUI.s_IsCanInput gate, CheckText validates the text and reopens the gate, and SendRedeemCode
 * raises the synchronize mask and sends the request.
 */
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TRedeemCodeUI : MonoBehaviour          // 兌換碼UI
{
    protected static TRedeemCodeUI   s_Instance;     // 單件實例
    public UIPanel      m_Panel;            // 物件面板
    public Transform m_Board;
    public UILabel      m_RedeemCode;       // 兌換碼
    public UILabel      m_SystemInfo;       // 系統訊息
    public UIInput      m_Input;            // 輸入欄位
    /// <summary>
    /// Set by SendRedeemCode and cleared when Update handles the reply.
    /// </summary>
    protected bool      m_IsWaitServer;
    /// <summary>
    /// Refreshed from m_Input every frame. CheckText and SendRedeemCode read this copy, not the
    /// field itself.
    /// </summary>
    protected string    m_InputValue            = string.Empty;

    public static TRedeemCodeUI Instance
    {
        get
        {
            return s_Instance;
        }
    }

    // 初始化
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance                                  = this;                                     // 單件
        }
        else
        {
            // Destroy(this) removes only the duplicate component and leaves its GameObject in
            // place.
            GameObject.Destroy(this);                                                               // 重複則刪除
        }
    }

    private void OnDestroy()
    {
        
    }

    /// <summary>
    /// 進場
    /// </summary>
    public void FadeIn()
    {
        TMaskUI.s_IsCanInput            = false;                                            // 封鎖輸入
        // The status line is emptied each time the panel opens, so an old result is not shown
        // again.
        m_SystemInfo.text               = string.Empty;

        this.gameObject.SetActive(true);                                                    // 開啟物件
        m_Panel.alpha                   = 0.0f;                                             // alpha設定為0
        TCoreTools.BlendingToOne(m_Panel,"alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null); // 漸變淡入
    }

    /// <summary>
    /// 進場完成
    /// </summary>
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput            = true;                                             // 開啟輸入
    }

    /// <summary>
    /// 退場
    /// </summary>
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput            = false;                                            // 封鎖輸入
        // Tweens on the panel are killed before fading out, so an unfinished fade-in does not
        // compete with this one.
        HOTween.Kill(m_Panel);                                                              // 清除補間，避免重複HOTween異常
        TCoreTools.BlendingToZero(m_Panel,"alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null); // 漸變淡出
    }

    /// <summary>
    /// 退場完成
    /// </summary>
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput            = true;                                             // 開啟輸入
        // The object is hidden only after the fade has reached zero, and the REDEEM_CODE entry is
        // removed with it.
        this.gameObject.SetActive(false);                                                   // 關閉物件
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.REDEEM_CODE);                       // 從MaskUI刪除
    }

    /// <summary>
    /// 等待伺服器回傳結果並處理
    /// </summary>
    private void Update()
    {
        if (m_IsWaitServer && TSynchronizeUI.s_IsCanFadeOut && TSSend_RedeemCode.s_IsReceive)
        {
            // The mask is removed, the flags are reset and the gate is reopened before the result
            // branch. This happens for every reply, including error type 0, which returns early
            // below.
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            TMainMenuUI.Instance.EnableMask(null);
            m_IsWaitServer          = false;
            TSSend_RedeemCode.s_IsReceive   = false;
            TMaskUI.s_IsCanInput    = true;
            // Only a return type of 1 counts as success. Any other value takes the error branch.
            if (TSSend_RedeemCode.s_ReturnType == 1)      // 兌換成功
            {
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"), TLocalizationSystem.Instance.GetText("ENTER_CODE_OK"), 
                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE,
                    string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
                m_SystemInfo.text   = TLocalizationSystem.Instance.GetText("ENTER_CODE_OK");
            }
            else                                        // 顯示失敗訊息
            {
                string      lString = string.Empty;
                // Error type 0 returns without a warning or status message. Types 1, 2 and 3 each
                // pick a localised text, and any other value shows the warning with an empty body.
                if (TSSend_RedeemCode.s_ErrorType == 0)
                {
                    return;
                }
                else if (TSSend_RedeemCode.s_ErrorType == 1)
                {
                    lString     = TLocalizationSystem.Instance.GetText("ENTER_CODE_WRONG");
                }
                else if (TSSend_RedeemCode.s_ErrorType == 2)
                {
                    lString     = TLocalizationSystem.Instance.GetText("ENTER_CODE_WRONG_MSG");
                }
                else if (TSSend_RedeemCode.s_ErrorType == 3)
                {
                    lString     = TLocalizationSystem.Instance.GetText("ENTER_CODE_WRONG_OVER");
                }
                
                TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("SYSTEM"), lString,
                    TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE,
                    string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
                // The status line always shows the ENTER_CODE_WRONG text, whichever text the
                // warning received.
                m_SystemInfo.text       = TLocalizationSystem.Instance.GetText("ENTER_CODE_WRONG");
            }
        }
        // This runs every frame after the reply check, so any status message is wiped for as long
        // as the field stays selected.
        if (m_Input.isSelected)
        {
            m_SystemInfo.text = string.Empty;
        }
        // The echo label follows the field even while a request is pending.
        m_InputValue = m_Input.value;
        m_RedeemCode.text = m_InputValue;
    }

    /// <summary>
    /// 檢查輸入文字
    /// </summary>
    /// <returns></returns>
    protected bool      CheckText()
    {
        // The Chinese-character test runs before the empty test. For example, empty input passes
        // the first test, fails the second and shows ENTER_CODE_WRONG.
        if (TCoreTools.IsCantainChinese(m_InputValue))
        {
            m_SystemInfo.text           = TLocalizationSystem.Instance.GetText("ACCOUNT_SETPASSWORDU_MSG");
            TMaskUI.s_IsCanInput        = true;
            return false;
        }
        if (string.IsNullOrEmpty(m_InputValue))
        {
            m_SystemInfo.text           = TLocalizationSystem.Instance.GetText("ENTER_CODE_WRONG");
            TMaskUI.s_IsCanInput        = true;
            return false;
        }

        // Every path reopens the gate that OnCheck closed, so after a rejected code the buttons
        // work again at once.
        TMaskUI.s_IsCanInput = true;
        return true;
    }

    /// <summary>
    /// 按下確認兌換碼
    /// </summary>
    public void OnCheck()
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        TMaskUI.s_IsCanInput            = false;
        if (CheckText())
        {
            // The call goes through the singleton rather than through this instance.
            Instance.SendRedeemCode();
        }
        // The confirm sound plays whether or not the text passed the check.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);    // 播放確認音效
    }

    /// <summary>
    /// 送出兌換碼至伺服器
    /// </summary>
    public void SendRedeemCode()
    {
        // s_IsLoop is set before the synchronize mask is enabled.
        TSynchronizeUI.s_IsLoop = true;
        m_IsWaitServer                  = true;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI,null);
        // The flag is cleared before sending, so a flag left true by an earlier request cannot end
        // the wait as soon as Update runs.
        TSSend_RedeemCode.s_IsReceive   = false;
        TConnectServer.Instance.SendAction(new TCSend_RedeemCode(m_InputValue));
    }

    /// <summary>
    /// 按下取消
    /// </summary>
    public void OnCancel()
    {
        if (!TMaskUI.s_IsCanInput)
        {
            return;
        }
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);    // 播放取消音效
        // FadeOut closes the gate. FadeOutFinish reopens it, hides the object and removes the
        // REDEEM_CODE entry.
        FadeOut();                                                                    // 淡出
    }
}
