/*
 * Lets the player enter a friend's four-character invite code and claim an invite reward from the
 * server. Check locks the screen and validates the code locally; a valid code is sent with
 * TCSend_InviteCode, and Update then polls shared static flags until the reply arrives, shows a
 * message by return type and unlocks. The board slides in from the right in FadeIn and out again
 * in FadeOut, whose optional callback runs once the slide ends. After a reward is claimed the
 * button is grayed and its collider disabled.
 */
using UnityEngine;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TInviteReward : MonoBehaviour
{
    protected const int ID_NUM = 4;
    protected static TInviteReward s_Instance;
    public static TInviteReward Instance { get { return s_Instance; } }
    
    public UILabel m_MyInviteCode;
    public UILabel m_FriendInviteCode;
    public UIInput m_Input;
    
    public Transform m_Board;
    protected Vector3 m_BoardPos;
    
    public UILabel m_Count;
    
    protected string m_InviteCode;
    
    public UISprite m_Button;
    
    public UILabel m_TipsLabel;
    
    protected event System.Action m_FadeOutCallBack;
    
    /// <summary>
    /// m_IsLock blocks repeated submits from Check; m_IsWaitServer marks that a request was sent
    /// and its reply is still pending.
    /// </summary>
    protected bool m_IsLock = false;
    protected bool m_IsWaitServer = false;
    
    void Awake()
    {
        if(s_Instance == null)
        {
            m_MyInviteCode.text = TPlayer.Instance.PlayerData.m_InviteCode;
            m_Count.text = TPlayer.Instance.PlayerData.m_InviteCount.ToString() + TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_P");
            // The prompt is written into the input itself, so it is also what Update mirrors into
            // m_FriendInviteCode until the player edits it.
            m_Input.value = "請輸入半形英數字4字";
            // The board's resting position, used as the slide-in target in FadeIn.
            m_BoardPos = m_Board.transform.localPosition;
            m_TipsLabel.text = TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_TIP");
            
            s_Instance = this;
        }
        else
        {
            Destroy(gameObject); 
        }
    }
    void Update()
    {
        m_InviteCode = m_Input.value;
        m_FriendInviteCode.text = m_InviteCode;
        
        // Acts only when a request is pending and both the reply flag and the sync screen allow
        // it; s_IsReceive is cleared so the same reply is handled once.
        if( m_IsWaitServer && TSynchronizeUI.s_IsCanFadeOut && TSSend_InviteCode.s_IsReceive )
        {
            TMaskUI.Instance.DisableMaskUI( TMaskUI.MASK_TYPE.SYNCHRONIZE_UI );  
            TMainMenuUI.Instance.EnableMask();
            
            m_IsWaitServer = false;
            TSSend_InviteCode.s_IsReceive = false;
            
            // On a new reward the player is marked as invited and the method returns before
            // m_IsLock is cleared, so Check stays locked for the rest of this screen's life.
            if( TSSend_InviteCode.s_ReturnType == (int)TSSend_InviteCode.RETURN_TYPE.NEW_GET )
            {
                TMaskUI.Instance.EnableWarningUI( 
					TLocalizationSystem.Instance.GetText("SYSTEM"), 
					TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_GETMSG"), 
					TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
					TWarningUIButton.BUTTON_TYPE.NONE,
					string.Empty, 
					TWarningUIButton.BUTTON_TYPE.CANCEL 
				);
                TPlayer.Instance.PlayerData.m_IsInvite = 1;
                ButtonCloth();
                return;
            }
            else if( TSSend_InviteCode.s_ReturnType == (int)TSSend_InviteCode.RETURN_TYPE.COUNT_FULL )
            {
                TMaskUI.Instance.EnableWarningUI( 
					TLocalizationSystem.Instance.GetText("SYSTEM"), 
					TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_GETALLMSG"), 
					TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
					TWarningUIButton.BUTTON_TYPE.NONE,
					string.Empty, 
					TWarningUIButton.BUTTON_TYPE.CANCEL 
				);
            }
            else if( TSSend_InviteCode.s_ReturnType == (int)TSSend_InviteCode.RETURN_TYPE.NO_CODE || 
            		 TSSend_InviteCode.s_ReturnType == (int)TSSend_InviteCode.RETURN_TYPE.HAVE_GET )
            {
                // NO_CODE and HAVE_GET show the same message as a failed local check.
                TMaskUI.Instance.EnableWarningUI( 
					TLocalizationSystem.Instance.GetText("SYSTEM"), 
					TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_MSG"), 
					TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
					TWarningUIButton.BUTTON_TYPE.NONE,
					string.Empty, 
					TWarningUIButton.BUTTON_TYPE.CANCEL 
				);
            }
            // Reached for every return type except NEW_GET, including types with no message, so
            // the player can submit again.
            m_IsLock = false;
        }
    }
    public void FadeIn()
    {
        TMainMenuUI.Instance.EnableMask();
        if(TPlayer.Instance.PlayerData.m_IsInvite == 1)
        {
            ButtonCloth();
        }
        else
        {
            m_Button.spriteName = "Common_Button_Blue";
            
        }
        float sBlendingTime = TGlobal.s_UISliderTime * 0.5f;
        // Shifts the board right by the larger of the target resolution width and the screen width
        // so it starts off screen, then slides it back to m_BoardPos with a start offset of half
        // the slider time.
        m_Board.transform.localPosition += new Vector3(
                                                        Mathf.Max( TSystem.Instance.m_TargetResolution.x, Screen.width ),
                                                        0.0f,
                                                        0.0f);
        
        TCoreTools.LocalPositionTo( m_Board.transform, m_BoardPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, sBlendingTime, 1, true, FadeInFinish );     
    }
    protected void FadeInFinish()
    {
        TMainMenuUI.Instance.DisableMask();        
    }         
    public void FadeOut( System.Action iCallBack )
    {
        TMainMenuUI.Instance.EnableMask();
        // Killing tweens first keeps an unfinished slide-in from competing with this slide-out,
        // whose distance is measured from wherever the board is now.
        HOTween.Kill( m_Board );
        TCoreTools.LocalPositionTo( m_Board.transform, 
                                    m_Board.transform.localPosition + new Vector3(
                                                                                    Mathf.Max( TSystem.Instance.m_TargetResolution.x, Screen.width ),
                                                                                    0.0f,
                                                                                    0.0f
                                                                                  ), 
                                    TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish );  
        
        if( iCallBack != null )
        {
            // Callbacks accumulate and are all run once by FadeOutFinish.
            m_FadeOutCallBack +=iCallBack;
        }
    }
    protected void FadeOutFinish()
    {
        TMainMenuUI.Instance.DisableMask();
        // Destroy takes effect at the end of the frame, so the callbacks below still run.
        Destroy(gameObject);        
        
        if( m_FadeOutCallBack != null )
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    } 
    public void Check()
    {
        // The lock is released by InviteFriendOver on a local error, or by Update once the server
        // replies.
        if(!m_IsLock)
        {
            
            m_IsLock=true;
            InviteFriendOver( m_InviteCode );
        }
    } 

	public void InviteFriendOver( string iString )
	{
        // Checks run in order: empty, then wrong length or the player's own code; only a
        // four-character code that differs from the player's own is sent. The prompt text is not
        // four characters long, so submitting it unchanged is rejected by the second branch.
        if( iString.Length == 0 )
		{
			TMaskUI.Instance.EnableWarningUI(
				TLocalizationSystem.Instance.GetText("SOCIAL_REWARD"), 
				TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_MSG"), 
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
				TWarningUIButton.BUTTON_TYPE.NONE,
				string.Empty, 
				TWarningUIButton.BUTTON_TYPE.CANCEL );
            
            m_Input.value = "請輸入半形英數字4字";
            m_IsLock = false;
		}
        else if(iString.Length != ID_NUM || iString == TPlayer.Instance.PlayerData.m_InviteCode)
		{
			TMaskUI.Instance.EnableWarningUI(
				TLocalizationSystem.Instance.GetText("SOCIAL_REWARD"), 
				TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_MSG"), 
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
				TWarningUIButton.BUTTON_TYPE.NONE,
				string.Empty, 
				TWarningUIButton.BUTTON_TYPE.CANCEL );
            m_Input.value = "請輸入半形英數字4字";
            m_IsLock = false;
		}
		else
		{
			TMaskUI.Instance.EnableMaskUI( TMaskUI.MASK_TYPE.SYNCHRONIZE_UI );
            m_IsWaitServer = true;
            // Cleared before sending so a flag left from an earlier reply cannot be taken as this
            // request's answer.
            TSSend_InviteCode.s_IsReceive = false;
			TConnectServer.Instance.SendAction( new TCSend_InviteCode( iString ));
		}
	}  
    protected void ButtonCloth()
    {
        m_Button.spriteName = "Common_Button_Gray";
        m_TipsLabel.text = TLocalizationSystem.Instance.GetText("SOCIAL_REWARD_USED");
        // Disabling the collider, when one exists, stops further clicks on the grayed button.
        BoxCollider sBoxCollider = m_Button.GetComponent<BoxCollider>();
        if(sBoxCollider != null)        
        {
            sBoxCollider.enabled = false;
        }
    }
}
