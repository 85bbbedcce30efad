/*
 * Shows a warning dialog with a title, a message and one or two buttons, fading the panel in and
 * out. FadeIn fills the labels and sets each button's action type, which TWarningUIButton reads on
 * click. When the fade-in finishes, mask and title input are reopened. FadeOut blocks mask input;
 * when it finishes, it restores input flags, closes the mail-check mask if a mail root exists, and
 * deletes the warning's own mask entry.
 */
using Holoville.HOTween;
using UnityEngine;

public class TWarningUI : MonoBehaviour
{
    public UIPanel m_Panel;
    public UILabel m_Title;
    public UILabel m_Information;
    public UILabel m_ButtonText;
    public UILabel m_CancelText;
    public TWarningUIButton m_ButtonScript;
    public TWarningUIButton m_CancelScript;

    /// <summary>
    /// Bundles the dialog arguments so a caller can pass the whole dialog to the object overload of
    /// FadeIn as one value.
    /// </summary>
    public class TData
    {
        public string m_Title;
        public string m_Info;
        public string m_ButtonName;
        public TWarningUIButton.BUTTON_TYPE e_ButtonType;
        public string m_CancelName;
        public TWarningUIButton.BUTTON_TYPE e_CancelType;

        public TData()
        {

        }
    }

    public void FadeIn(object iData)
    {
        if (iData == null)
            return;

        // A non-null object that is not a TData is ignored, and no dialog is shown.
        if (iData is TData)
        {
            TData tData = (iData as TData);
            FadeIn(tData.m_Title, tData.m_Info, tData.m_ButtonName, tData.e_ButtonType, tData.m_CancelName, tData.e_CancelType);
        }
        iData = null;
    }

    /// <summary>
    /// An empty or null cancel text gives a single button centred at x 0. Otherwise the confirm
    /// button sits at x 120 and cancel at x -120, each keeping its current y. ieCancelType defaults
    /// to MAX.
    /// </summary>
    public void FadeIn(string iTitle, string iInformation, string iButton, TWarningUIButton.BUTTON_TYPE ieType, 
        string iCancelButton = "", TWarningUIButton.BUTTON_TYPE ieCancelType = TWarningUIButton.BUTTON_TYPE.MAX)
    {
        m_Title.text = iTitle;
        m_Information.text = iInformation;
        m_ButtonText.text = iButton;
        m_ButtonScript.e_ButtonType = ieType;

        gameObject.SetActive(true);
        // Alpha is reset to 0 before the blend, so a reused dialog always fades in from
        // transparent.
        m_Panel.alpha = 0;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeInFinish);

        //沒有叉叉 
        if(string.IsNullOrEmpty(iCancelButton))
        {
            m_CancelScript.gameObject.SetActive(false);
            m_ButtonScript.transform.localPosition = new Vector3(0, m_ButtonScript.transform.localPosition.y, 0);
        }
        else
        {
            m_CancelScript.gameObject.SetActive(true);
            m_ButtonScript.transform.localPosition = new Vector3(120, m_ButtonScript.transform.localPosition.y, 0);
            m_CancelScript.transform.localPosition = new Vector3(-120, m_CancelScript.transform.localPosition.y, 0);
            m_CancelScript.e_ButtonType = ieCancelType;
            m_CancelText.text = iCancelButton;
        }       
    }

    public void FadeOut()
    {
        // Mask input stays off until FadeOutFinish checks whether another mask is still open.
        TMaskUI.s_IsCanInput = false;
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
        TTitle.s_IsCanInput = true;
    }

    protected void FadeOutFinish()
    {
        gameObject.SetActive(false);

        // Title input, and gacha button input while a gacha UI exists, are turned back on once the
        // dialog hides.
        if (TTitle.s_IsCanInput == false)
        {
            TTitle.s_IsCanInput = true;
        }

        if(TGachaUI.Instance != null)
        {
            if(TGachaButton.s_IsCanInput == false)
                TGachaButton.s_IsCanInput = true;
        }
        
        if(TMailRoot.Instance != null)
        {
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.MAIL_CHECK);
		}

		// Mask input is turned back on only if some mask slot other than the warning's own is
		// still filled. If none is, s_IsCanInput stays false, as FadeOut left it.
		for(int i = 0; i < TMaskUI.Instance.UIArray.Length; i++){
			if(i != (int)TMaskUI.MASK_TYPE.WARNING_UI){
				if(TMaskUI.Instance.UIArray[i] != null){
					TMaskUI.s_IsCanInput = true;
					break;
				}
			} 
		}
	
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.WARNING_UI);
    }
}
