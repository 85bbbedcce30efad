/*
 * Shows a mail's title and description in a panel that fades in and out, holding the main menu
 * mask during each fade. The first instance is the singleton and starts hidden; closing
 * deactivates it so FadeIn can reuse it.
 */
using UnityEngine;
using Holoville.HOTween;

public class TRewardCheck : MonoBehaviour
{
    public const float BLENDING_TIME = 0.5f;
    protected static TRewardCheck s_Instance;
    public static TRewardCheck Instance { get { return s_Instance; } }
    
    public UILabel m_Title;
    public UILabel m_Detail;
    public UIPanel m_Panel;
    public Transform m_Board;    
    
    protected string m_RewardID;    
    
    //////////////////////////////////////////////////////// 1.初始化
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;               
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    //////////////////////////////////////////////////////// 2.開起關閉
    public void FadeIn( TPlayerData.TMailInfo iMailInfo )    
    {
        // A null mail leaves the screen untouched and does not enable the mask.
        if(iMailInfo == null) {return;}
        TMainMenuUI.Instance.EnableMask();  
        
        gameObject.SetActive(true);     
        m_Title.text = iMailInfo.m_MailTitle;
        m_Detail.text = iMailInfo.m_MailDesc;
        // The mail's ID is kept in m_RewardID; both buttons below only fade the panel out.
        m_RewardID = iMailInfo.m_ID;
        m_Panel.alpha = 0.0f;        
        TCoreTools.BlendingToOne( m_Panel, "alpha", BLENDING_TIME, EaseType.EaseOutSine, 0.0f, 1, true, InitialFinish );         
    }   
    public void FadeOut()
    {        
        TMainMenuUI.Instance.EnableMask();
        // Stops an unfinished fade-in so it does not override the fade-out.
        HOTween.Kill( m_Panel );
        TCoreTools.BlendingToZero( m_Panel, "alpha", BLENDING_TIME, EaseType.EaseOutSine, 0.0f, 1, true, CloseFinish );
    }
    
    protected void InitialFinish()
    {
        TMainMenuUI.Instance.DisableMask();        
    } 
    
    protected void CloseFinish()
    {
        // Deactivated, not destroyed, so the singleton stays usable.
        gameObject.SetActive(false);    
        TMainMenuUI.Instance.DisableMask();
    }   
    public void OkButtonClick()
    {
        FadeOut();
    }
    public void CancelButtonClick()
    {
        FadeOut();
    }
}
