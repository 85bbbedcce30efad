/*
 * Runs the title screen: Loaded writes the version and player ID, hides the logo and tap prompt,
 * and starts the logo fade. When that tween completes, Step2Finish sets the static s_IsCanInput
 * and shows the prompt, and TTitleButton ignores clicks until then. Loaded also lifts the
 * synchronize mask and starts loading localization files.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

public class TTitle : MonoBehaviour
{
#region Variable
	public UILabel m_Version;
	public UILabel m_UID;
	public UITexture m_BGIsland;
	public UITexture m_BGSky;
	public UITexture m_Logo;
	public GameObject m_TapToStart;
	
	/// <summary>
	/// Static so the title buttons can read it; false until the logo fade completes.
	/// </summary>
	public static bool s_IsCanInput = false;
#endregion
		
#region FunctionSystem
	//-----------------------------------------------------------------------------------------
	void Loaded()
	{
		m_Version.text = "VER : " + TSystem.Instance.m_VersionCode;
		string lID = TCoreTools.StringToDotString(TPlayer.Instance.PlayerData.m_PlayerID, 3, ". ");
		m_UID.text = "ID : " + lID;
		
		//Hide away TapToStart
		m_Logo.gameObject.SetActive(false);
		m_TapToStart.SetActive(false);
		s_IsCanInput = false;
		Step1Finish();
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
		TDownloadManager.Instance.LoadLocalizationFiles(TBOManager.Instance.GetFileServerIP(), TGameManager.Instance.LoadLocalizationDataForRealTime);
	}
	
	private void Initial()
	{
	}
	
	//-----------------------------------------------------------------------------------------
	private void ButtonReset(UISprite iSprite)
	{
		// Pairs with ButtonFadeIn: this drops the sprite 100 units and hides it, and ButtonFadeIn
		// raises it 100 units from wherever it is, so calling ButtonFadeIn alone leaves it 100
		// above its start.
		iSprite.gameObject.SetActive(true);
		iSprite.alpha = 0.0f;
		iSprite.transform.localPosition += new Vector3(0.0f, -100.0f, 0.0f);
	}
	
	//-----------------------------------------------------------------------------------------
	private void ButtonFadeIn(UISprite iSprite)
	{
		// Alpha takes 2 seconds while the move takes 1.
		TCoreTools.BlendingToOne(iSprite, "alpha", 2.0f, EaseType.EaseOutSine, 0.0f);
		TCoreTools.LocalPositionTo(iSprite.transform, iSprite.transform.localPosition + new Vector3(0.0f, 100.0f, 0.0f), 1.0f, EaseType.EaseOutSine, 0.0f);
	}
	
	//-----------------------------------------------------------------------------------------
	protected void Step1Finish()
	{
		m_Logo.gameObject.SetActive(true);
		m_Logo.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Logo, "alpha", 1.0f, EaseType.EaseOutSine, 1.0f, 1, true, Step2Finish);
	}
	
	//-----------------------------------------------------------------------------------------
	protected void Step2Finish()
	{
		s_IsCanInput = true;
		m_TapToStart.SetActive(true);
	}
#endregion
}
