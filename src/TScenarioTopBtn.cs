/*
 * Runs the chapter and activity tabs above the scenario review list as a singleton. Each click
 * highlights its own tab, dims the other label, writes the matching mode to
 * TScenarioListGroup.se_Type and only then changes TVillage's status, so whatever that change
 * opens reads the new mode. The tabs start hidden; OpenAndClick shows both and selects the chapter
 * tab.
 */
using UnityEngine;

public class TScenarioTopBtn : MonoBehaviour {
    protected static TScenarioTopBtn s_Instance = null;

    public GameObject m_ChapterBtn;
    public GameObject m_ActivityBtn;

    public UILabel m_ChapterLabel;
    public UILabel m_ActivityLabel;

    protected UISprite m_ChapterSprite;
    protected UISprite m_ActivitySprite;

    public static TScenarioTopBtn Instance
    {
        get { return s_Instance; }
    }

	// Use this for initialization
	void Awake () {
        // Only the first instance wires the click handlers; a duplicate destroys just this
        // component.
        if (s_Instance == null)
        {
            s_Instance = this;

            UIEventListener.Get(m_ChapterBtn).onClick = OnChapterClick;
            UIEventListener.Get(m_ActivityBtn).onClick = OnActivityClick;

            m_ChapterSprite = m_ChapterBtn.GetComponent<UISprite>();
            m_ActivitySprite = m_ActivityBtn.GetComponent<UISprite>();

            CloseBtn();
        }
        else
        {
            Destroy(this);
        }
	}

    protected void OnChapterClick(GameObject iObj)
    {
        m_ChapterSprite.spriteName = "btn_tag_on";
        m_ActivitySprite.spriteName = "btn_tag_off";

        m_ChapterLabel.alpha = 1f;
        m_ActivityLabel.alpha = 0.5f;

        TScenarioListGroup.se_Type = TScenarioListGroup.STATUS_TYPE.CHAPTER;

        TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.SCENARIO_REVIEW);
    }

    protected void OnActivityClick(GameObject iObj)
    {
        TScenarioListGroup.se_Type = TScenarioListGroup.STATUS_TYPE.ACTIVITY;

        m_ChapterSprite.spriteName = "btn_tag_off";
        m_ActivitySprite.spriteName = "btn_tag_on";

        m_ChapterLabel.alpha = 0.5f;
        m_ActivityLabel.alpha = 1f;

        TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.ACTIVITY_REVIEW);
    }

    public void OpenAndClick()
    {
        m_ChapterBtn.SetActive(true);
        m_ActivityBtn.SetActive(true);

        OnChapterClick(m_ChapterBtn);
    }

    public void CloseBtn()
    {
        m_ChapterBtn.SetActive(false);
        m_ActivityBtn.SetActive(false);
    }
}
