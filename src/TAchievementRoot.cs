/*
 * Runs the achievement board as a singleton panel. FadeIn builds one row for each achievement the
 * player should see, sorts the rows and slides the board in from the right. FadeOut slides it
 * away, removes the rows and destroys the object. The first row reuses the scene's source sprite,
 * and the other rows are clones of it placed at fixed offsets. FadeIn only sets a flag, and the
 * slide-in tweens start on the next Update. Each transition enables the main-menu input mask at
 * its start and disables it when its tween finishes.
 */
using System.Collections.Generic;

using Holoville.HOTween;

using UnityEngine;

public class TAchievementRoot : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake, and any later instance destroys itself in Awake.
    /// OnDestroy clears it only when this instance owns it.
    /// </summary>
    protected static TAchievementRoot			s_Instance		= null;

    public UIPanel								m_Panel;
    public UISprite								m_Source;
    public Vector3								m_Offset;
    public Transform							m_Board;

    protected bool								m_IsReadyFadeIn;

    /// <summary>
    /// Home positions captured in Awake, before any fade moves things. Rows are laid out from
    /// m_SourcePos, and the board tweens back to m_BoardPos.
    /// </summary>
    protected Vector3							m_SourcePos;
    protected Vector3							m_BoardPos;
    protected List<UISprite>					m_AchievementList		= new List<UISprite>();
    /// <summary>
    /// Callbacks passed to FadeOut, run once in FadeOutFinish and then cleared so none runs twice.
    /// </summary>
    protected event System.Action				m_AchievementFadeOutCallBack;

    public static TAchievementRoot Instance {
        get {
            return s_Instance;
        }
    }

    private void Awake() {
        if (s_Instance == null) {
            s_Instance = this;

            m_SourcePos	= m_Source.transform.localPosition;
            m_BoardPos = m_Board.transform.localPosition;
            m_Source.cachedGameObject.SetActive(false);
            transform.gameObject.SetActive(false);
        }
        else {
            Destroy(gameObject);
        }
    }

    private void OnDestroy() {
        if (s_Instance == this) {
            s_Instance = null;
        }
        m_AchievementList.Clear();
        m_AchievementList = null;
    }

    private void Update() {
        if (m_IsReadyFadeIn) {
            // The slide waits half the slider time. For example, with a slider time of 0.4 s the
            // board starts moving after 0.2 s and arrives at 0.6 s.
            float lDelay = TGlobal.s_UISliderTime * 0.5f;

            // Only the position tween carries FadeInFinish, so the mask is released once the board
            // is home. The alpha tween runs alongside with no callback.
            TCoreTools.LocalPositionTo(m_Board.transform, m_BoardPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, lDelay, 1, true, FadeInFinish);
            TCoreTools.BlendingToOne(m_Board, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, lDelay, 1, true, null);
            m_IsReadyFadeIn = false;
        }
    }

    public void FadeIn() {
		TMainMenuUI.Instance.EnableMask();

        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        transform.gameObject.SetActive(true);
        m_Source.gameObject.SetActive(true);

        // Shifts the board right by one screen width, taken as the wider of the target resolution
        // and the actual screen. The next Update then slides it back to m_BoardPos.
        m_Board.transform.localPosition += new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0);
        m_IsReadyFadeIn = true;

        bool lIsConnect = TConnectServer.Instance.IsConnected();
        int lAchNum = 0;

        // With no achievement records, the mask is released at once and the template is hidden.
        // The flag set above still lets the empty board slide in on the next Update, which calls
        // FadeInFinish again.
        if (TPlayer.Instance.PlayerData.m_AchievementList == null || TPlayer.Instance.PlayerData.m_AchievementList.Count == 0) {
            FadeInFinish();
            m_Source.gameObject.SetActive(false);
            return;
        }

        // Only entries whose Show is SHOW or ACHIEVEMENT_SUCCESS and that pass IsFinishAch get a
        // row. lAchNum is the count of rows made so far and becomes the next row's index.
        foreach (KeyValuePair<string, TAchievementDataCenter.TAchievementData> lPair in TAchievementDataCenter.Instance.DataMap) {
            if (lPair.Value.Show == (int) TGlobalEnum.ACHIEVEMENT_SHOW.SHOW || lPair.Value.Show == (int) TGlobalEnum.ACHIEVEMENT_SHOW.ACHIEVEMENT_SUCCESS) {
                if (IsFinishAch(lPair.Value, lIsConnect, lPair.Value.Show)) {
                    CreateAchievementInfo(lPair.Value, lIsConnect, lAchNum, lPair.Value.Show);
                    lAchNum++;
                }
            }
        }

        ReSort();
    }

    /// <summary>
    /// Index 0 fills m_Source itself instead of cloning it, so the template is only filled when the
    /// first row is created with index 0.
    /// </summary>
    protected void CreateAchievementInfo(TAchievementDataCenter.TAchievementData iAchData, bool iIsConnect, int iIndex, int iShow) {
        if (iIndex == 0) {
            TAchievementInfo lInfo = m_Source.GetComponent<TAchievementInfo>();

            if (lInfo != null) {
                lInfo.Initial(iAchData, iIsConnect, iShow);
            }

            m_AchievementList.Add(m_Source);
        }
        else {
            GameObject lTemp = Instantiate(m_Source.gameObject);

            TCoreTools.AddChild(m_Source.transform.parent, lTemp.transform);
            // For example, with m_Offset (0, -80, 0), index 3 lands 240 units below the template.
            // ReSort later overwrites this position.
            lTemp.transform.localPosition = m_SourcePos + (float) iIndex * m_Offset;

            UISprite lNewSprite = lTemp.GetComponent<UISprite>();
            if (lNewSprite == null) {
                return;
            }

            TAchievementInfo lInfo = lTemp.GetComponent<TAchievementInfo>();

            if (lInfo != null) {
                lInfo.Initial(iAchData, iIsConnect, iShow);
            }

            m_AchievementList.Add(lNewSprite);
        }
    }

    /// <summary>
    /// Exchange sort: slot i is compared with each later slot from the end back and swapped when
    /// the later row should come first. Unfinished rows go before finished ones, and within the
    /// same state the lower m_AchNum goes first. For example, (finished 2, unfinished 5, unfinished
    /// 1) becomes (unfinished 1, unfinished 5, finished 2).
    /// </summary>
    protected void ReSort() {
        if (m_AchievementList != null) {
            for (int i = 0; i < m_AchievementList.Count; i++) {
                TAchievementInfo lInfo = m_AchievementList[i].GetComponent<TAchievementInfo>();

                for (int j = m_AchievementList.Count - 1; j > i; j--) {
                    // Read again on each pass because a swap may have put a different row in slot
                    // i.
                    lInfo = m_AchievementList[i].GetComponent<TAchievementInfo>();
                    TAchievementInfo lInfo2 = m_AchievementList[j].GetComponent<TAchievementInfo>();

                    if (lInfo.m_IsFinish == true) {
                        if (lInfo2.m_IsFinish == false) {
                            UISprite lTemp = m_AchievementList[i];
                            m_AchievementList[i] = m_AchievementList[j];
                            m_AchievementList[j] = lTemp;
                        }
                        else if (lInfo.m_AchNum > lInfo2.m_AchNum) {
                            UISprite lTemp = m_AchievementList[i];
                            m_AchievementList[i] = m_AchievementList[j];
                            m_AchievementList[j] = lTemp;
                        }
                    }
                    else {
                        if (lInfo2.m_IsFinish == false) {
                            if (lInfo.m_AchNum > lInfo2.m_AchNum) {
                                UISprite lTemp = m_AchievementList[i];
                                m_AchievementList[i] = m_AchievementList[j];
                                m_AchievementList[j] = lTemp;
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < m_AchievementList.Count; i++) {
                m_AchievementList[i].transform.localPosition = m_SourcePos + (float) i * m_Offset;
            }
        }
    }

    /// <summary>
    /// Offline, every candidate passes. Online, a SHOW entry passes when its RequireAchID is "0",
    /// or when a record in the player's achievement list matches its own ID or its prerequisite ID
    /// and has m_JustGet set. An ACHIEVEMENT_SUCCESS entry passes only through a matching m_JustGet
    /// record in the hidden list.
    /// </summary>
    protected bool IsFinishAch(TAchievementDataCenter.TAchievementData iData, bool iIsConnect, int iShow) {
        if (iIsConnect == true) {
            if (iShow == (int) TGlobalEnum.ACHIEVEMENT_SHOW.SHOW) {
                if (iData.RequireAchID.Equals("0") == true) {
                    return true;
                }

                for (int i = 0; i < TPlayer.Instance.PlayerData.m_AchievementList.Count; i++) {
                    if (TPlayer.Instance.PlayerData.m_AchievementList[i].m_AchievementID.Equals(iData.AchID) == true 
                        || TPlayer.Instance.PlayerData.m_AchievementList[i].m_AchievementID.Equals(iData.RequireAchID) == true) {
                            
                        if (TPlayer.Instance.PlayerData.m_AchievementList[i].m_JustGet == true) {
                            return true;
                        }
                    }
                }

            }
            else if (iShow == (int) TGlobalEnum.ACHIEVEMENT_SHOW.ACHIEVEMENT_SUCCESS) {
                for (int i = 0; i < TPlayer.Instance.PlayerData.m_HideAchievementList.Count; i++) {
                    if (TPlayer.Instance.PlayerData.m_HideAchievementList[i].m_AchievementID.Equals(iData.AchID) == true) {
                        if (TPlayer.Instance.PlayerData.m_HideAchievementList[i].m_JustGet == true) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        return true;
    }

    protected void FadeInFinish() {
        TMainMenuUI.Instance.DisableMask();
    }

    public void FadeOut(System.Action iCallBack) {
		TMainMenuUI.Instance.EnableMask();

        HOTween.Kill(m_Panel);
        // The panel slides one screen width right of the board's current position. Its alpha tween
        // carries FadeOutFinish, so teardown waits for the fade.
        TCoreTools.LocalPositionTo(m_Panel.transform, m_Board.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0),
            TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, null);
        TCoreTools.BlendingToZero(m_Panel, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);

        HOTween.Kill(m_Board);
        TCoreTools.LocalPositionTo(m_Board.transform, m_Board.transform.localPosition + new Vector3(Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width), 0, 0),
            TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, null);

        if (iCallBack != null) {
            // Added to the event, so callbacks from repeated FadeOut calls all run.
            m_AchievementFadeOutCallBack += iCallBack;
        }
    }

    protected void FadeOutFinish() {
        // Hides m_Source, moves the first list entry back to m_SourcePos and destroys every other
        // entry.
        if (m_AchievementList.Count != 0) {
            for (int i = 0; i < m_AchievementList.Count; i++) {
                if (i == 0) {
                    m_Source.gameObject.SetActive(false);
                    m_AchievementList[i].transform.localPosition = m_SourcePos;
                }
                else {
                    Destroy(m_AchievementList[i].gameObject);
                }
            }

            m_AchievementList.Clear();
        }

		TMainMenuUI.Instance.DisableMask();

        if (m_AchievementFadeOutCallBack != null) {
            m_AchievementFadeOutCallBack();
            m_AchievementFadeOutCallBack = null;
        }

        Destroy(gameObject);

        Resources.UnloadUnusedAssets();
    }
}
