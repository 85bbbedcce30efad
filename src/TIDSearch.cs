/*
 * Shows the player's own ID as text and as a QR code, mirrors whatever is typed or scanned as a
 * friend's ID, and submits it to TIDInviteFriend. The panel fades in and out on m_Root's alpha
 * while the main menu mask blocks input, and the mask is released in the fade callbacks. A QR
 * scanner screen feeds a scanned ID back through GetFriendID, and tapping the code toggles an
 * enlarged copy of it.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TIDSearch : MonoBehaviour
{    
    /// <summary>
    /// Fade duration in seconds, also used by the QR scanner screen for its own fades.
    /// </summary>
    public const float BLENDING_TIME = 0.5f;
    
    protected static TIDSearch s_Instance;
    public static TIDSearch Instance { get { return s_Instance; } }
    
    /// <summary>
    /// Set false by the QR scanner screen while it fades and back to true when each of its fades
    /// ends.
    /// </summary>
    public static bool s_IsCanInput = true;    
    
    public UILabel m_MyID;
    public UIPanel m_Root;
    public Transform m_Board;
	public UILabel m_FriendID;
	protected string m_FriendInputID = string.Empty;
    protected string m_FriendString;
    public TIDInviteFriend m_InviteFriend;
    public UIInput m_Input;
    public UITexture m_QRCode;
    protected bool m_IsClick = false;
    
    public UITexture m_BigTexture;

    //////////////////////////////////////////////////////// 1.初始化
    void Awake()
    {
        // The first instance becomes the singleton and starts hidden, with the enlarged code off;
        // any later copy destroys itself.
        if (s_Instance == null)
        {
            s_Instance = this;
            m_BigTexture.cachedGameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    //////////////////////////////////////////////////////// 2.淡入淡出開啟關閉ID掃描器
    public void FadeIn()
    {
        TMainMenuUI.Instance.EnableMask();  
        gameObject.SetActive(true);      
        m_MyID.text = TCoreTools.StringToDotString(TPlayer.Instance.PlayerData.m_PlayerID, 3, ". ");      
        m_QRCode.mainTexture = TQRCoder.EncodeToTexture2D(  TPlayer.Instance.PlayerData.m_PlayerID );
        m_QRCode.width = 128;
        m_QRCode.height = 128;
        
        // The enlarged view reuses the texture just generated, so both show the same code.
        m_BigTexture.mainTexture = m_QRCode.mainTexture;
        
        m_Root.alpha = 0.0f;        
        TCoreTools.BlendingToOne( m_Root, "alpha", BLENDING_TIME, EaseType.EaseOutSine, 0.0f, 1, true, InitialFinish );         
    }    
    protected void InitialFinish()
    {
        TMainMenuUI.Instance.DisableMask(); 
    }
    public void FadeOut()
    {        
        TMainMenuUI.Instance.EnableMask();
        // Stops any fade still running on the root so it cannot fight the fade-out.
        HOTween.Kill( m_Root );
        TCoreTools.BlendingToZero( m_Root, "alpha", BLENDING_TIME, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish );
    }
    public void Check()
    {
        if(m_IsClick){return;}
		// The screen closes only when the invite call returns true; on false it stays open as it
		// is.
		if( m_InviteFriend.InviteFriendOver(m_FriendInputID) )
		{
			TMaskUI.Instance.EnableWarningUI( 
					TLocalizationSystem.Instance.GetText("FRIEND_INVITE"), 
					TLocalizationSystem.Instance.GetText("FRIEND_INVITE_CHEK"), 
					TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
					TWarningUIButton.BUTTON_TYPE.NONE,
					string.Empty, 
					TWarningUIButton.BUTTON_TYPE.CANCEL );	
			FadeOut();
		}
		else
		{
			//do nothing
		}	
    }    
    //////////////////////////////////////////////////////// 3.其他功能
    void Update()
    {
        // Copied every frame, so a value set by GetFriendID is picked up and formatted on the next
        // frame.
        m_FriendInputID = m_Input.value;
        m_FriendID.text = TCoreTools.StringToDotString(m_FriendInputID, 3, ". ");        
    }        
    protected void FadeOutFinish()
    {
        TMainMenuUI.Instance.DisableMask();
        m_FriendID.text = string.Empty;
        Destroy(gameObject); 
        Resources.UnloadUnusedAssets();
    } 
    public void HideIDSerch()
    {
        m_Root.alpha = 0.0f;
    }
    public void ShowIDSerch()
    {
        m_Root.alpha = 1.0f;
        TMaskUI.Instance.DisableMaskUI( TMaskUI.MASK_TYPE.QRCODE_SCAN );
    }
    public void GetFriendID( string iID )
    {
        TDebug.Log("m_FriendInputID" + iID );
        m_Input.value = iID;        
        ShowIDSerch();
    }  
    public void OnClick()
    {
        if(m_IsClick){return;}
        m_IsClick = true;
        TexScaleChange();
    }
    protected void TexScaleChange()
    {        
        if(!m_BigTexture.cachedGameObject.activeSelf)
        {
            m_BigTexture.cachedGameObject.SetActive(true);
            // Each time the enlarged code is shown its scale is set to three times in x and y.
            m_BigTexture.transform.localScale = new Vector3(3,3,1);
            
        }
        else
        {
            m_BigTexture.cachedGameObject.SetActive(false);
            
        }
        m_IsClick = false;
        
    }
}
