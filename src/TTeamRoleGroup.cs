/*
 * Builds a grid of member head icons from the sorted and filtered list, or from the player's full
 * member list when that list is null. The first member reuses the scene's template head,
 * m_MemberHeadSource. Each further member gets a clone of it, placed by index in rows of ROW_COUNT
 * cells. Three lists are filled together for heads, widgets and members. FadeIn and Refresh both
 * build the grid. Refresh first destroys the old clones and then calls ReSort, which moves the
 * selected member and the temporary team's members to the front. Fade callbacks are gathered in
 * events and fired once by the finish methods.
 */
using System;
using System.Collections.Generic;
using static TGlobalEnum;
using UnityEngine;

public class TTeamRoleGroup : MonoBehaviour {

    /// <summary>
    /// Used as the number of cells per row: index i goes to column i % 5 and row i / 5, so index 7
    /// sits at column 2, row 1.
    /// </summary>
    public const int ROW_COUNT = 5;
    /// <summary>
    /// Set by the first instance to run Awake. A later instance destroys its own component and
    /// leaves this one in place.
    /// </summary>
    protected static TTeamRoleGroup s_Instance;
    public static TTeamRoleGroup Instance {
        get { return s_Instance; }
    }

    /// <summary>
    /// Step between cells: x per column, y per row, with a negative y so rows run downward. With
    /// the default values, index 7 sits at m_SourcePos + (280, -140).
    /// </summary>
    public Vector3 m_Offset = new Vector3(140, -140, 0);
    public TMemberHeadInfo m_MemberHeadSource;
    /// <summary>
    /// Entry 0 is always the template head itself. It is deactivated or reused but never destroyed
    /// by this class.
    /// </summary>
    public List<TMemberHeadInfo> m_MemberHeadList = new List<TMemberHeadInfo>();
    /// <summary>
    /// Read by FixedUpdate, which uses the same index into m_MemberHeadList to find the head for
    /// each widget.
    /// </summary>
    protected List<UIWidget> m_MemberWidgeList = new List<UIWidget>();
    protected List<TPlayerData.TMember> m_MemberList = new List<TPlayerData.TMember>();
    protected bool m_IsReadyFadeIn = false;

    [HideInInspector]
    public UIPanel m_Panel;
    /// <summary>
    /// Local position of cell 0. It is captured once in Awake, because ReSort and the layout code
    /// later move the template head.
    /// </summary>
    protected Vector3 m_SourcePos;
    public UIDragScrollView m_Drag;    
    
    protected void Awake() {        
        if(s_Instance == null) {
            s_Instance = this;
            m_Panel = GetComponent<UIPanel>();
            m_SourcePos = m_MemberHeadSource.transform.localPosition;

            // The saved sort is applied only when it differs from TIME. GetInt gives 0
            // when the key is missing, so this applies only if TIME is 0.
            if (PlayerPrefs.GetInt("TeamSortType") != (int)SEQUENCE_TYPE.TIME) {
                TSequenceAndFilter.se_SequenceType = (SEQUENCE_TYPE)PlayerPrefs.GetInt("TeamSortType");
            }

        } else {
            // Destroys only this component, not the GameObject it is on.
            Destroy(this);
        }        
    }

    void OnDestroy() {
        m_MemberHeadList.Clear();
        m_MemberHeadList = null;

        m_MemberHeadSource = null;

        m_MemberWidgeList.Clear();
        m_MemberWidgeList = null;

        m_MemberList.Clear();
        m_MemberList = null;
    }

    /// <summary>
    /// Each head's data root is turned on only while its widget lies in the panel's visible area.
    /// The data roots of scrolled-out heads are turned off on every fixed step.
    /// </summary>
    void FixedUpdate() {
        if (m_Panel != null) {
            for (int i = 0; i < m_MemberWidgeList.Count; ++i) {
                if (m_Panel.IsVisible(m_MemberWidgeList[i])) {                    
                    m_MemberHeadList[i].m_DataRoot.SetActive(true);
                } else {                    
                    m_MemberHeadList[i].m_DataRoot.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Destroys every clone but keeps the template. The template's active state and m_MemberList
    /// are left unchanged.
    /// </summary>
    public void ClearMemberData() {
        for (int i = 0; i < m_MemberHeadList.Count; ++i) {
            if (m_MemberHeadList[i] == m_MemberHeadSource) {
                continue;
            }

            Destroy(m_MemberHeadList[i].gameObject);
        }

        m_MemberHeadList.Clear();
        m_MemberWidgeList.Clear();
    }

    /// <summary>
    /// Returns at once when there is no player. Otherwise it saves the current sort type and
    /// applies sorting and filtering only once the tutorial is finished. During the tutorial,
    /// dragging the list is turned off and the existing sorted list is used as it is.
    /// </summary>
    public void FadeIn(Action iCallback) {
        if (TPlayer.Instance == null) {
            return;
        }

        PlayerPrefs.SetInt("TeamSortType", (int)TSequenceAndFilter.se_SequenceType);
        if (TPlayer.Instance.PlayerData.m_ToturialType == TUTORIAL_TYPE.FINISH) {
            TSequenceAndFilter.SequenceAndFilter(false);
        } else {
            m_Drag.enabled = false;
        }

        // The sort enum's integer value indexes s_SortNameAry, so the array must hold an entry for
        // every sort type.
        TTeamUI.Instance.m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);

        gameObject.SetActive(true);
        m_MemberHeadList.Clear();
        m_MemberList.Clear();
        m_MemberWidgeList.Clear();
        // A non-null but empty sorted list hides the template and returns early. In that case the
        // callback is not registered and m_IsReadyFadeIn stays unchanged.
        if (TSequenceAndFilter.s_SequenceMemberList != null) {
            if (TSequenceAndFilter.s_SequenceMemberList.Count == 0) {
                m_MemberHeadSource.gameObject.SetActive(false);
                return;
            }

            for (int i = 0; i < TSequenceAndFilter.s_SequenceMemberList.Count; ++i) {
                // Index 0 reuses the template, so its alpha and scale are reset to 1 before it is
                // filled with the member.
                if (i == 0) {
                    UIWidget _Widget = m_MemberHeadSource.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        _Widget.alpha = 1;
                        m_MemberWidgeList.Add(_Widget);
                    }

                    m_MemberHeadSource.transform.localScale = Vector3.one;
                    m_MemberHeadList.Add(m_MemberHeadSource);
                    m_MemberList.Add(TSequenceAndFilter.s_SequenceMemberList[i]);
                    m_MemberHeadSource.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
                    m_MemberHeadSource.gameObject.SetActive(true);
                } else {
                    // Clones are parented under the template's parent, so their local positions
                    // use the same space as m_SourcePos.
                    GameObject _Go = Instantiate(m_MemberHeadSource.gameObject);
                    TCoreTools.AddChild(m_MemberHeadSource.transform.parent, _Go.transform);

                    int _Column = i % ROW_COUNT;
                    int _Row = i / ROW_COUNT;

                    _Go.transform.localPosition = m_SourcePos + new Vector3(_Column * m_Offset.x, _Row * m_Offset.y);

                    TMemberHeadInfo _Info = _Go.GetComponent<TMemberHeadInfo>();
                    if (_Info != null) {
                        m_MemberHeadList.Add(_Info);
                        m_MemberList.Add(TSequenceAndFilter.s_SequenceMemberList[i]);
                        _Info.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
                    }

                    UIWidget _Widget = _Go.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        m_MemberWidgeList.Add(_Widget);
                    }


                    _Go.gameObject.SetActive(true);
                }
            }
        } else {
            // A null sorted list means no sort or filter result is available, so the layout
            // follows the player's own member order.
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; ++i) {
                if (i == 0) {
                    UIWidget _Widget = m_MemberHeadSource.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        _Widget.alpha = 1;
                        m_MemberWidgeList.Add(_Widget);
                    }

                    m_MemberHeadSource.transform.localScale = Vector3.one;
                    m_MemberHeadList.Add(m_MemberHeadSource);
                    m_MemberList.Add(TPlayer.Instance.PlayerData.m_MemberList[i]);
                    m_MemberHeadSource.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
                    m_MemberHeadSource.gameObject.SetActive(true);
                } else {
                    GameObject _Go = Instantiate(m_MemberHeadSource.gameObject);
                    TCoreTools.AddChild(m_MemberHeadSource.transform.parent, _Go.transform);

                    int _Column = i % ROW_COUNT;
                    int _Row = i / ROW_COUNT;

                    _Go.transform.localPosition = m_SourcePos + new Vector3(_Column * m_Offset.x, _Row * m_Offset.y);

                    TMemberHeadInfo _Info = _Go.GetComponent<TMemberHeadInfo>();
                    if (_Info != null) {
                        m_MemberHeadList.Add(_Info);
                        m_MemberList.Add(TPlayer.Instance.PlayerData.m_MemberList[i]);
                        _Info.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
                    }

                    UIWidget _Widget = _Go.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        m_MemberWidgeList.Add(_Widget);
                    }

                    _Go.gameObject.SetActive(true);
                }
            }
        }

        // The callback is not run here. FadeInFinish invokes every callback added so far and then
        // clears the event.
        m_IsReadyFadeIn = true;
        if (iCallback != null) {
            m_FadeInCallBack += iCallback;
        }
    }

    protected event Action m_FadeInCallBack;
    /// <summary>
    /// Clearing the event after firing means each registered callback runs only once. Later fades
    /// must register again.
    /// </summary>
    protected void FadeInFinish() {
        if (m_FadeInCallBack != null) {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
    }

    /// <summary>
    /// Matches members to heads by serial number and updates each matching head's favorite mark,
    /// without rebuilding the grid. A member that has no head is skipped. An empty sorted list
    /// changes nothing.
    /// </summary>
    public void RefreshFavourite() {
        if (TSequenceAndFilter.s_SequenceMemberList != null) {
            if (TSequenceAndFilter.s_SequenceMemberList.Count == 0) {                
                return;
            }

            for (int i = 0; i < TSequenceAndFilter.s_SequenceMemberList.Count; ++i) {
                for (int j = 0; j < m_MemberHeadList.Count; ++j) {
                    if (m_MemberHeadList[j].Member.m_SerialNumber == TSequenceAndFilter.s_SequenceMemberList[i].m_SerialNumber) {
                        m_MemberHeadList[j].SetFavorite(TSequenceAndFilter.s_SequenceMemberList[i]);
                        break;
                    }
                }
            }
        } else {
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; ++i) {
                for (int j = 0; j < m_MemberHeadList.Count; ++j) {
                    if (m_MemberHeadList[j].Member.m_SerialNumber == TPlayer.Instance.PlayerData.m_MemberList[i].m_SerialNumber) {
                        m_MemberHeadList[j].SetFavorite(TPlayer.Instance.PlayerData.m_MemberList[i]);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid from the current sorted list without re-running the sort and filter. It
    /// then scrolls back to the start and moves the team to the front. The saved sort type and the
    /// label are refreshed first, so they match the rebuilt order.
    /// </summary>
    public void Refresh() {
        if (TPlayer.Instance == null) {
            return;
        }
        PlayerPrefs.SetInt("TeamSortType", (int)TSequenceAndFilter.se_SequenceType);
        
        TTeamUI.Instance.m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
        if (m_MemberHeadList.Count > 0) {
            for (int i = 0; i < m_MemberHeadList.Count; ++i) {
                // The template is deactivated rather than destroyed, because it is the source
                // every clone is copied from.
                if (m_MemberHeadList[i] == m_MemberHeadSource) {
                    m_MemberHeadSource.gameObject.SetActive(false);
                } else {
                    Destroy(m_MemberHeadList[i].gameObject);
                }
            }

            m_MemberWidgeList.Clear();
            m_MemberList.Clear();
            m_MemberHeadList.Clear();
        }   
     
        if (TSequenceAndFilter.s_SequenceMemberList != null) {
            if (TSequenceAndFilter.s_SequenceMemberList.Count == 0) {
                // With nothing to show, the method returns before the scroll reset and ReSort, so
                // the panel keeps its current offset.
                m_MemberHeadSource.gameObject.SetActive(false);
                return;
            }

            for (int i = 0; i < TSequenceAndFilter.s_SequenceMemberList.Count; ++i) {
                if(i == 0){
                    UIWidget _Widget = m_MemberHeadSource.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        _Widget.alpha = 1;
                        m_MemberWidgeList.Add(_Widget);
                    }
                    
                    m_MemberHeadSource.transform.localScale = Vector3.one;
                    m_MemberHeadList.Add(m_MemberHeadSource);
                    m_MemberList.Add(TSequenceAndFilter.s_SequenceMemberList[i]);
                    m_MemberHeadSource.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
                    m_MemberHeadSource.gameObject.SetActive(true);
                }else{
                    GameObject _Go = Instantiate(m_MemberHeadSource.gameObject);
                    TCoreTools.AddChild(m_MemberHeadSource.transform.parent, _Go.transform);

                    int _Column = i % ROW_COUNT;
                    int _Row = i / ROW_COUNT;

                    _Go.transform.localPosition = m_SourcePos + new Vector3(_Column * m_Offset.x, _Row * m_Offset.y);

                    TMemberHeadInfo _Info = _Go.GetComponent<TMemberHeadInfo>();
                    if (_Info != null) {
                        m_MemberHeadList.Add(_Info);
                        m_MemberList.Add(TSequenceAndFilter.s_SequenceMemberList[i]);
                        _Info.Initial(TSequenceAndFilter.s_SequenceMemberList[i]);
                    }

                    UIWidget _Widget = _Go.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        m_MemberWidgeList.Add(_Widget);
                    }
                    _Go.gameObject.SetActive(true);
                }
            }
        } else {
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_MemberList.Count; ++i) {
                if (i == 0 ) {
                    UIWidget _Widget = m_MemberHeadSource.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        _Widget.alpha = 1;
                        m_MemberWidgeList.Add(_Widget);
                    }
                    
                    m_MemberHeadSource.transform.localScale = Vector3.one;
                    m_MemberHeadList.Add(m_MemberHeadSource);
                    m_MemberList.Add(TPlayer.Instance.PlayerData.m_MemberList[i]);
                    m_MemberHeadSource.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
                    m_MemberHeadSource.gameObject.SetActive(true);
                } else {
                    GameObject _Go = Instantiate(m_MemberHeadSource.gameObject);
                    TCoreTools.AddChild(m_MemberHeadSource.transform.parent, _Go.transform);

                    int _Column = i % ROW_COUNT;
                    int _Row = i / ROW_COUNT;

                    _Go.transform.localPosition = m_SourcePos + new Vector3(_Column * m_Offset.x, _Row * m_Offset.y);

                    TMemberHeadInfo _Info = _Go.GetComponent<TMemberHeadInfo>();
                    if (_Info != null) {
                        m_MemberHeadList.Add(_Info);
                        m_MemberList.Add(TPlayer.Instance.PlayerData.m_MemberList[i]);
                        _Info.Initial(TPlayer.Instance.PlayerData.m_MemberList[i]);
                    }

                    UIWidget _Widget = _Go.GetComponent<UIWidget>();
                    if (_Widget != null) {
                        m_MemberWidgeList.Add(_Widget);
                    }

                    _Go.gameObject.SetActive(true);
                }
            }
        }

        // Zeroing both the panel position and the clip offset together scrolls the view back to
        // its first row.
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;

        //re-sort the role for tempTeam to top;
        ReSort();
    }

    /// <summary>
    /// Only registers the callback. Nothing is animated here; FadeOutFinish fires and clears the
    /// registered callbacks.
    /// </summary>
    public void FadeOut(Action iCallback) {
        if (iCallback != null) {
            m_FadeOutCallBack += iCallback;
        }
    }

    protected event Action m_FadeOutCallBack;
    protected void FadeOutFinish() {
        if (m_FadeOutCallBack != null) {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }

    /// <summary>
    /// Activates one head per frame, waits one more frame and then calls FadeInFinish. With 12
    /// heads this takes 13 frames.
    /// </summary>
    protected System.Collections.IEnumerator MemberShow() {
        int _I = 0;
        while (_I < m_MemberHeadList.Count) {
            TMemberHeadInfo _Member = m_MemberHeadList[_I];
            _Member.gameObject.SetActive(true);
            yield return null;
            _I++;
        }

        yield return null;

        FadeInFinish();
    }

    public void CancelAll() {
        foreach (TMemberHeadInfo _Info in m_MemberHeadList) {
            _Info.Cancel();
        }
    }

    /// <summary>
    /// A serial number of -1 means there is no member, so nothing is marked. Otherwise only the
    /// first head with a matching serial number is marked.
    /// </summary>
    public void MarkUpMember(TPlayerData.TMember iMember, TGlobalEnum.MEMBER_TYPE iMemberType) {
        if (iMember.m_SerialNumber == -1) {
            return;
        }

        foreach (TMemberHeadInfo _Info in m_MemberHeadList) {
            if (_Info.Member.m_SerialNumber == iMember.m_SerialNumber) {
                _Info.MarkUp(iMemberType);
                break;
            }
        }
    }

    //replace the role's position for temp team to top    
    public void ReSort() {
        // _Position counts the cells filled so far. In SINGLE mode with a real selection, the
        // selected member goes to cell 0. Each temporary team member follows in team order, and
        // every other head comes after them. For example, with selection S and team [S, A, B]: S
        // takes cell 0, S is skipped in the team loop, A takes 1, B takes 2, and the remaining
        // heads start at 3.
        int _Position = 0;
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.clipOffset = Vector2.zero;
        //same clone member
        if (TTeamUI.se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE && TTeamUI.Instance.SingleSelectMember.m_SerialNumber != -1) {
            foreach (TMemberHeadInfo _Head in m_MemberHeadList) {
                if (_Head.Member.m_SerialNumber == TTeamUI.Instance.SingleSelectMember.m_SerialNumber) {
                    _Head.transform.localPosition = m_SourcePos;
                    _Position += 1;
                    break;
                }
            }
        }

        //team member
        foreach (TPlayerData.TMember _Member in TTeamUI.Instance.TempTeam.m_TeamMember) {
            // Skips the selected member here so it does not take a second cell after already being
            // placed at cell 0.
            if (TTeamUI.se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE && _Member.m_SerialNumber == TTeamUI.Instance.SingleSelectMember.m_SerialNumber) {
                continue;
            }
            foreach (TMemberHeadInfo _Head in m_MemberHeadList) {
                if (_Head.Member.m_SerialNumber == _Member.m_SerialNumber) {
                    int _Column = _Position % ROW_COUNT;
                    int _Row = _Position / ROW_COUNT;
                    _Head.transform.localPosition = m_SourcePos + new Vector3(_Column * m_Offset.x, _Row * m_Offset.y);
                    _Position += 1;
                    break;
                }
            }
        }

        //leave role
        foreach (TMemberHeadInfo _Head in m_MemberHeadList) {
            // Team slots 0 to 2 are read directly, so the team list must hold at least three
            // entries. Heads matching any of these three were placed by the loop above.
            if (_Head.Member.m_SerialNumber == TTeamUI.Instance.TempTeam.m_TeamMember[0].m_SerialNumber ||
                _Head.Member.m_SerialNumber == TTeamUI.Instance.TempTeam.m_TeamMember[1].m_SerialNumber ||
                _Head.Member.m_SerialNumber == TTeamUI.Instance.TempTeam.m_TeamMember[2].m_SerialNumber){
                continue;
            }

            int _Column = _Position % ROW_COUNT;
            int _Row = _Position / ROW_COUNT;
            _Head.transform.localPosition = m_SourcePos + new Vector3(_Column * m_Offset.x, _Row * m_Offset.y);
            _Position += 1;
        }
    }
}
