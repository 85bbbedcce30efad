/*
 * Runs a camera QR scanner and hands any decoded string to TIDSearch as the friend's ID. The
 * scanner is set up and started in Awake and polled every frame in Update, while the fades turn
 * TIDSearch.s_IsCanInput off until they end.
 */
using UnityEngine;
using Holoville.HOTween;

public class TQRCodeInviteFriend : MonoBehaviour 
{   
    protected const int SCAN_RANGE = 520;
    public UIPanel m_Panel;
    public UITexture m_QRScenerPic;
    public Transform m_Sight;
    protected TQRScaner m_QRScaner;
    public string m_QRString;
    
    void Awake ()
    {
        m_QRScaner = TQRScaner.GetInstance();
		m_QRScaner.SetUI( m_QRScenerPic, m_Sight, SCAN_RANGE );
		m_QRScaner.CamPlay();
		StartCoroutine( m_QRScaner.GetWebCamWidthAndHeight() );
    }
    void Update()
    {
        // A non-empty result goes to TIDSearch on every frame it is returned; GetFriendID fills
        // the input and restores the ID search view.
        m_QRString = m_QRScaner.Scan();
        if(!string.IsNullOrEmpty(m_QRString))
        {
            BackToIDSerch( m_QRString );
        }
    }
    public void FadeIn()
    {
        TIDSearch.s_IsCanInput = false;     
        gameObject.SetActive(true);        
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne( m_Panel, "alpha", TIDSearch.BLENDING_TIME, EaseType.EaseOutSine, 0, 1, true, FadeInFinish );     
    }  
    
    protected void FadeInFinish()
    {   
        TIDSearch.s_IsCanInput = true;             
    } 
    
    public void FadeOut()
    {
        TIDSearch.s_IsCanInput = false;
        HOTween.Kill( m_Panel );
        TCoreTools.BlendingToZero( m_Panel, "alpha", TIDSearch.BLENDING_TIME, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish );   
    }  
    
    protected void FadeOutFinish()
    {    
        TIDSearch.s_IsCanInput = true;
        // Disabling the component stops Update before the scanner field is cleared, since Update
        // calls Scan on it.
        enabled = false;
        m_QRScaner.CamStop();
        m_QRScaner = null;
        Destroy( gameObject ); 
        Resources.UnloadUnusedAssets();
    }    
    
    protected void BackToIDSerch( string iID )
    {
        TIDSearch.Instance.GetFriendID( iID );
    }
}
