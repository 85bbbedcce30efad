/*
 * Store warning dialog for a gem shortfall or a stamina error. FadeIn picks the title and message
 * by WARNING_TYPE and fades the panel in, blocking input until the fade ends. Confirm and OnCancel
 * both fade it out. FadeOutFinish then releases input and deletes the STORE_WARNING_CHECK mask.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TStoreWarningCheckUI : MonoBehaviour
{
    #region Enum Defind
    public enum WARNING_TYPE
    {
        NONE = 0,
        GEM,
        STAMINA,
        MAX
    }
    #endregion
    #region Variable Defind
    protected static TStoreWarningCheckUI s_Instance = null;
    WARNING_TYPE e_Type = WARNING_TYPE.NONE;
    private const int PIC_WIDTH = 140;
    private const int PIC_HEIGHT = 110;
    #endregion

    #region Extern Variable Defind
    public UILabel m_Title;
    public UILabel m_Content;
    public GameObject m_ConfirButton;
    public UIPanel m_Panel;
    #endregion

    #region Normalization Function
    public TStoreWarningCheckUI()
    {
    }
    public static TStoreWarningCheckUI Instance
    {
        get { return s_Instance; }
    }
    #endregion

    #region Unity Funciton
    private void Awake()
    {
        if (s_Instance == null)
        {
            UIEventListener.Get(m_ConfirButton).onClick = OnConfirmClick;
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    public void FadeIn(WARNING_TYPE iType)
    {
        // Alpha is reset first so the blend starts invisible. NONE and MAX keep the texts from the
        // previous showing.
        m_Panel.alpha = 0.0f;
        TMaskUI.s_IsCanInput = false;
        e_Type = iType;
        if (e_Type == WARNING_TYPE.GEM)
        {
            m_Title.text = TLocalizationSystem.Instance.GetText("NEED_DIAMOND");
            m_Content.text = TLocalizationSystem.Instance.GetText("NEED_DIAMOND_MSG");
        }
        else if (e_Type == WARNING_TYPE.STAMINA)
        {
            m_Title.text = TLocalizationSystem.Instance.GetText("BUY_STAMINA");
            m_Content.text = TLocalizationSystem.Instance.GetText("BUY_STAMINA_ERROR_MSG");
        }
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                0.0f, 1, true, FadeInFinish, null, false, false);
    }
    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }
    public void FadeOut()
    {
        // FadeOut itself does not block input: OnConfirmClick locks input before calling it,
        // OnCancel does not.
        HOTween.Kill(m_Panel);
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine,
                                  0.0f, 1, true, FadeOutFinish, null, false, false);
    }
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.STORE_WARNING_CHECK);
    }

    protected void OnConfirmClick(GameObject iObj)
    {
        // The sound plays before the input check, so taps during a fade still make a sound.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        if (TMaskUI.s_IsCanInput == false) return;
        TMaskUI.s_IsCanInput = false;
        FadeOut();
    }

    /// <summary>
    /// Same as confirm, except input is not locked before the fade-out starts.
    /// </summary>
    public void OnCancel()
    {
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        if (TMaskUI.s_IsCanInput == false) return;
        FadeOut();
    }
    #endregion
}
