/*
 * Handles clicks on the title screen buttons, ignoring every click until TTitle.s_IsCanInput is
 * true; START moves to the main menu and TRANSFER opens the account-transfer dialog.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

public class TTitleButton : MonoBehaviour
{
	public enum BUTTON_TYPE
	{
		START,
		FB,
		TRANSFER,
		MAX
	}
	
	public BUTTON_TYPE e_ButtonType;
	public AudioSource m_ButtonSound;
	
	//-----------------------------------------------------------------------------------------
	private void OnClick()
	{
		
		if(TTitle.s_IsCanInput == false)
		{
			return;
		}
		switch(e_ButtonType)
		{
		case BUTTON_TYPE.START:
			if(TFadeSystem.Instance.FadeType != TFadeSystem.FADE_TYPE.NONE)	//Has some thing that are working
			{
				return;
			}
			TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAINMENU, 2.0f);
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01001.ToString(), 1);
			m_ButtonSound.Play();
			break;
		case BUTTON_TYPE.FB:
			break;
		case BUTTON_TYPE.TRANSFER:
			// Input is closed first so no title button acts while the transfer dialog is open.
			TTitle.s_IsCanInput = false;
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ACCOUNT_TRANSFER, TAccountTansferInputUI.STATUS_TYPE.TRANSFER);
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
			break;
		default:
			break;
		}
	}
}
