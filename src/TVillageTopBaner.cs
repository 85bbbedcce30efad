/*
 * Shows the village top banner and fades its widget alpha in and out. It keeps its label in step
 * with the static s_BanerText, which other code such as village buttons may set directly. Helper
 * methods switch the title between the social, friend and sort views, and show the sort button
 * with the current sort name.
 */
using Holoville.HOTween;
using UnityEngine;

public class TVillageTopBaner : MonoBehaviour
{
    public static string s_BanerText; 
    public UIWidget m_Widget;
    public UILabel m_BanerText;

    public GameObject m_SortButton;
    public UILabel m_SortTypeLabel;

    protected string m_NextText;

    /// <summary>
    /// The banner starts hidden and fully transparent, so FadeIn must run before it can be seen.
    /// </summary>
    private void Awake()
    {
        gameObject.SetActive(false);
        m_Widget.alpha = 0;
    }

    private void Update()
    {
        // The label is refreshed every frame while the banner is active, so a change to the static
        // text appears on the next Update without any call here.
        m_BanerText.text = s_BanerText;
    }

    public void FadeIn(string iBanerText)
    {
        s_BanerText = iBanerText;
        gameObject.SetActive(true);              
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1, true, null);           
        m_BanerText.text = iBanerText;
    }

    public void FadeOut()
    {
        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.5f, EaseType.EaseOutSine, 0, 1,true, FadeOutFinish);
    }

    protected void FadeOutFinish()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts m_NextText on the label and fades the label back in over 0.3 seconds.
    /// </summary>
    protected void BanerTextFadeOutFinish()
    {
        m_BanerText.text = m_NextText;
        TCoreTools.BlendingToOne(m_BanerText, "alpha", 0.3f, EaseType.EaseOutSine, 0, 1, true, null);
    }

    public void FriendToSort()
    {                 
        s_BanerText = TLocalizationSystem.Instance.GetText("SORT_BUTTON");
    }

    public void ToFriend(string iTitle)
    {       
        s_BanerText = iTitle;        
        m_SortButton.SetActive(true); 
        RefreshSortLabel();
    }

    public void BackToSocial()
    {
        s_BanerText = TLocalizationSystem.Instance.GetText(TVillage.STATUS_TYPE.SOCIAL_CENTER.ToString());
        m_SortButton.SetActive(false);
    }

    public void RefreshSortLabel()
    { 
        // The current sequence type is cast to an index into TGlobal.s_SortNameAry, and the name
        // found there is localized.
        m_SortTypeLabel.text = TLocalizationSystem.Instance.GetText (TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
    }
}
