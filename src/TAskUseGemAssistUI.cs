/*
 * A singleton dialog that fades a panel in and out and holds input off during each fade through
 * the shared TMaskUI.s_IsCanInput flag. Each fade passes its finish method as the tween's
 * completion callback, which turns input back on. The confirm and back handlers do nothing while
 * input is off. Otherwise they play a sound and start the fade-out, which ends by hiding the
 * object and deleting the ASK_USEGEM_ASSIST mask.
 */
using UnityEngine;
using Fenvelin.Network.T2048;

public class TAskUseGemAssistUI : MonoBehaviour
{
	protected static TAskUseGemAssistUI s_Instance;
	public static TAskUseGemAssistUI Instance 
	{ 
		get {return s_Instance;}
	}
	
	public UISprite m_Pic;
	public UILabel m_Title;
	public UILabel m_Content;
	
	public GameObject m_ConfirButton;
	public GameObject m_BackButton;
	
	public UIPanel m_Panel;
	
	private void Awake()
    {
        if(s_Instance == null)
        {   
            s_Instance = this;
        }
        else
        {
            // A second instance removes only this component. Its GameObject stays in the scene.
            Destroy(this);
        }
    }
    
    private void OnDestroy()
    {
        // The static is cleared only when the registered instance is destroyed, so a destroyed
        // duplicate cannot wipe out the live singleton.
        if(s_Instance == this)
            s_Instance = null;
    }
	
	public void FadeIn()
	{
		TMaskUI.s_IsCanInput = false;
		this.gameObject.SetActive(true);
		m_Panel.alpha = 0.0f;
		
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeInFinish, null);
	}
	
	protected void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}
	
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		Holoville.HOTween.HOTween.Kill(m_Panel);

		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 
			0.0f, 1, true, FadeOutFinish, null);
	}
	
	protected void FadeOutFinish()
	{
		TMaskUI.s_IsCanInput = true;
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.ASK_USEGEM_ASSIST);
	}
	
	protected void OnConfirmClick(GameObject iObj)
	{
		if(!TMaskUI.s_IsCanInput) return;
		// Input is turned off at once, so a second tap before the fade starts is ignored.
		TMaskUI.s_IsCanInput = false;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		FadeOut();
	}
	
	protected void OnBackClick(GameObject iObj)
	{
		if(!TMaskUI.s_IsCanInput) return;
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
		FadeOut();
	}
}
