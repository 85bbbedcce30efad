/*
 * Drives the top banner whose title cross-fades between adventure states. Each transition method
 * fades the title out with BanerTextFadeOutFinish as its callback and stores the next text in
 * m_NextText. That callback swaps in the text and fades it back up. The methods also fade the sort
 * button and event group as suited to each state. Awake hides the banner, IslandToStage shows it
 * with the selected island's info, and FadeOut fades it away and deactivates it.
 */
using UnityEngine;


public class TTopBaner : MonoBehaviour
{
    public UIWidget m_Widget;
    public UILabel m_BanerText;
    public GameObject m_SortButton;
    public UIWidget m_EventGroup;
    public UILabel m_EventText;
    public UILabel m_SortLabel;
    /// <summary>
    /// Text applied when the title finishes fading out. If transitions overlap, the value set last
    /// is the one shown.
    /// </summary>
    protected string m_NextText;

    void Awake()
    {
        // Starts inactive with alpha 0 so that IslandToStage can fade it in from invisible.
        gameObject.SetActive(false);
        m_Widget.alpha = 0;
    }

    public void IslandToStage()
    {
        gameObject.SetActive(true);
        // The text is filled before the fade starts, so the banner never appears with old content.
        SetInfoForStage();
        TCoreTools.BlendingToOne(m_Widget,"alpha", 0.5f );
    }


    public void StageToFriend()
    {
        // The sort button is activated and its alpha reset to 0 before fading, so it appears from
        // invisible.
        m_SortButton.gameObject.SetActive(true);
        UIWidget tSortButtonWidget = m_SortButton.GetComponent<UIWidget>();
        if( tSortButtonWidget != null )
        {
            tSortButtonWidget.alpha = 0;
            TCoreTools.BlendingToOne(tSortButtonWidget,"alpha", 0.3f );
        }
        TCoreTools.BlendingToZero(m_BanerText,"alpha", 0.3f , Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( BanerTextFadeOutFinish ) );
        // The event group is faded but stays active.
        TCoreTools.BlendingToZero(m_EventGroup,"alpha", 0.3f );

        m_NextText = TLocalizationSystem.Instance.GetText("SELECT_FRIEND");
    }


    public void FriendToStage()
    {
        UIWidget tSortButtonWidget = m_SortButton.GetComponent<UIWidget>();
        if( tSortButtonWidget != null )
        {
            TCoreTools.BlendingToZero(tSortButtonWidget,"alpha", 0.3f  );
        }
        TCoreTools.BlendingToZero(m_BanerText,"alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( BanerTextFadeOutFinish ) );
        TCoreTools.BlendingToOne(m_EventGroup,"alpha", 0.3f );

        // Going back to the stage shows the selected island name again and fades the event group
        // back in.
        m_NextText = TGlobal.s_SelectIslandName;
    }

    public void FriendToBattleCheck()
    {
        UIWidget tSortButtonWidget = m_SortButton.GetComponent<UIWidget>();
        if( tSortButtonWidget != null )
        {
            // Unlike FriendToStage, this leaves the event group as it is.
            TCoreTools.BlendingToZero(tSortButtonWidget,"alpha", 0.3f );
        }
        TCoreTools.BlendingToZero(m_BanerText,"alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( BanerTextFadeOutFinish ) );
        m_NextText = TLocalizationSystem.Instance.GetText("BATTLE_CHECK");
    }

    public void BattleCheckToFriend()
    {
        UIWidget tSortButtonWidget = m_SortButton.GetComponent<UIWidget>();
        if( tSortButtonWidget != null )
        {
            TCoreTools.BlendingToOne(tSortButtonWidget,"alpha", 0.3f );
        }
        TCoreTools.BlendingToZero(m_BanerText,"alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( BanerTextFadeOutFinish ) );

        m_NextText = TLocalizationSystem.Instance.GetText("SELECT_FRIEND");
    }

    /// <summary>
    /// An empty or null island event hides the event group; a non-empty one sets its text and
    /// shows the group.
    /// </summary>
    public void SetInfoForStage()
    {
        // The sort button is deactivated outright here, not faded.
        m_SortButton.gameObject.SetActive(false);
        m_BanerText.text = TGlobal.s_SelectIslandName;
        if( string.IsNullOrEmpty( TGlobal.s_SelectIslandEvent ) )
        {
            m_EventGroup.gameObject.SetActive(false);
        }
        else
        {
            m_EventGroup.gameObject.SetActive(true);
            m_EventText.text = TGlobal.s_SelectIslandEvent;
        }
    }

    public void FriendToSort()
    {
        UIWidget tSortButtonWidget = m_SortButton.GetComponent<UIWidget>();
        if( tSortButtonWidget != null )
        {
            TCoreTools.BlendingToZero(tSortButtonWidget,"alpha", 0.3f );
        }
        TCoreTools.BlendingToZero(m_BanerText,"alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( BanerTextFadeOutFinish ) );
        m_NextText = TLocalizationSystem.Instance.GetText("SORT_BUTTON");
    }


    public void SortToFriend()
    {
        UIWidget tSortButtonWidget = m_SortButton.GetComponent<UIWidget>();
        if( tSortButtonWidget != null )
        {
            TCoreTools.BlendingToOne(tSortButtonWidget,"alpha", 0.3f );
        }
        TCoreTools.BlendingToZero(m_BanerText,"alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( BanerTextFadeOutFinish ) );

        m_NextText = TLocalizationSystem.Instance.GetText("SELECT_FRIEND");
    }

    public void RefreshSortLabel()
    {
        // The sequence type enum is cast to an index, so the order of s_SortNameAry must match the
        // enum's order. The entry is a localization key, not display text.
        string tLabel = TGlobal.s_SortNameAry[ (int)TSequenceAndFilter.se_SequenceType ];
        m_SortLabel.text = TLocalizationSystem.Instance.GetText( tLabel );
    }



    public void FadeIn()
    {
    }

    public void FadeOut()
    {
        // After the fade, FadeOutFinish deactivates the object. IslandToStage activates it again.
        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback( FadeOutFinish ) );
    }
    protected void FadeOutFinish()
    {
        gameObject.SetActive(false);
    }

    protected void BanerTextFadeOutFinish()
    {
        // Takes m_NextText as it is when the fade ends, then fades the title back to full alpha.
        m_BanerText.text = m_NextText;
        TCoreTools.BlendingToOne(m_BanerText,"alpha", 0.3f );
    }

}
