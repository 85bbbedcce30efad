/*
 * Drives the title banner across the top of the event screens. It fades the whole bar in and out,
 * swaps its title text, shows an event caption, and toggles the sort controls and the leaderboard
 * rank badge as the player moves between the stage, friend, sort, battle-check, point and
 * leaderboard views. Text swaps go through one shared field, m_NextText: a transition stores the
 * new title there and fades the title label to zero, then BanerTextFadeOutFinish copies the text
 * into the label and fades it back in. Several transitions also read the activity selection held
 * in TEventClassifyItem's static fields.
 */
using Holoville.HOTween;
using UnityEngine;

public class TEventTopBaner : MonoBehaviour
{
	public UIWidget m_Widget;
	public UILabel m_BanerText;
    public UIWidget m_EventGroup;
    public UILabel m_EventText;
	public UILabel m_SortLabel;

    public GameObject m_SortManager;

    public GameObject m_RewardBtn;
    public UILabel m_PlayerNo;
    public UISprite m_PlayerNoPic;
    public UILabel m_RewardText;

	/// <summary>
	/// Title waiting to be shown. It is read only when the fade-out finishes, so a transition may
	/// assign it just after starting the fade, and whatever value it holds at that moment is
	/// displayed.
	/// </summary>
	protected string m_NextText;

    private void Start()
    {
        // The bar starts inactive with alpha 0; FadeIn, IslandToStage and EventPageToStoryStage
        // reactivate it before fading it in.
        m_SortManager.SetActive(false);
        gameObject.SetActive(false);
        m_EventGroup.gameObject.SetActive(false);
        m_RewardBtn.SetActive(false);
        m_PlayerNoPic.gameObject.SetActive(false);
        m_Widget.alpha = 0.0f;
    }

	public void ChangeText(string iText)
	{
		m_NextText = iText;
		// Fades the title to 0 over 0.25 s; the callback then swaps in m_NextText and fades it
		// back up.
		TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, BanerTextFadeOutFinish);
	}

    public void SetEventText(string iText)
    {
        m_EventText.text = iText;
        m_EventGroup.gameObject.SetActive(true);
        // Alpha is reset to 0 so the caption always fades in from invisible, even if it was partly
        // visible.
        m_EventGroup.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_EventGroup, "alpha", 0.25f, EaseType.EaseOutSine);
    }

    public void DisableEventText()
    {
        // The group is deactivated only after the fade ends, through EventFadeOutFinish.
        TCoreTools.BlendingToZero(m_EventGroup, "alpha", 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, EventFadeOutFinish);
    }

    protected void EventFadeOutFinish()
    {
        m_EventGroup.gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        gameObject.SetActive(true);
        // Kills any running tween on the bar first, so a fade still in progress in the other
        // direction does not compete with this one; FadeOut does the same and leaves the object
        // active at alpha 0.
        HOTween.Kill(m_Widget);
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
    }

    public void FadeOut()
    {
		HOTween.Kill(m_Widget);
        TCoreTools.BlendingToZero(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
    }

	protected void BanerTextFadeOutFinish()
	{
		m_BanerText.text = m_NextText;
		TCoreTools.BlendingToOne(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine);
	}

    public void IslandToStage()
    {
        gameObject.SetActive(true);
        SetInfoForStage();
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
    }

    protected void SetInfoForStage()
    {
        m_SortManager.gameObject.SetActive(false);
        // The island name is a fallback: when the selected activity's XML entry has localized
        // text, that text replaces it as the title; otherwise the event group is hidden.
        m_BanerText.text = TGlobal.s_SelectIslandName;

		//eventbar
		if (string.IsNullOrEmpty(TLocalizationSystem.Instance.GetText(TEventClassifyItem.s_SelectActivity.xml_id[TEventClassifyItem.s_SelectXMLIndex].id)))
		{
			m_EventGroup.gameObject.SetActive(false);
		}
		else
		{
			m_BanerText.text = TLocalizationSystem.Instance.GetText(TEventClassifyItem.s_SelectActivity.xml_id[TEventClassifyItem.s_SelectXMLIndex].id);
		}
    }

    public void EventPageToStoryStage()
    {
        gameObject.SetActive(true);
        m_SortManager.gameObject.SetActive(false);
        m_BanerText.text = TLocalizationSystem.Instance.GetText("ROLE_STORY");
        TCoreTools.BlendingToOne(m_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
    }

	public void RefreshSortLabel()
	{
		if (m_SortLabel == null) return;
		// The current sort type's enum value indexes the name table, so s_SortNameAry needs an
		// entry for every sequence type.
		m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
	}

    /// <summary>
    /// FriendToSort, SortToFriend, BattleCheckToFriend and FriendToBattleCheck differ only in the
    /// fade direction of the sort controls and the title key; none of them changes the sort
    /// manager's active state.
    /// </summary>
    public void FriendToSort()
    {
        UIWidget _Widget = m_SortManager.GetComponent<UIWidget>();
        if (_Widget != null)
        {
            TCoreTools.BlendingToZero(_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
        }
		TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
		m_NextText = TLocalizationSystem.Instance.GetText("SORT_BUTTON");
    }

    public void SortToFriend()
    {
        UIWidget _Widget = m_SortManager.GetComponent<UIWidget>();
        if (_Widget != null)
        {
            TCoreTools.BlendingToOne(_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
        }
		TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
		m_NextText = TLocalizationSystem.Instance.GetText("SELECT_FRIEND");
    }

    public void BattleCheckToFriend()
    {
		UIWidget _Widget = m_SortManager.GetComponent<UIWidget>();
		if (_Widget != null)
		{
			TCoreTools.BlendingToOne(_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
		}
		TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
		m_NextText = TLocalizationSystem.Instance.GetText("SELECT_FRIEND");
    }

    public void FriendToBattleCheck()
    {
		UIWidget _Widget = m_SortManager.GetComponent<UIWidget>();
		if (_Widget != null)
		{
			TCoreTools.BlendingToZero(_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
		}
		TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
		m_NextText = TLocalizationSystem.Instance.GetText("BATTLE_CHECK");
    }

    public void FriendToStage()
    {
        UIWidget _Widget = m_SortManager.GetComponent<UIWidget>();
        if (_Widget != null)
        {
            TCoreTools.BlendingToZero(_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
        }
        TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
        // Brings the event caption back, since StageToFriend faded it out without deactivating it.
        TCoreTools.BlendingToOne(m_EventGroup, "alpha", 0.25f, EaseType.EaseOutSine);

        m_NextText = TLocalizationSystem.Instance.GetText(TEventClassifyItem.s_SelectActivity.xml_id[TEventClassifyItem.s_SelectXMLIndex].id);
    }

    public void StageToFriend()
    {
        // The sort controls are activated and zeroed before fading up, because SetInfoForStage and
        // EventPageToStoryStage deactivate them.
        m_SortManager.gameObject.SetActive(true);
        UIWidget _Widget = m_SortManager.GetComponent<UIWidget>();
        if (_Widget != null)
        {
            _Widget.alpha = 0.0f;
            TCoreTools.BlendingToOne(_Widget, "alpha", 0.25f, EaseType.EaseOutSine);
        }
        TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
        TCoreTools.BlendingToZero(m_EventGroup, "alpha", 0.25f, EaseType.EaseOutSine);

        m_NextText = TLocalizationSystem.Instance.GetText("SELECT_FRIEND");
    }

    public void ToPoint()
    {
        m_NextText = TLocalizationSystem.Instance.GetText("RANK_EXCHANGE");
        TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
    }

    public void ToLeaderboard(int iPlayerNo)
    {
        // Ranks 1–3 use a medal sprite with no number. Ranks 4–10 and ranks above 10 show the
        // number over the b and c sprites, so 7 gives the label "7" on pic_pointRank_b. A rank of
        // 0 hides the badge.
        if (!m_RewardBtn.activeSelf) m_RewardBtn.SetActive(true);
        m_PlayerNoPic.cachedGameObject.SetActive(true);

        if (iPlayerNo == 1)
        {
            m_PlayerNoPic.spriteName = "pic_pointRank_1";
            m_PlayerNo.cachedGameObject.SetActive(false);
        }
        else if (iPlayerNo == 2)
        {
            m_PlayerNoPic.spriteName = "pic_pointRank_2";
            m_PlayerNo.cachedGameObject.SetActive(false);
        }
        else if (iPlayerNo == 3)
        {
            m_PlayerNoPic.spriteName = "pic_pointRank_3";
            m_PlayerNo.cachedGameObject.SetActive(false);
        }
        else if (iPlayerNo > 3 && iPlayerNo <= 10)
        {
            m_PlayerNo.cachedGameObject.SetActive(true);
            m_PlayerNo.text = iPlayerNo.ToString();
            m_PlayerNoPic.spriteName = "pic_pointRank_b";
        }
        else if (iPlayerNo > 10)
        {
            m_PlayerNo.cachedGameObject.SetActive(true);
            m_PlayerNo.text = iPlayerNo.ToString();
            m_PlayerNoPic.spriteName = "pic_pointRank_c";
        }
        else if (iPlayerNo == 0)
        {
            m_PlayerNoPic.cachedGameObject.SetActive(false);
        }
        
        m_NextText = TLocalizationSystem.Instance.GetText("LEADERBOARD");
        TCoreTools.BlendingToZero(m_BanerText, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, BanerTextFadeOutFinish);
    }

    public void LeaderboardToPoint()
    {
        // Hides the leaderboard-only reward button and rank badge before the title swap shared
        // with the point view.
        if (m_RewardBtn.activeSelf) m_RewardBtn.SetActive(false);
        if (m_PlayerNoPic.gameObject.activeSelf) m_PlayerNoPic.gameObject.SetActive(false);
        ToPoint();
    }
}
