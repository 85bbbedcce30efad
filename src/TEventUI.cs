/*
 * Runs an event screen that moves between sub-screens: the main panel, activity classify, activity
 * stage, story stage, friend picker, battle check, sort, leaderboard and point activity. e_Status
 * records which sub-screen is showing. Most moves follow one pattern: raise the main-menu mask,
 * fade out the current child with a callback that fades in the next one, and let that next fade-in
 * release the mask. Fade-out callbacks queue in m_FadeOutCallBack and run once, either from
 * FadeOutFinish (which tears the screen down) or from SwitchFinish (which keeps it). Entering the
 * point activity first waits for a server reply, which Update polls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using static TGlobalEnum;
using Fenvelin.Network.T2048;

public class TEventUI : TSubMenu 
{
    #region enum
    /// <summary>
    /// The value e_Status takes. FadeOut, Back and ToOther branch on it to pick which child
    /// animates out.
    /// </summary>
    public enum STATUS_TYPE
    {
        MAIN = 0,//0
        ACTIVITY_CLASSIFY,//1
        ACTIVITY_STAGE,//2
        ROLE_STAGE,//3
        FRIEND,//4
        BATTLE_CHECK,//5
        SORT,//6
        LEADERBOARD,//7
        POINT_ACTIVITY,
        MAX
    }
    #endregion
    #region unity static
    /// <summary>
    /// Set by the first Awake. A later copy destroys only its own component, not its game object.
    /// OnDestroy clears this only when it still points at the dying instance.
    /// </summary>
    protected static TEventUI s_Instance = null;
    public static TEventUI Instance { get { return s_Instance; } }
    #endregion
    #region event
    /// <summary>
    /// Filled by FadeOut, Switch and ToOther. It is invoked and then nulled by FadeOutFinish or
    /// SwitchFinish, so each queued action runs at most once.
    /// </summary>
    protected event System.Action m_FadeOutCallBack;
    /// <summary>
    /// Filled by FadeIn and emptied by FadeInFinish. BackToMain also ends in FadeInFinish, so
    /// anything still queued runs there.
    /// </summary>
    protected event System.Action m_FadeInCallBack;
    #endregion
    #region variables
    public UIWidget m_Panel;
    public UILabel m_Label;
    public TEventActivityClassify m_ActivityClassify = null;
    public TEventActivityStage m_ActivityStage = null;
    public TEventTopBaner m_TopBaner = null;
    public TFriendGroup m_FriendGroup = null;
    public TBattleCheck m_BattleCheck = null;
    public UIPanel m_FriendPanel = null;
    public TLeaderboardGroup m_LeaderboardGroup = null;
    public TEventStoryStage m_StoryStage = null;
    /// <summary>
    /// Most moves set this before starting the outgoing fade. For ROLE_STAGE and ACTIVITY_CLASSIFY,
    /// the Ready* callback sets it when the new child appears.
    /// </summary>
    public STATUS_TYPE e_Status;
    /// <summary>
    /// True from the moment ToPoint sends the leaderboard request until Update sees the reply.
    /// While true, further ToPoint calls are ignored.
    /// </summary>
    protected bool m_IsWaitServer = false;
    /// <summary>
    /// Static so it can be set before this screen exists. FadeIn consumes it by jumping to the
    /// story stage, ToStoryStage requires it, and ToOther clears it.
    /// </summary>
    public static bool s_IsGotoRoleStage = false; 
    #endregion
    #region unity event
    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
        // Resets the shared static sort and filter selection and the sort masks whenever this
        // screen is destroyed.
        SortClose();
    }

    void Update() 
    {
        // Proceeds only when a request is pending, the sync UI allows fading out and the reply
        // flag is set. Any one of the three being false leaves the wait for a later frame.
        if (m_IsWaitServer
            && TSynchronizeUI.s_IsCanFadeOut
            && TSSend_LeaderboardAndPoint.s_IsReceive)
        {
            m_IsWaitServer = false;
            // The reply flag is cleared here, and again in ToPoint before sending, so a reply from
            // an earlier request is not taken for a new one.
            TSSend_LeaderboardAndPoint.s_IsReceive = false;
            TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            ReadyToPoint();
        }
    }
    #endregion
    public override void FadeIn(System.Action iCallback)
    {
        // Clears every global stage and friend selection, so nothing picked on an earlier visit
        // carries into this one. Then the panel alpha blends to 1 over 0.3 seconds, with
        // FadeInFinish as the completion handler.
        TMainMenuUI.Instance.EnableMask(null);
        TMainMenuUI.Instance.HideTeadGroup();
        TGlobal.s_SelectSpecialStage = null;
        TGlobal.s_SelectBattleFriend = null;
        TGlobal.s_SelectBuffStageData = null;
        TGlobal.s_SelectBuffStageInfo = null;
        TGlobal.s_SelectStage = null;
        TGlobal.s_SelectPlayerStage = null;
        TGlobal.s_SelectPlayerStoryStage = null;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish);
        m_TopBaner.FadeIn();
        if (iCallback != null) m_FadeInCallBack += iCallback;

        m_TopBaner.ChangeText(TLocalizationSystem.Instance.GetText("EVENT_SHIP"));

        // When the flag was set from outside, the story stage is opened at once. Switch fades the
        // main panel only while e_Status is MAIN.
        if (s_IsGotoRoleStage)
        {
            s_IsGotoRoleStage = false;
            ToRoleStoryStage();
        }

        // During a buff refresh, the sync mask stays up until the GetBuffData coroutine removes
        // it, whatever the result.
        if (TBOManager.Instance.IsBuffTimeRefresh() == true)
        {
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
            StartCoroutine(GetBuffData());
        }
    }

    protected void FadeInFinish()
    {
        // Runs the queued fade-in actions once, then lowers the main-menu mask that FadeIn raised.
        if (m_FadeInCallBack != null)
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }

        TMainMenuUI.Instance.DisableMask();
    }

    public override void FadeOut(System.Action iCallback)
    {
        TMainMenuUI.Instance.EnableMask(null);
        if (iCallback != null) m_FadeOutCallBack += iCallback;

        // Picks the outgoing animation from the current state. MAIN and SORT fade the panel
        // itself; the other states use the showing child's FadeOut. In each matched case the
        // completion is FadeOutFinish. The banner fades on its own.
        if (e_Status == STATUS_TYPE.MAIN || e_Status == STATUS_TYPE.SORT)
        {
            TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.ACTIVITY_CLASSIFY)
        {
            m_ActivityClassify.FadeOut(FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.ACTIVITY_STAGE)
        {
            m_ActivityStage.FadeOut(FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.FRIEND)
        {
            m_FriendGroup.FadeOut(FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.BATTLE_CHECK)
        {
            m_BattleCheck.FadeOut(FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.ROLE_STAGE)
        {
            m_StoryStage.FadeOut(FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.LEADERBOARD)
        {
            m_LeaderboardGroup.FadeOut(FadeOutFinish);
        }
        else if (e_Status == STATUS_TYPE.POINT_ACTIVITY)
        {
            TPointActivity.Instance.FadeOut(FadeOutFinish);
        }
        m_TopBaner.FadeOut();
    }

    protected void FadeOutFinish()
    {
        // Deactivates before running the queued callbacks. It then destroys the object, whose
        // OnDestroy clears s_Instance and the sort state.
        gameObject.SetActive(false);
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
        Object.Destroy(gameObject);
        TMainMenuUI.Instance.DisableMask();
    }

    public void Back()
    {
        // Steps one level back. MAIN leaves the event screen through the main menu. Other states
        // set e_Status to their parent, then fade out the current child with a callback that shows
        // the parent.
        if (e_Status == STATUS_TYPE.MAIN)
        {
            TMainMenuUI.Instance.DirectToAdvOrVillage();
        }
        else if (e_Status == STATUS_TYPE.ACTIVITY_CLASSIFY)//to main
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.MAIN;
            m_ActivityClassify.FadeOut(BackToMain);
        }
        else if (e_Status == STATUS_TYPE.ACTIVITY_STAGE)//to classify
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.ACTIVITY_CLASSIFY;
            m_ActivityStage.FadeOut(ReadyToActivityClassify);
        }
        else if (e_Status == STATUS_TYPE.FRIEND)//to stage
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.ACTIVITY_STAGE;
            // The friend picker returns to the stage list that led to it, chosen by the global
            // battle type. e_Status is set to ACTIVITY_STAGE either way; for ROLE,
            // ReadyToStoryStage then overwrites it with ROLE_STAGE.
            if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY)
            {
                m_FriendGroup.FadeOut(ReadyToActivityStage);
            }
            else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
            {
                m_FriendGroup.FadeOut(ReadyToStoryStage);
            }
            
            // Leaving the friend picker drops the chosen stage and friend, the same fields FadeIn
            // clears.
            TGlobal.s_SelectSpecialStage = null;
            TGlobal.s_SelectBattleFriend = null;
            TGlobal.s_SelectBuffStageData = null;
            TGlobal.s_SelectBuffStageInfo = null;
            TGlobal.s_SelectStage = null;
            TGlobal.s_SelectPlayerStage = null;
            TGlobal.s_SelectPlayerStoryStage = null;
        }
        else if (e_Status == STATUS_TYPE.BATTLE_CHECK)//to friend
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.FRIEND;
            m_BattleCheck.FadeOut(ReadyToFriend);
        }
        else if (e_Status == STATUS_TYPE.ROLE_STAGE)//to main
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.MAIN;
            m_StoryStage.FadeOut(BackToMain);
        }
        else if (e_Status == STATUS_TYPE.SORT)//To Friend
        {
            // Sort has no fade of its own here; the step back is handed to TSequenceAndFilter.
            TSequenceAndFilter.SequenceAndFilter(true);
        }
        else if (e_Status == STATUS_TYPE.LEADERBOARD)//to point
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.POINT_ACTIVITY;
            LeaderboardToPoint();
        }
        else if (e_Status == STATUS_TYPE.POINT_ACTIVITY)//to main
        {
            TMainMenuUI.Instance.EnableMask(null);
            e_Status = STATUS_TYPE.MAIN;
            TPointActivity.Instance.FadeOut(BackToMain);
        }
    }

    protected void Switch(STATUS_TYPE iType, System.Action iCallback)
    {
        // Only the moves from MAIN to ACTIVITY_CLASSIFY or ROLE_STAGE start a 0.3-second fade of
        // the main panel. For any other pair the callback is queued but nothing runs it until a
        // later SwitchFinish. e_Status is left for the callback to set.
        if (e_Status == STATUS_TYPE.MAIN && iType == STATUS_TYPE.ACTIVITY_CLASSIFY)
        {
            TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.MAIN && iType == STATUS_TYPE.ROLE_STAGE)
        {
            TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, SwitchFinish);
        }
        
        if (iCallback != null) m_FadeOutCallBack += iCallback;
    }

    protected void SwitchFinish()
    {
        // Unlike FadeOutFinish, this keeps the screen alive and only runs and clears the queued
        // callbacks.
        if (m_FadeOutCallBack != null)
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
    }

    public void ToActivityClassify()
    {
        if (m_ActivityClassify == null) return;
        TMainMenuUI.Instance.EnableMask(null);
        Switch(STATUS_TYPE.ACTIVITY_CLASSIFY, ReadyToActivityClassify);
    }

    public void ToRoleStoryStage()
    {
        if (m_StoryStage == null) return;
        TMainMenuUI.Instance.EnableMask(null);
        Switch(STATUS_TYPE.ROLE_STAGE, ReadyToStoryStage);
    }

    public void ToActivityStage()//from classify to stage
    {
        if (m_ActivityClassify == null) return;
        TMainMenuUI.Instance.EnableMask(null);
        // ReadyToActivityStage does not set the state, so it is set here before the classify list
        // fades.
        e_Status = STATUS_TYPE.ACTIVITY_STAGE;
        m_ActivityClassify.FadeOut(ReadyToActivityStage);
    }

    public void ToRole()
    {
    }
    public void ToPromo()
    {
    }

    public void ToMultiplay()
    {
    }
    public void ToExchange()
    {
    }

    public void ActivityStageToSelectFriend()//stage to friend
    {
        TMainMenuUI.Instance.EnableMask(null);
        e_Status = STATUS_TYPE.FRIEND;
        m_ActivityStage.FadeOut(ReadyToFriend);
    }

    public void StoryStageToSelectFriend()
    {
        TMainMenuUI.Instance.EnableMask(null);
        e_Status = STATUS_TYPE.FRIEND;
        m_StoryStage.FadeOut(ReadyToFriend);
    }

    public void ToBattleCheck()//friend to battle check
    {
        TMainMenuUI.Instance.EnableMask(null);
        e_Status = STATUS_TYPE.BATTLE_CHECK;
        m_FriendGroup.FadeOut(ReadyToBattleCheck);
    }

    /// <summary>
    /// Restores the banner title and fades the main panel back in. FadeInFinish then lowers the
    /// mask that Back raised.
    /// </summary>
    protected void BackToMain()
    {
        m_TopBaner.ChangeText(TLocalizationSystem.Instance.GetText("EVENT_SHIP"));
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish);
    }

    protected void ReadyToActivityClassify()
    {
        if (m_ActivityClassify == null) return;
        // Set again here because the route from MAIN through Switch does not set it beforehand.
        e_Status = STATUS_TYPE.ACTIVITY_CLASSIFY;
        m_TopBaner.ChangeText(TLocalizationSystem.Instance.GetText("ACTIVITY_STAGE"));
        m_ActivityClassify.FadeIn(null);
    }

    protected void ReadyToActivityStage()
    {
        if (m_ActivityStage == null) return;
        m_TopBaner.IslandToStage();
        m_ActivityStage.FadeIn(null);
    }

    protected void ReadyToStoryStage()
    {
        if (m_StoryStage == null) return;
        e_Status = STATUS_TYPE.ROLE_STAGE;
        m_TopBaner.EventPageToStoryStage();
        m_StoryStage.FadeIn(null);
    }

    protected void ReadyToFriend()
    {
        // IsChangeFinish lowers the main-menu mask once the friend group has finished fading in.
        m_FriendGroup.FadeIn(IsChangeFinish);
        m_TopBaner.StageToFriend();
    }

    protected void ReadyToBattleCheck()
    {
        m_BattleCheck.FadeIn(IsChangeFinish);
        m_TopBaner.FriendToBattleCheck();
    }

    protected void IsChangeFinish()
    {
        TMainMenuUI.Instance.DisableMask();
    }

    public void ToSort()
    {
        // Sort is an overlay on the friend list. The friend panel fades out over s_UISliderTime
        // and the main-menu mask is not used. SortToFriend reverses this and refreshes the list so
        // the new order shows.
        e_Status = STATUS_TYPE.SORT;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SORT);
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
        m_TopBaner.FriendToSort();
        TCoreTools.BlendingToZero(m_FriendPanel, "alpha", TGlobal.s_UISliderTime, EaseType.Linear, 0f);
    }

    public void SortToFriend()
    {
        e_Status = STATUS_TYPE.FRIEND;
        m_FriendGroup.Refresh();
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
        m_TopBaner.SortToFriend();
        m_TopBaner.RefreshSortLabel();
        TCoreTools.BlendingToOne(m_FriendPanel, "alpha", TGlobal.s_UISliderTime, EaseType.Linear, 0f);
    }

    #region point activity
    public void PreTeam()
    {
        // Team paging is ignored unless the battle check is showing.
        if (e_Status != TEventUI.STATUS_TYPE.BATTLE_CHECK) return;
        m_BattleCheck.Pre();
    }

    public void NextTeam()
    {
        if (e_Status != TEventUI.STATUS_TYPE.BATTLE_CHECK) return;
        m_BattleCheck.Next();
    }

    public void ToPoint()
    {
        // No request is sent while one is pending or when no point activity screen exists. Update
        // finishes the move once the reply arrives.
        if (TPointActivity.Instance == null) return;
        if (m_IsWaitServer) return;
        m_IsWaitServer = true;
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
        TSSend_LeaderboardAndPoint.s_IsReceive = false;
        TConnectServer.Instance.SendAction(new TCSend_LeaderboardAndPoint());
    }

    public void ReadyToPoint()
    {
        TMainMenuUI.Instance.EnableMask(null);
        e_Status = STATUS_TYPE.POINT_ACTIVITY;
        // The main panel fades to zero, and the point activity's own FadeIn runs as the completion
        // handler. LeaderboardToPoint also uses this as its return path.
        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, TPointActivity.Instance.FadeIn);
        m_TopBaner.ToPoint();
    }

    public void PointToLeaderboard()
    {
        // The sound plays before the checks, so it is heard even when the leaderboard data is
        // missing and nothing else happens.
        TAudioManager.Instance.PlaySound(SE_TYPE.SE01003.ToString(), 1);
        if (m_LeaderboardGroup == null) return;
        if (TBOManager.Instance.GetTLeaderboardAndPointData() == null) return;
        TMainMenuUI.Instance.EnableMask(null);
        m_TopBaner.ToLeaderboard(TPointActivity.Instance.m_PlayerSource.m_PlayerNo);
        e_Status = STATUS_TYPE.LEADERBOARD;
        // The leaderboard fades in while the point activity fades out, at the same time.
        m_LeaderboardGroup.FadeIn(null);
        TPointActivity.Instance.FadeOut(null);
    }

    protected void LeaderboardToPoint()
    {
        TMainMenuUI.Instance.EnableMask(null);
        // ReadyToPoint runs after the leaderboard has faded out, setting the state again and
        // fading the point activity back in.
        m_LeaderboardGroup.FadeOut(ReadyToPoint);
        m_TopBaner.LeaderboardToPoint();
        e_Status = STATUS_TYPE.POINT_ACTIVITY;
    }

    public void ToStoryStage()
    {
        if (!s_IsGotoRoleStage) return;
        ToOther(ReadyToStoryStage);
    }

    protected void ToOther(System.Action iCallback)
    {
        // Uses the same per-state choice as FadeOut, but completes in SwitchFinish, so the screen
        // survives and the queued callback shows the next view. The flag is cleared so a later
        // FadeIn does not redirect again.
        if (e_Status == STATUS_TYPE.MAIN || e_Status == STATUS_TYPE.SORT)
        {
            SortClose();
            TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.ACTIVITY_CLASSIFY)
        {
            m_ActivityClassify.FadeOut(SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.ACTIVITY_STAGE)
        {
            m_ActivityStage.FadeOut(SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.FRIEND)
        {
            m_FriendGroup.FadeOut(SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.BATTLE_CHECK)
        {
            m_BattleCheck.FadeOut(SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.ROLE_STAGE)
        {
            m_StoryStage.FadeOut(SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.LEADERBOARD)
        {
            m_LeaderboardGroup.FadeOut(SwitchFinish);
        }
        else if (e_Status == STATUS_TYPE.POINT_ACTIVITY)
        {
            TPointActivity.Instance.FadeOut(SwitchFinish);
        }
        if (iCallback != null) m_FadeOutCallBack += iCallback;
        s_IsGotoRoleStage = false;
    }

     protected void SortClose()
    {
        // Returns the static sort and filter selection to its defaults, a BAGS_TYPE of MAX and a
        // SEQUENCE_TYPE of TIME. It also removes the sort mask and hides the filter board.
        TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
        TSortAndFilterBtnManagre.Clear();
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
        TSequenceAndFilter.se_SequenceType = SEQUENCE_TYPE.TIME;
    }
    #endregion

    protected IEnumerator GetBuffData()
    {
        // Waits for the buff request to finish. The sync mask raised in FadeIn is removed whether
        // or not BO_Return reports SUCCESS.
        yield return StartCoroutine(TBOManager.Instance.GetBuffE());
  
        if (TBOManager.Instance.BO_Return == BO_RETURN.SUCCESS)
        {
            TDebug.Warning("Update Buff");
        }

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
    }
}
