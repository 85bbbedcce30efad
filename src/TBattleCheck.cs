/*
 * Runs a team check screen as a carousel of three team panels over five team slots, with page dots
 * and a boss panel. FadeIn gives each panel a team around the player's selected index and slides
 * the team root in from the right. When that tween ends, the queued callbacks run and the side
 * panels appear. Next and Pre rotate the panels' roles and move the selection in TPlayer. FadeOut
 * slides the root back out and deactivates the screen.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TBattleCheck : MonoBehaviour {
    public GameObject   m_TeamRoot;
    public TBattleGroup m_BattleGroup1;
    public TBattleGroup m_BattleGroup2;
    public TBattleGroup m_BattleGroup3;
    public UISprite[]   m_Pages       ;
    public TBattleCheckBossInfo        m_BossInfo;

    /// <summary>
    /// The panel in the center slot. Its TeamIndex picks the lit page dot and the team given to
    /// TPlayer.SelectTeam.
    /// </summary>
    protected TBattleGroup m_Current;
    protected Vector3      m_TeamSourcePos;
    /// <summary>
    /// Both callback events are one-shot queues: callbacks are added with +=, run once when the
    /// tween ends, then cleared.
    /// </summary>
    protected event Action m_FadeOutCallBack;
    protected event Action m_FadeInCallBack;

    /// <summary>
    /// Starts with only the middle panel shown and the whole screen inactive until FadeIn.
    /// </summary>
    void Start(){
        m_BattleGroup1.gameObject.SetActive(false);
        m_BattleGroup3.gameObject.SetActive(false);
        m_Current = m_BattleGroup2;
        m_TeamSourcePos = m_TeamRoot.transform.localPosition;

        this.gameObject.SetActive(false);
    }

    void OnDestroy(){
    }

    public void FadeIn(Action iCallback){
        this.gameObject.SetActive(true);

        // Each panel's team is the selected index offset by its slot, wrapping within 0..4. With
        // SelectTeamIndex 0, the left panel gets 4 and the right gets 1.
        foreach(TBattleGroup tBattleGroup in m_BattleGroupAry){
            if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.CENTER){
                tBattleGroup.TeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex;
                tBattleGroup.Initial();
            } else if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.LEFT){
                tBattleGroup.TeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex-1;
                if(tBattleGroup.TeamIndex < 0 ){
                    tBattleGroup.TeamIndex = 4;
                }
                tBattleGroup.Initial();
            } else if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.RIGHT){
                tBattleGroup.TeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex+1;
                if(tBattleGroup.TeamIndex >= 5 ){
                    tBattleGroup.TeamIndex = 0;
                }
                tBattleGroup.Initial();
            }
        }

        RootFadeIn(m_TeamSourcePos);

        if(iCallback != null){
            m_FadeInCallBack += iCallback;
        }

        foreach(UISprite uiSprite in m_Pages){
            uiSprite.spriteName = "Common_PageOff";
        }
        // m_Pages is indexed by team index, so it needs an entry for each index 0..4.
        m_Pages[m_Current.TeamIndex].spriteName = "Common_PageOn";

        if(m_BossInfo != null){
            m_BossInfo.Initial();
        }

    }

    protected void FadeInFinish(){
        if(m_FadeInCallBack != null){
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }

        m_BattleGroup1.gameObject.SetActive(true);
        m_BattleGroup3.gameObject.SetActive(true);
    }

    public TBattleGroup[] m_BattleGroupAry;



	public void FadeOut(Action iCallback){

        RootFadeOut(m_TeamSourcePos);
        if(iCallback != null){
            m_FadeOutCallBack += iCallback;
        }
	}
	
	/// <summary>
	/// Deactivates before running the callbacks, so they see this screen already inactive.
	/// </summary>
	protected void FadeOutFinish(){
        this.gameObject.SetActive(false);

        if(m_FadeOutCallBack != null){
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
	}



    protected void RootFadeIn(Vector3 iPos){
        Vector3 tOriginalPos = iPos;
        // Off-screen start point. The offset is the larger of Screen.width and the target
        // resolution's x; for example, max(1280, 1920) gives 1920.
        m_TeamRoot.transform.localPosition = iPos + new Vector3(  Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width) , 0, 0);
        UIWidget widget = m_TeamRoot.GetComponent<UIWidget>();
        TCoreTools.LocalPositionTo(widget.transform, tOriginalPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, FadeInFinish, null, false, false );
        if(widget != null){
            TCoreTools.BlendingToOne(widget
                , "alpha"
                , TGlobal.s_UISliderTime
                , EaseType.EaseOutSine
                , 0
                , 1
                , true
                , null, null, false, false);
        }
    }

    protected void RootFadeOut(Vector3 iPos){
        Vector3 tOutPos = iPos + new Vector3(  Mathf.Max(TSystem.Instance.m_TargetResolution.x, Screen.width) , 0, 0);
        UIWidget widget = m_TeamRoot.GetComponent<UIWidget>();
        TCoreTools.LocalPositionTo(widget.transform, tOutPos, TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
        if(widget != null){
            TCoreTools.BlendingToZero(widget
                , "alpha"
                , TGlobal.s_UISliderTime
                , EaseType.EaseOutSine
                , 0
                , 1
                , true
                , null, null, false, false);
        }
    }

    /// <summary>
    /// Does nothing once TAdventureButton.s_IsGoBattle is set. Otherwise the left and center panels
    /// slide left, and the right panel warps to the center and becomes m_Current.
    /// </summary>
    public void Next(){
        if(TAdventureButton.s_IsGoBattle){
            return;
        }

        // This mask is lowered by TBattleGroup.WarpFinish when the incoming panel reaches the
        // center.
        TMainMenuUI.Instance.EnableMask(null);

        // Runs before the loop, so the panel that Slider moves from left to right reads
        // SelectTeamIndex as NextTeam left it.
        TPlayer.Instance.NextTeam();
        foreach(TBattleGroup tBattleGroup in m_BattleGroupAry){
            if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.CENTER || tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.LEFT){
                tBattleGroup.Slider(false);
            } else if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.RIGHT){
                tBattleGroup.Warp();
                m_Current = tBattleGroup;
            }
        }

        ChangeFinish();

        TPlayer.Instance.SelectTeam(m_Current.TeamIndex);
    }
    
    /// <summary>
    /// Mirror of Next: the center and right panels slide right, and the left panel warps to the
    /// center.
    /// </summary>
    public void Pre(){
        if(TAdventureButton.s_IsGoBattle){
            return;
        }

        TMainMenuUI.Instance.EnableMask(null);

        TPlayer.Instance.PreTeam();
        foreach(TBattleGroup tBattleGroup in m_BattleGroupAry){
            if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.CENTER || tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.RIGHT){
                tBattleGroup.Slider(true);
            } else if(tBattleGroup.e_PosType == TBattleGroup.POSITION_TYPE.LEFT){
                tBattleGroup.Warp();
                m_Current = tBattleGroup;
            }
        }

        ChangeFinish();

        TPlayer.Instance.SelectTeam(m_Current.TeamIndex);
    }

    protected void ChangeFinish(){
        foreach(UISprite uiSprite in m_Pages){
            uiSprite.spriteName = "Common_PageOff";
        }
        m_Pages[m_Current.TeamIndex].spriteName = "Common_PageOn";
    }
}
