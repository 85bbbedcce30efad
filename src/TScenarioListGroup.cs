/*
 * Shows the scenario review list as a column of sprite rows that slide in from the right and fade
 * out again, in one of two views: islands (IslandFadeIn) or the talks of one island's stages
 * (StageFadeIn). Both views read TPlayer's stage maps in chapter or activity mode, chosen by the
 * static se_Type. The first row added to an empty m_StageList is m_Source itself and every later
 * row is a clone parented beside it. Building a list only places rows off-screen and sets
 * m_IsReadyFadeIn, and the next Update starts the staggered slide-in. FadeOut tweens rows away and
 * FadeOutFinish tears them down and opens the other view: a stage list leads back to islands, and
 * an island list opens the stage list for s_IslandID when it is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public  class TScenarioListGroup : MonoBehaviour {

	public enum SCENARIO_TYPE
	{
		NONE = 0,
		ISLAND,
		STAGE,
        MAX
	}

    public enum STATUS_TYPE
    {
        NONE = 0,
        CHAPTER,
        ACTIVITY,
        MAX
    }

    /// <summary>
    /// Rows up to this index slide in staggered; when there are more rows, the row at this index
    /// carries FadeInFinish and later rows move with no position delay.
    /// </summary>
    protected const int SHOW_NUM = 6;

	//Static
	protected static TScenarioListGroup s_Instance  = null;
    /// <summary>
    /// Cleared whenever StageFadeIn runs.
    /// </summary>
    public static bool s_IsWatch = false;

    public static Vector3 s_PanelPos;
    public static Vector2 s_PanelOffset;
    public UISprite m_Source;
	public Vector3 m_Offset;
	/// <summary>
	/// Resting position of the first row; row i rests at m_SourcePos + i * m_Offset, and
	/// FadeOutFinish puts m_Source back here.
	/// </summary>
	protected Vector3 m_SourcePos = new Vector3(0, 210f, 0f);
	/// <summary>
	/// Which view is showing; FadeOutFinish reads it to choose the next view, and NONE makes it
	/// destroy the whole object instead.
	/// </summary>
	public SCENARIO_TYPE e_ScenarioType;

	public UIPanel m_Panel;
	protected List<UISprite> m_StageList 	= new List<UISprite>();
	/// <summary>
	/// Callbacks handed to FadeOut; FadeOutFinish invokes them once and then clears the event.
	/// </summary>
	protected event Action m_ScenarioFadeOutCallBack;
    /// <summary>
    /// Raised once rows are built; Update reads it on a later frame, starts the slide-in and lowers
    /// it again.
    /// </summary>
    protected bool m_IsReadyFadeIn          = false;

    /// <summary>
    /// Chooses chapter or activity data for both views; the top tab buttons set it before the list
    /// opens.
    /// </summary>
    public static STATUS_TYPE se_Type = STATUS_TYPE.NONE;
    /// <summary>
    /// Island whose stages open after an island list fades out; IslandFadeIn empties it, so it must
    /// be set again before FadeOut for FadeOutFinish to call StageFadeIn.
    /// </summary>
    public static string s_IslandID         = string.Empty;
    public static string s_IslandKey        = string.Empty;

	//Instance
	public static TScenarioListGroup Instance
	{
		get{return s_Instance;}
	}
	
	/// <summary>
	/// Keeps the first instance as the singleton; a later one removes only this component, not its
	/// GameObject. The template row stays hidden until a list is built.
	/// </summary>
	void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
		}else
		{
			Destroy(this);
		}

		m_Source.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Clears the singleton only when it points to this instance, so a destroyed duplicate does not
	/// unset the live one.
	/// </summary>
	void OnDestroy()
	{
		if(s_Instance == this)
		{
			s_Instance = null;
		}

		m_StageList.Clear();
		m_StageList = null;
	}

    /// <summary>
    /// Each row is made transparent and tweened from its off-screen spot to m_SourcePos + i *
    /// m_Offset while fading to full alpha, both delayed by i times half of s_UISliderTime. With
    /// s_UISliderTime T, row 2 starts at T and ends at 2T. FadeInFinish, which releases the mask,
    /// rides on the last row when there are at most SHOW_NUM rows and on the row at index SHOW_NUM
    /// otherwise; rows beyond it move at once, though their fade still waits i * T/2.
    /// </summary>
    void Update()
    {
        if (m_IsReadyFadeIn == true)
        {
            float posOffsetTime = TGlobal.s_UISliderTime * 0.5f;

            if (m_StageList.Count <= SHOW_NUM)
            {
                for (int i = 0; i < m_StageList.Count; ++i)
                {
                    UISprite showSprite = m_StageList[i];
                    showSprite.alpha = 0f;

                    if (i == m_StageList.Count - 1)
                    {
                        TCoreTools.LocalPositionTo(showSprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutQuart, i * posOffsetTime, 1, true, FadeInFinish);
                    }
                    else
                    {
                        TCoreTools.LocalPositionTo(showSprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutQuart, i * posOffsetTime);
                    }

                    TCoreTools.BlendingToOne(showSprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuart, i * posOffsetTime, 1, true);
                }
            }
            else
            {
                for (int i = 0; i < m_StageList.Count; ++i)
                {
                    UISprite showSprite = m_StageList[i];
                    showSprite.alpha = 0f;

                    if (i == SHOW_NUM)
                    {
                        TCoreTools.LocalPositionTo(showSprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutQuart, i * posOffsetTime, 1, true, FadeInFinish);
                    }
                    else
                    {
                        if (i > SHOW_NUM)
                        {
                            TCoreTools.LocalPositionTo(showSprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutQuart, 0);
                        }
                        else
                        {
                            TCoreTools.LocalPositionTo(showSprite.transform, m_SourcePos + i * m_Offset, TGlobal.s_UISliderTime, EaseType.EaseOutQuart, i * posOffsetTime);
                        }
                    }

                    TCoreTools.BlendingToOne(showSprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuart, i * posOffsetTime, 1, true);
                }
            }

            m_IsReadyFadeIn = false;
        }
    }

    protected void FadeInFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

	/// <summary>
	/// Opens the island view: takes the mask, resets the panel scroll and rebuilds the rows from an
	/// empty list. With se_Type NONE no rows are built.
	/// </summary>
	public void IslandFadeIn()
    {
        TMainMenuUI.Instance.EnableMask();

        e_ScenarioType             = SCENARIO_TYPE.ISLAND;
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset              = Vector2.zero;

        gameObject.SetActive(true);
        // Safe to raise before the build: Update only reads it on a later frame, after
        // ChapterIsland or ActivityIsland has filled m_StageList.
        m_IsReadyFadeIn                 = true;
        m_Source.gameObject.SetActive(true);

        m_StageList.Clear();

        s_IslandID  = string.Empty;
        if (se_Type == STATUS_TYPE.CHAPTER)
        {
           ChapterIsland();
        }
        else if (se_Type == STATUS_TYPE.ACTIVITY)
        {
           ActivityIsland();
        }
    }

    /// <summary>
    /// Collects one key per row. Activity entries whose first stage is cleared or in play and that
    /// have a stage with a first talk other than "0" map to true. Story entries with role data
    /// whose first or second stage is cleared or in play map to false. Dictionary.Add throws if the
    /// same key comes from both maps. Each key then becomes a row, initialised as an activity or a
    /// story row by its flag.
    /// </summary>
    protected void ActivityIsland()
    {
        Dictionary<string, bool> tempHasSpecialStageDatas = new Dictionary<string, bool>();
        foreach (KeyValuePair<string, List<TPlayerData.TStageData>> Data in 
            TPlayer.Instance.PlayerData.m_ActivityStageStatusData)
        {
            // Only the first stage's status decides whether the whole activity is considered.
            if(StageType(Data.Value[0].e_Status) == true)
            {
                List<TPlayerData.TStageData> tempDatas = TPlayer.Instance.PlayerData.m_ActivityStageStatusData[Data.Key];

                for (int i = 0; i < tempDatas.Count; i++)
                {
                    TSpecialStageDataCenter.TStageData tempData = TSpecialStageDataCenter.Instance.GetData(tempDatas[i].m_SerialNumber.ToString());

                    if (tempData.TalkId1.Equals("0") == false)
                    {
                        tempHasSpecialStageDatas.Add(Data.Key, true);
                        // One talk is enough; the break also keeps the same key from being added
                        // twice.
                        break;
                    }
                }
            }
        }

        foreach (KeyValuePair<string, TPlayerData.TStoryStageData> Data in
            TPlayer.Instance.PlayerData.m_StoryStageStatusData)
        {
            TRoleDataCenter.TRoleData tempRoleData = TRoleDataCenter.Instance.GetData(Data.Key);
            if(tempRoleData == null)
            {
                // Story entries without role data are left out.
                continue;
            }

            if (StageType(Data.Value.m_Stage1Status) == true
                || StageType(Data.Value.m_Stage2Status) == true)
            {
                tempHasSpecialStageDatas.Add(Data.Key, false);
            }
        }

        // An empty set releases the mask and hides the template at once, since no fade-in will
        // run.
        if (tempHasSpecialStageDatas.Count == 0)
        {
            FadeInFinish();
            m_Source.cachedGameObject.SetActive(false);
        }

        foreach (KeyValuePair<string, bool> Data in tempHasSpecialStageDatas)
        {
            if (m_StageList.Count == 0)
            {
                m_Source.alpha = 1f;
                // The first row starts one screen width to the right (the larger of the target
                // resolution width and Screen.width), so the slide-in enters from off-screen.
                m_Source.transform.localPosition += new Vector3(
                    Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 
                    0f, 
                    0f);
                m_StageList.Add(m_Source);

                TScenarioInfo temp = m_Source.GetComponent<TScenarioInfo>();
                if (Data.Value == true)
                {
                    temp.ActivityInitial(Data.Key);
                }
                else
                {
                    temp.StoryInitial(Data.Key);
                }
            }
            else
            {
                GameObject temp     = Instantiate(m_Source.gameObject) as GameObject;
                TCoreTools.AddChild(m_Source.transform.parent, temp.transform);
                // Clones are laid out from the already shifted m_Source, so with m_Source at
                // m_SourcePos row n starts one screen width right of its target.
                temp.transform.localPosition = m_Source.transform.localPosition + m_StageList.Count * m_Offset;

                UISprite tempStage  = temp.GetComponent<UISprite>();
                m_StageList.Add(tempStage);

                TScenarioInfo titleInfo = tempStage.GetComponent<TScenarioInfo>();
                if (titleInfo != null)
                {
                    if (Data.Value == true)
                    {
                        titleInfo.ActivityInitial(Data.Key);
                    }
                    else
                    {
                        titleInfo.StoryInitial(Data.Key);
                    }
                }
            }
        }

        // Hand the rows to Update, or end the transition now when there are none.
        if(m_StageList.Count == 0)
        {
            FadeInFinish();
            m_Source.cachedGameObject.SetActive(false);
        }
        else
        {
            m_IsReadyFadeIn = true;
        }
    }

    /// <summary>
    /// Lists islands in the order Enum.GetNames gives for ISLAND_TYPE. An island with stage data
    /// gets a row, passed true when its first stage is cleared or in play. Islands without data are
    /// skipped, except that when the value-0 island has none it is added with false and the loop
    /// stops. A null stage list ends the build early with the rows made so far. The fade-in flag is
    /// left to IslandFadeIn.
    /// </summary>
    protected void ChapterIsland()
    {
        string[] islands = System.Enum.GetNames(typeof(TGlobalEnum.ISLAND_TYPE));
        
        for (int i = 0; i < islands.Length; ++i)
        {
            if (Extension.IsContainsKey(TPlayer.Instance.PlayerData.m_StageStatusData, islands[i]) == false)
            {
                if (islands[i] == System.Enum.GetName(typeof(TGlobalEnum.ISLAND_TYPE), 0))
                {
                    m_Source.alpha = 1f;
                    m_Source.transform.localPosition += new Vector3(
                        Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 
                        0f, 
                        0f);
                    m_StageList.Add(m_Source);

                    TScenarioInfo temp = m_Source.GetComponent<TScenarioInfo>();
                    temp.IslandInitial(islands[i], false);

                    break;
                }
            }
            else
            {
                List<TPlayerData.TStageData> stageData = TPlayer.Instance.PlayerData.m_StageStatusData[islands[i]];
                
                if (stageData == null)
                {
                    return;
                }

                bool tempOpenStage = false;
                if (StageType(stageData[0].e_Status) == true)
                    tempOpenStage = true;

                if (m_StageList.Count == 0)
                {
                    m_Source.alpha = 1f;
                    m_Source.transform.localPosition += new Vector3(
                        Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 
                        0f, 
                        0f);
                    m_StageList.Add(m_Source);

                    TScenarioInfo temp = m_Source.GetComponent<TScenarioInfo>();
                    temp.IslandInitial(islands[i], tempOpenStage);
                }
                else
                {
                    GameObject temp     = Instantiate(m_Source.gameObject) as GameObject;
                    TCoreTools.AddChild(m_Source.transform.parent, temp.transform);
                    temp.transform.localPosition = m_Source.transform.localPosition + m_StageList.Count * m_Offset;

                    UISprite tempIsland = temp.GetComponent<UISprite>();
                    m_StageList.Add(tempIsland);

                    TScenarioInfo temp1 = tempIsland.GetComponent<TScenarioInfo>();
                    if (temp1 != null)
                    {
                        temp1.IslandInitial(islands[i], tempOpenStage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds one talk row; a talk ID of "0" means no talk and adds nothing. iPart is 0 for a stage
    /// with a single talk and 1 or 2 for the halves of a two-talk stage.
    /// </summary>
    protected void CreateScenarioInfo(string iTalkID, int iPart, int iStageNumber)
    {
        if(iTalkID.Equals("0") == true)
        {
            return;
        }

        if (m_StageList.Count == 0)
        {
            m_Source.alpha = 1f;
            m_Source.transform.localPosition += new Vector3(
                Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 
                0f, 
                0f);
            m_StageList.Add(m_Source);

            TScenarioInfo temp = m_Source.GetComponent<TScenarioInfo>();
            temp.StageInitial(iTalkID, iPart, iStageNumber);
        }
        else
        {
            GameObject temp     = Instantiate(m_Source.gameObject) as GameObject;
            TCoreTools.AddChild(m_Source.transform.parent, temp.transform);
            temp.transform.localPosition = m_Source.transform.localPosition + m_StageList.Count * m_Offset;

            UISprite tempStage  = temp.GetComponent<UISprite>();
            m_StageList.Add(tempStage);

            TScenarioInfo stageInfo = tempStage.GetComponent<TScenarioInfo>();
            if (stageInfo != null)
            {
                stageInfo.StageInitial(iTalkID, iPart, iStageNumber);
            }
        }
    }

	/// <summary>
	/// Opens the talk list for one island or activity key without clearing m_StageList, so it
	/// expects the list empty, as FadeOutFinish leaves it. In chapter mode the key must be in
	/// m_StageStatusData or the indexer throws. In activity mode the activity map is tried first
	/// and the story map second; a key in neither leaves no data, so the mask is released and the
	/// method returns.
	/// </summary>
	public void StageFadeIn(string IslandID)
	{
        TMainMenuUI.Instance.EnableMask();

		e_ScenarioType = SCENARIO_TYPE.STAGE;

		gameObject.SetActive(true);
		m_Source.gameObject.SetActive(true);

        if (s_IsWatch == true)
        {
            s_IsWatch = false;
        }

		m_Panel.transform.localPosition = Vector3.zero;
		m_Panel.clipOffset = Vector2.zero;

        string tempTalkID       = string.Empty;
        string tempSecondTalkID = string.Empty;

        List<TPlayerData.TStageData> tempStageDatas = null;

        if(se_Type == STATUS_TYPE.CHAPTER)
        {
            tempStageDatas = 
                TPlayer.Instance.PlayerData.m_StageStatusData[IslandID];
        }
        else if(se_Type == STATUS_TYPE.ACTIVITY)
        {
            if (TPlayer.Instance.PlayerData.m_ActivityStageStatusData.ContainsKey(IslandID) == true)
            {
                tempStageDatas =
                    TPlayer.Instance.PlayerData.m_ActivityStageStatusData[IslandID];
            }
            else if (TPlayer.Instance.PlayerData.m_StoryStageStatusData.ContainsKey(IslandID) == true)
            {
                // Story keys list up to two stages, read from the role's SkillOnStage1 and
                // SkillOnStage2 entries, and finish here without the sort and status loop below.
                TRoleDataCenter.TRoleData tempRoleData = TRoleDataCenter.Instance.GetData(IslandID);

                TPlayerData.TStoryStageData tempStoryStage = TPlayer.Instance.PlayerData.m_StoryStageStatusData[IslandID];
                if (StageType(tempStoryStage.m_Stage1Status) == true)
                {
                    TStageDataCenter.TStageData tempStageData = TStageDataCenter.Instance.GetData(tempRoleData.SkillOnStage1.ToString());
                    StoryScenario(tempStageData, tempStoryStage.m_Stage1Status);
                }

                if (StageType(tempStoryStage.m_Stage2Status) == true)
                {
                    TStageDataCenter.TStageData tempStageData = TStageDataCenter.Instance.GetData(tempRoleData.SkillOnStage2.ToString());
                    StoryScenario(tempStageData, tempStoryStage.m_Stage2Status);
                }

                if (m_StageList.Count == 0)
                {
                    FadeInFinish();
                    m_Source.cachedGameObject.SetActive(false);
                }
                else
                {
                    m_IsReadyFadeIn = true;
                }
                return;
            }
        }

        // With no stage data this releases the mask taken above and returns.
        if(tempStageDatas == null || tempStageDatas.Count == 0)
        {
            FadeInFinish();
            m_Source.cachedGameObject.SetActive(false);
            return;
        }

        //Sort
        for (int i = 0; i < tempStageDatas.Count; i++)
        {
            for (int j = tempStageDatas.Count - 1; j > i; j--)
            {
                if (tempStageDatas[i].m_SerialNumber > tempStageDatas[j].m_SerialNumber)
                {
                    TPlayerData.TStageData tempCatch = tempStageDatas[i];
                    tempStageDatas[i] = tempStageDatas[j];
                    tempStageDatas[j] = tempCatch;
                }
            }
        }

        for (int i = 0; i < tempStageDatas.Count; i++)
		{
			// Cleared stages show both talks; a second talk ID of "0" means one talk, shown as
			// part 0, otherwise parts 1 and 2 follow each other.
			if(tempStageDatas[i].e_Status == TGlobalEnum.STAGE_STATUS.CLEAR)
			{
                if (se_Type == STATUS_TYPE.CHAPTER)
                {
                    TStageDataCenter.TStageData tempData =
                        TStageDataCenter.Instance.GetData(tempStageDatas[i].m_SerialNumber.ToString());

                    tempTalkID          = tempData.TalkId1;
                    tempSecondTalkID    = tempData.TalkId2;
                }
                else if (se_Type == STATUS_TYPE.ACTIVITY)
                {
                    TSpecialStageDataCenter.TStageData tempData =
                        TSpecialStageDataCenter.Instance.GetData(tempStageDatas[i].m_SerialNumber.ToString());

                    tempTalkID          = tempData.TalkId1;
                    tempSecondTalkID    = tempData.TalkId2;
                }

                if (tempSecondTalkID.Equals("0") == true)
                {
                    CreateScenarioInfo(tempTalkID, 0, tempStageDatas[i].m_SerialNumber);
                }
                else
                {
                    CreateScenarioInfo(tempTalkID, 1, tempStageDatas[i].m_SerialNumber);
                    CreateScenarioInfo(tempSecondTalkID, 2, tempStageDatas[i].m_SerialNumber);
                }
			}
			else if(tempStageDatas[i].e_Status == TGlobalEnum.STAGE_STATUS.PLAY)
			{

                if (se_Type == STATUS_TYPE.CHAPTER)
                {
                    TStageDataCenter.TStageData tempData =
                        TStageDataCenter.Instance.GetData(tempStageDatas[i].m_SerialNumber.ToString());

                    tempTalkID = tempData.TalkId1;
                }
                else if (se_Type == STATUS_TYPE.ACTIVITY)
                {
                    TSpecialStageDataCenter.TStageData tempData =
                        TSpecialStageDataCenter.Instance.GetData(tempStageDatas[i].m_SerialNumber.ToString());

                    tempTalkID = tempData.TalkId1;
                }

                CreateScenarioInfo(tempTalkID, 0, tempStageDatas[i].m_SerialNumber);
            }
			else if(tempStageDatas[i].e_Status == TGlobalEnum.STAGE_STATUS.NEW){
				// when new, do nth.
			}
		}

        if (m_StageList.Count == 0)
        {
            FadeInFinish();
            m_Source.cachedGameObject.SetActive(false);
        }
        else
        {
            m_IsReadyFadeIn = true;
        }
	}

    /// <summary>
    /// Applies StageFadeIn's status rule to one story stage: cleared gives one or two talk rows, in
    /// play gives the first talk only, and any other status or a null stage gives none. Rows are
    /// numbered by the stage data's StageNumber.
    /// </summary>
    protected void StoryScenario(TStageDataCenter.TStageData iStageData, TGlobalEnum.STAGE_STATUS iStatus)
    {
        string tempTalkID           = string.Empty;
        string tempSecondTalkID     = string.Empty;
        if (iStageData != null)
        {
            if (iStatus == TGlobalEnum.STAGE_STATUS.CLEAR)
            {
                tempTalkID = iStageData.TalkId1;
                tempSecondTalkID = iStageData.TalkId2;

                if (tempSecondTalkID.Equals("0") == true)
                {
                    CreateScenarioInfo(tempTalkID, 0, iStageData.StageNumber);
                }
                else
                {
                    CreateScenarioInfo(tempTalkID, 1, iStageData.StageNumber);
                    CreateScenarioInfo(tempSecondTalkID, 2, iStageData.StageNumber);
                }
            }
            else if (iStatus == TGlobalEnum.STAGE_STATUS.PLAY)
            {
                tempTalkID = iStageData.TalkId1;
                CreateScenarioInfo(tempTalkID, 0, iStageData.StageNumber);
            }
        }
    }

    /// <summary>
    /// True only for CLEAR and PLAY; every other status, NEW included, returns false.
    /// </summary>
    protected bool StageType(TGlobalEnum.STAGE_STATUS ieType)
    {
        bool tempResult = false;

        switch (ieType)
        {
            case TGlobalEnum.STAGE_STATUS.CLEAR:
                tempResult = true;
                break;

            case TGlobalEnum.STAGE_STATUS.PLAY:
                tempResult = true;
                break;

            default:
                break;
        }
        return tempResult;
    }

	/// <summary>
	/// Each row the panel shows fades out and slides one screen width right, staggered by half of
	/// s_UISliderTime per visible row, while rows outside the panel fade with no delay.
	/// FadeOutFinish rides on the alpha tween of the last visible row, so teardown waits for the
	/// latest-starting visible fade.
	/// </summary>
	public void FadeOut(Action iCallback)
	{
        TMainMenuUI.Instance.EnableMask();
        float posOffsetTime = TGlobal.s_UISliderTime * 0.5f;

        if (m_StageList.Count == 0)
        {
            if (iCallback != null)
            {
                m_ScenarioFadeOutCallBack += iCallback;
            }
            FadeOutFinish();
            return;
        }

        // With no visible row, currentIndex stays -1 and the last row's fade carries FadeOutFinish.
        int currentIndex = -1;
        for(int i = 0; i < m_StageList.Count; ++i)
        {
            if (m_Panel.IsVisible(m_StageList[i]))
            {
                currentIndex = i;
            }
        }

        if (m_Panel != null)
        {
		    int showIndex = 0;
		    for(int i = 0; i < m_StageList.Count; ++i)
		    {
			    UISprite showSprite = m_StageList[i];
			    if(m_Panel.IsVisible(showSprite))
			    {
                    // With visible rows 2, 3 and 4, showIndex gives them delays 0, T/2 and T, and
                    // row 4 carries FadeOutFinish.
                    if(i == currentIndex)
                        TCoreTools.BlendingToZero(showSprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuart, showIndex * posOffsetTime, 1, true, FadeOutFinish);
                    else
                        TCoreTools.BlendingToZero(showSprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuart, showIndex * posOffsetTime, 1, true);
                     
                    TCoreTools.LocalPositionTo(showSprite.transform,
								    m_StageList[i].transform.localPosition + new Vector3(
                                        Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 
										0f, 
										0f), 
									    TGlobal.s_UISliderTime, EaseType.EaseOutQuart, showIndex * posOffsetTime);
				    ++showIndex;
			    }
                else
                {
                    TCoreTools.BlendingToZero(showSprite, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutQuart, 0f, 1, true, (currentIndex < 0 && i == m_StageList.Count - 1) ? new Holoville.HOTween.Core.TweenDelegate.TweenCallback(FadeOutFinish) : null);
                }
            }
        }
		
		if(iCallback != null)
		{
			m_ScenarioFadeOutCallBack += iCallback;
		}
	}
	
	/// <summary>
	/// Row 0, which the builders make m_Source, is hidden and put back at m_SourcePos for reuse,
	/// and every later row, being a clone, is destroyed. The mask is released and the callbacks run
	/// before the next view opens, so they can still change s_IslandID or se_Type.
	/// </summary>
	public void FadeOutFinish()
	{
        if (m_StageList.Count != 0)
        {
            for (int i = 0; i < m_StageList.Count; ++i)
            {
                if (i == 0)
                {
                    m_StageList[i].gameObject.SetActive(false);
                    m_StageList[i].transform.localPosition = m_SourcePos;
                }
                else
                {
                    Destroy(m_StageList[i].gameObject);
                }
            }

            m_StageList.Clear();
        }

        TMainMenuUI.Instance.DisableMask();

        if (m_ScenarioFadeOutCallBack != null)
		{
			m_ScenarioFadeOutCallBack();
            m_ScenarioFadeOutCallBack = null;
		}

		// A stage list returns to the islands; an island list opens s_IslandID's stages only when
		// it is set; with type NONE the whole object is destroyed and unused assets are unloaded.
		if (e_ScenarioType == SCENARIO_TYPE.STAGE)
		{
			IslandFadeIn();
		}
		else if(e_ScenarioType == SCENARIO_TYPE.ISLAND)
		{
            if (string.IsNullOrEmpty(s_IslandID) == true)
            {
                return;
            }

			StageFadeIn(s_IslandID);
		}else
		{
			Destroy(this.gameObject);
			Resources.UnloadUnusedAssets();
		}
	}
}
