/*
 * Drives the team-edit submenu: it shows the selected team between its neighbours, switches teams,
 * and lets the player rebuild a team in a single-slot or a multi-pick mode. Edits go into
 * m_TempTeam, a working copy taken from the player's selected team when a select mode starts. They
 * reach TPlayer only through CheckSelectMember or TeamEditOver, and Back throws them away. The
 * static se_EditorMode and the instance's e_StatusType together decide what Back and the selection
 * handlers do, so ToSingleSelect or ToSelect must run before SelectMemberToTeam has any effect.
 * FadeIn opens the menu; FadeOut sends the team-edit request and destroys the object when its
 * tween completes.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
 
public class TTeamUI : TSubMenu
{
	/// <summary>
	/// REVIEW is the starting value; ToEditor sets EDITOR, ToSort sets SORT, and Back sets MAX when
	/// it leaves sorting, so MAX here marks that the sort view was left.
	/// </summary>
	public enum STATUS_TYPE
	{
		REVIEW,
		EDITOR,
		SORT,
		MAX
	}
	
	/// <summary>
	/// NONE is the preview screen; SINGLE replaces one slot chosen through ToSingleSelect, and
	/// MULTI toggles members into free slots through ToSelect.
	/// </summary>
	public enum EDITOR_MODE
	{
		NONE,
		SINGLE,
		MULTI,
		MAX
	}
	
#region Static Variable
	/// <summary>
	/// Set by the first Awake and cleared by that same instance's OnDestroy.
	/// </summary>
	protected static TTeamUI s_Instance = null;
	/// <summary>
	/// Static, so the mode outlives this component; within this class only Back, CheckSelectMember
	/// and TeamEditOver set it back to NONE.
	/// </summary>
	public static TTeamUI.EDITOR_MODE se_EditorMode = TTeamUI.EDITOR_MODE.NONE;
#endregion
	
#region Variable
	public UIPanel m_Root;
	public UILabel m_MainIndex;
	
	public TTeamRoleGroup m_RoleGroup;
	
	public TTeamChange m_ChangeRoot;
	public TTeamMemberSwitch m_MemberSwitch;

	public TTeamGroup[] m_TeamGroups;
	public UISprite[] m_SelectCircles;
	public UISprite m_ResetButtonSprite;
	
	public UnityEngine.GameObject m_EditButton;
	public UnityEngine.GameObject m_CheckButton;
	
	public UnityEngine.GameObject m_ResetButton;
	public UnityEngine.GameObject m_SortButton;
	
	public UILabel m_SortLabel;
	public UILabel m_Title;
	
	public UnityEngine.GameObject m_SelectButton;
	
	protected TPlayerData.TMember m_SelectMember = null;
	protected TPlayerData.TMember m_SingleSelectMember = null;
	
	/// <summary>
	/// The slot widget being replaced in SINGLE mode; SelectMemberToTeam reads its e_MemberType to
	/// choose the slot index.
	/// </summary>
	public TTeamMember m_EditTargetMember = null;
	
	public TTeamUI.STATUS_TYPE e_StatusType = TTeamUI.STATUS_TYPE.REVIEW;
	
	/// <summary>
	/// Working copy of the team edited in the select modes; created once in Awake and afterwards
	/// cleared and refilled, never replaced.
	/// </summary>
	protected TPlayerData.TTeam m_TempTeam;
	
	protected bool m_IsWaitServer = false;
	
	/// <summary>
	/// Cached in Awake from m_ResetButtonSprite; it stays null when that sprite is unassigned or
	/// has no collider, hence the null checks.
	/// </summary>
	protected UnityEngine.Collider m_ResetButtonCollider = null;
	
	protected bool m_IsFadeIn = false;
	
	/// <summary>
	/// Animated by field name through TCoreTools, so it must stay public and keep this exact name
	/// or the role-status tweens lose their target.
	/// </summary>
	[HideInInspector]
	public float m_RoleStatusFadeValue = 1.0f;
#endregion
	
#region Event
	/// <summary>
	/// Filled by FadeIn and FadeOut; += lets several callers pile up until the matching finish
	/// method invokes them once and clears the event.
	/// </summary>
	protected event System.Action m_FadeInCallback = null;
	protected event System.Action m_FadeOutCallback = null;
	
#endregion
	
#region Property
	public static TTeamUI Instance
	{
		get
		{
			return s_Instance;
		}
	}
	
	public TPlayerData.TMember SingleSelectMember
	{
		get
		{
			return m_SingleSelectMember;
		}
	}
	
	public TPlayerData.TTeam TempTeam
	{
		get
		{
			return m_TempTeam;
		}
	}

#endregion

#region System Function
	/// <summary>
	/// Keeps the first instance; a later one removes only this component, not its GameObject. The
	/// first instance also points the shared sort/filter state at the team bag.
	/// </summary>
	private void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			m_TempTeam = new TPlayerData.TTeam();
			TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.TEAMBAG;
			if(m_ResetButtonSprite != null) {
				m_ResetButtonCollider = m_ResetButtonSprite.GetComponent<Collider>();
			}
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// Restores the shared sort, filter and mask state; these resets run whether or not this
	/// component was the registered instance.
	/// </summary>
	private void OnDestroy()
	{
		if(s_Instance == this)
		{
			s_Instance = null;
			m_TempTeam = null;
		}
		TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
		TSortAndFilterBtnManagre.Clear();
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
	}

	void Update ()
	{
	}
#endregion

#region Public Function
	//-----------------------------------------------------------------------------------------
	//Sub menu function
	public override void FadeIn(System.Action iCallback)
	{
		m_Title.text = TLocalizationSystem.Instance.GetText("TEAM_EDIT_MENU");
		
		// Fills the groups with the selected team and its neighbours, wrapping over five teams:
		// with index 4 the right group gets 4+1=5, wrapped to 0, and the left gets 3; with index 0
		// the left group wraps from -1 to 4.
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER) {
				lTeam.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
			}
			else if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.RIGHT) {
				int lTeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex + 1;
				if(lTeamIndex >= 5) {
					lTeamIndex = 0;
				}
				lTeam.SetTeam(lTeamIndex);
			}
			else if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.LEFT) {
				int lTeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex - 1;
				if(lTeamIndex < 0) {
					lTeamIndex = 4;
				}
				lTeam.SetTeam(lTeamIndex);
			}
		}
		
		SetSelectCircle();
		
		// The role group is faded in but then hidden; it only shows once a select mode or ToEditor
		// activates it.
		m_RoleGroup.FadeIn(null);
		Extension.SetActive(m_RoleGroup, false);
		
		// Shown 1-based: index 0 displays "1".
		m_MainIndex.text = (TPlayer.Instance.PlayerData.SelectTeamIndex+1).ToString();
		// The reset button is grayed and its collider disabled while the first team (index 0) is
		// selected, and live for the others; ToNext and ToPre repeat this rule.
		if(TPlayer.Instance.PlayerData.SelectTeamIndex != 0) {
			m_ResetButtonSprite.spriteName = "Common_Button_Orange";
			if(m_ResetButtonCollider != null) {
				m_ResetButtonCollider.enabled = true;
			}
		}
		else {
			m_ResetButtonSprite.spriteName = "Common_Button_Gray";
			if(m_ResetButtonCollider != null) {
				m_ResetButtonCollider.enabled = false;
			}
		}
		
		TMainMenuUI.Instance.HideTeadGroup();
		
		// Starting from alpha 0 keeps the panel hidden until the tween raises it; the mask enabled
		// below is lifted in FadeInFinish.
		m_Root.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Root, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish);
		
		TMainMenuUI.Instance.EnableMask();
		
		m_EditButton.SetActive(true);
		m_CheckButton.SetActive(false);
		m_ResetButton.SetActive(true);
		m_SortButton.SetActive(false);
		
		if(iCallback != null) {
			m_FadeInCallback += iCallback;
		}
		
		m_RoleStatusFadeValue = 0.0f;
		m_IsFadeIn = true;
		RoleStatusFadeIn();
	}
	
	//-----------------------------------------------------------------------------------------
	protected void RoleStatusFadeIn()
	{
		m_RoleStatusFadeValue = 0.0f;
		// Tweens m_RoleStatusFadeValue toward 1 and hands RoleStatusFadeInFinish to the tween; the
		// finish and fade-out methods below pass each other on, so once started the value keeps
		// cycling between 0 and 1 with no stop in this class.
		TCoreTools.BlendingToOne(this, "m_RoleStatusFadeValue", 0.25f, EaseType.EaseOutQuad, 0.25f, 1, true, RoleStatusFadeInFinish);
	}
	
	//-----------------------------------------------------------------------------------------
	protected void RoleStatusFadeInFinish()
	{
		// Pins the value at 1 before the tween back toward 0; RoleStatusFadeOutStart is passed as
		// a second callback and clears m_IsFadeIn.
		m_RoleStatusFadeValue = 1.0f;
		m_IsFadeIn = true;
		TCoreTools.BlendingToZero(this, "m_RoleStatusFadeValue", 0.25f, EaseType.EaseOutQuad, 1.25f, 1, true, RoleStatusFadeOutFinish, RoleStatusFadeOutStart);
	}
	
	//-----------------------------------------------------------------------------------------
	protected void RoleStatusFadeOutStart()
	{
		m_IsFadeIn = false;
	}
	
	//-----------------------------------------------------------------------------------------
	protected void RoleStatusFadeOutFinish()
	{
		m_RoleStatusFadeValue = 0.0f;
		// Hands control back to RoleStatusFadeInFinish, closing the loop.
		TCoreTools.BlendingToZero(this, "m_RoleStatusFadeValue", 0.25f, EaseType.EaseOutQuad, 0.25f, 1, true, RoleStatusFadeInFinish);
	}

	public override void FadeOut(System.Action iCallback)
	{
		// The team-edit request goes out as the menu starts closing, before the fade tween runs.
		TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_TeamEdit());
		
		TMainMenuUI.Instance.EnableMask();
		
		// FadeOutFinish destroys the whole GameObject, so FadeOut ends this menu's life.
		TCoreTools.BlendingToZero(m_Root, "alpha", TGlobal.s_UISliderTime, EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish);
		
		if(iCallback != null) {
			m_FadeOutCallback += iCallback;
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void ToNext()
	{
		// TPlayer advances the selected index first, so the circles, label and reset-button state
		// below all read the new index. The right group comes in while the centre and left groups
		// fade out.
		TPlayer.Instance.NextTeam();
		SetSelectCircle();
		
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER) {
				lTeam.FadeOut(false);
			}
			else if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.RIGHT) {
				lTeam.FadeIn();
			}
			else if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.LEFT) {
				lTeam.FadeOut(false);
			}
		}
		m_MainIndex.text = (TPlayer.Instance.PlayerData.SelectTeamIndex+1).ToString();
		if(TPlayer.Instance.PlayerData.SelectTeamIndex != 0) {
			m_ResetButtonSprite.spriteName = "Common_Button_Orange";
			if(m_ResetButtonCollider != null) {
				m_ResetButtonCollider.enabled = true;
			}
		}
		else {
			m_ResetButtonSprite.spriteName = "Common_Button_Gray";
			if(m_ResetButtonCollider != null) {
				m_ResetButtonCollider.enabled = false;
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void ToPre()
	{
		// Mirror of ToNext: steps back one team, fades the centre and right groups out with true
		// and brings the left one in.
		TPlayer.Instance.PreTeam();
		SetSelectCircle();
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER || lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.RIGHT) {
				lTeam.FadeOut(true);
			}
			else if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.LEFT) {
				lTeam.FadeIn();
			}
		}
		m_MainIndex.text = (TPlayer.Instance.PlayerData.SelectTeamIndex+1).ToString();
		
		if(TPlayer.Instance.PlayerData.SelectTeamIndex != 0) {
			m_ResetButtonSprite.spriteName = "Common_Button_Orange";
			if(m_ResetButtonCollider != null) {
				m_ResetButtonCollider.enabled = true;
			}
		}
		else {
			m_ResetButtonSprite.spriteName = "Common_Button_Gray";
			if(m_ResetButtonCollider != null) {
				m_ResetButtonCollider.enabled = false;
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void ToEditor(TTeamMember iMember)
	{
		// Re-entry guard: once e_StatusType is EDITOR, later calls do nothing.
		if(e_StatusType == TTeamUI.STATUS_TYPE.EDITOR) {
			return;
		}
		e_StatusType = TTeamUI.STATUS_TYPE.EDITOR;
		TMainMenuUI.Instance.EnableMask();
		
		m_RoleGroup.gameObject.SetActive(true);
		
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			lTeam.ToEditor();
		}
		
		m_ChangeRoot.ChangeToEditMode();
	}
	
	protected void EmptyMemberWarningClose()
	{
		TMessageBox.Instance.CloseDialog();
	}
	
	//-----------------------------------------------------------------------------------------
	public bool IsEmptyMember()
	{
		// Slot 0 is the leader and a serial number of -1 marks an empty slot; returns true and
		// shows the need-leader warning when the selected team has no leader.
		if(TPlayer.Instance.PlayerData.SelectTeam.m_TeamMember[0].m_SerialNumber == -1)
		{
			TMaskUI.Instance.EnableWarningUI(
				TLocalizationSystem.Instance.GetText("TEAM_EDIT_MENU"),
				TLocalizationSystem.Instance.GetText("NEED_LEADER"),
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
				TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
			return true;
		}
		return false;
	}

	//-----------------------------------------------------------------------------------------
	public void Back()
	{
		// Three cases in order: leaving the sort view back to the select mode that was open,
		// leaving a select mode for the preview while dropping the working copy, or leaving the
		// menu.
		if(e_StatusType == TTeamUI.STATUS_TYPE.SORT)
		{
			m_Title.text = TLocalizationSystem.Instance.GetText("TEAM_EDIT_MENU");
			TCoreTools.BlendingToOne(TTeamRoleGroup.Instance.m_Panel, "alpha", TGlobal.s_UISliderTime, EaseType.Linear, 0.0f, 1, true, null);
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
			// The label text is looked up with the current sequence type as an index into
			// TGlobal.s_SortNameAry, so that array must cover every SEQUENCE_TYPE value in use.
			m_SortLabel.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[(int)TSequenceAndFilter.se_SequenceType]);
			// Re-entering the mode recopies the player's team into m_TempTeam, so picks made
			// before opening the sort view are replaced by the saved team.
			if(se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE) {
				ToSingleSelect(m_EditTargetMember);
			}
			else if(se_EditorMode == TTeamUI.EDITOR_MODE.MULTI) {
				ToSelect();
			}
			m_SelectButton.SetActive(true);
			e_StatusType = TTeamUI.STATUS_TYPE.MAX;
		}
		else if(se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE || se_EditorMode == TTeamUI.EDITOR_MODE.MULTI)
		{
			// The player's team is untouched; only the working copy and the selection are
			// discarded.
			m_SingleSelectMember = null;
			m_EditTargetMember = null;
			m_TempTeam.Clear();
			TMainMenuUI.Instance.EnableMask();

			m_ChangeRoot.gameObject.SetActive(true);
			m_RoleGroup.gameObject.SetActive(false);
			m_EditButton.SetActive(true);
			m_CheckButton.SetActive(false);
			m_ResetButton.SetActive(true);
			m_SortButton.SetActive(false);
			
			foreach(TTeamGroup lTeam in m_TeamGroups) {
				lTeam.ToPreview();
			}
			
			se_EditorMode = TTeamUI.EDITOR_MODE.NONE;
			
			if(TFilterBoard.Instance != null) {
				TFilterBoard.Instance.m_FilterBoard.SetActive(false);
			}
		}
		else {
			// Neither sorting nor selecting, so the menu is left.
			TMainMenuUI.Instance.DirectToAdvOrVillage();
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void Reset()
	{
		// Works on the player's real team, not m_TempTeam, and redraws only the centre group
		// because the neighbours show other teams.
		TPlayerData.TTeam lTeam = TPlayer.Instance.SelectedTeam;
		if(lTeam == null) {
			return;
		}
		lTeam.Clear();
		
		foreach(TTeamGroup lTeamGroup in m_TeamGroups) {
			if(lTeamGroup.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER) {
				lTeamGroup.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	protected void FadeInFinish()
	{
		TMainMenuUI.Instance.DisableMask();
		
		// Invoked then cleared, so each queued callback runs once per fade.
		if(m_FadeInCallback != null) {
			m_FadeInCallback();
			m_FadeInCallback = null;
		}
	}
	
	//-----------------------------------------------------------------------------------------
	protected void FadeOutFinish()
	{
		if(m_FadeOutCallback != null) {
			m_FadeOutCallback();
			m_FadeOutCallback = null;
		}
		
		TMainMenuUI.Instance.DisableMask();
		Destroy(gameObject);
	}
	
	//-----------------------------------------------------------------------------------------
	protected void SetSelectCircle()
	{
		// Fixed count of five teams, matching the wrap in FadeIn; m_SelectCircles needs at least
		// five sprites.
		for(int i = 0; i < 5; ++i) {
			if(i == TPlayer.Instance.PlayerData.SelectTeamIndex) {
				m_SelectCircles[i].spriteName = "Common_PageOn";
			}
			else {
				m_SelectCircles[i].spriteName = "Common_PageOff";
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void SelectMemberToTeam(TPlayerData.TMember iMember)
	{	//This function will execute inside SingleSelect and MultiSelect Mode
		if(iMember == null) {
			return;
		}
		//Try to select the member to the team.
		if(se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE)
		{
			// SINGLE mode: the pick replaces the slot m_EditTargetMember stands for. The current
			// leader can't be picked, and a pick already in another slot is first taken out of it,
			// so one member never fills two slots.
			if(m_EditTargetMember == null || m_EditTargetMember.MemberData == null) {
				return;
			}
			if(iMember.m_SerialNumber == m_TempTeam.m_TeamMember[0].m_SerialNumber) {
				return;
			}
			// Only the other slots are checked: leader edits look at slots 2 and 1, slot-two edits
			// at slot 2, slot-three edits at slot 1. Example: team [A,B,C], editing slot two and
			// picking C clears slot 2 and C's list status, then C lands in slot 1, giving
			// [A,C,empty].
			if(m_EditTargetMember.e_MemberType == TGlobalEnum.MEMBER_TYPE.MEMBER_ONE)
			{
				if(iMember.m_SerialNumber == m_TempTeam.m_TeamMember[2].m_SerialNumber) {
					// ChangeTeamMember reads the slot's serial number, so it runs before the slot
					// is cleared.
					ChangeTeamMember(m_TempTeam.m_TeamMember[2]);
					m_TempTeam.m_TeamMember[2].Clear();
					m_TempTeam.m_MemberSerialNumber[2] = -1;
				}
				else if(iMember.m_SerialNumber == m_TempTeam.m_TeamMember[1].m_SerialNumber) {
					ChangeTeamMember(m_TempTeam.m_TeamMember[1]);
					m_TempTeam.m_TeamMember[1].Clear();
					m_TempTeam.m_MemberSerialNumber[1] = -1;
				}
			}
			else if(m_EditTargetMember.e_MemberType == TGlobalEnum.MEMBER_TYPE.MEMBER_TWO)
			{
				if(iMember.m_SerialNumber == m_TempTeam.m_TeamMember[2].m_SerialNumber) {
					ChangeTeamMember(m_TempTeam.m_TeamMember[2]);
					m_TempTeam.m_TeamMember[2].Clear();
					m_TempTeam.m_MemberSerialNumber[2] = -1;
				}
			}
			else if(m_EditTargetMember.e_MemberType == TGlobalEnum.MEMBER_TYPE.MEMBER_THREE)
			{
				if(iMember.m_SerialNumber == m_TempTeam.m_TeamMember[1].m_SerialNumber) {
					ChangeTeamMember(m_TempTeam.m_TeamMember[1]);
					m_TempTeam.m_TeamMember[1].Clear();
					m_TempTeam.m_MemberSerialNumber[1] = -1;
				}
			}
			
			// The enum value doubles as the slot index, matching the 0/1/2 to MEMBER_ONE/TWO/THREE
			// pairing in the MarkUpMember calls.
			m_TempTeam.m_TeamMember[(int)m_EditTargetMember.e_MemberType].Copy(iMember);
			m_TempTeam.m_MemberSerialNumber[(int)m_EditTargetMember.e_MemberType] = iMember.m_SerialNumber;
			// Marks are rebuilt from scratch so the role list mirrors the working copy after every
			// pick.
			m_RoleGroup.CancelAll();
			m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[0], TGlobalEnum.MEMBER_TYPE.MEMBER_ONE);
			m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[1], TGlobalEnum.MEMBER_TYPE.MEMBER_TWO);
			m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[2], TGlobalEnum.MEMBER_TYPE.MEMBER_THREE);
			//--------------------------------------------------------------------------------
			m_SingleSelectMember = iMember;
			// The slot's member and the one picked, side by side; the team itself changes on CHECK.
			m_MemberSwitch.FadeIn(m_EditTargetMember.MemberData, iMember);
		}
		else if(se_EditorMode == TTeamUI.EDITOR_MODE.MULTI)
		{
			// MULTI mode toggles: a member already in a slot is removed, otherwise it takes the
			// first empty slot, and with all three slots full nothing is added. Example:
			// [A,empty,C], picking B gives [A,B,C]; picking A then gives [empty,B,C], which
			// CheckSelectMember refuses for lacking a leader.
			bool isInTeam = false;
			for(int i = 0; i < 3; ++i)
			{	//Check if the member in team or not. If have been in team,clear it.
				if(m_TempTeam.m_TeamMember[i].m_SerialNumber == iMember.m_SerialNumber)
				{
					m_TempTeam.m_TeamMember[i].Clear();
					m_TempTeam.m_MemberSerialNumber[i] = -1;
					isInTeam = true;
					break;
				}
			}
			if(isInTeam == false)
			{
				for(int i = 0; i < 3; ++i)
				{	//Set the member in team
					if(m_TempTeam.m_TeamMember[i].m_SerialNumber == -1)
					{
						m_TempTeam.m_TeamMember[i].Copy(iMember);
						m_TempTeam.m_MemberSerialNumber[i] = iMember.m_SerialNumber;
						break;
					}
				}
			}
			m_RoleGroup.CancelAll();
			m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[0], TGlobalEnum.MEMBER_TYPE.MEMBER_ONE);
			m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[1], TGlobalEnum.MEMBER_TYPE.MEMBER_TWO);
			m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[2], TGlobalEnum.MEMBER_TYPE.MEMBER_THREE);
		}
	}
	
	protected void ChangeTeamMember(TPlayerData.TMember iMember)
	{
		// Finds the member in the player's member list by serial number and sets its status back
		// to NONE.
		int t_Index = TPlayer.Instance.GetMemberIndexBySN(iMember.m_SerialNumber);
		TPlayer.Instance.PlayerData.m_MemberList[t_Index].e_Status = TPlayerData.STATUS_TYPE.NONE;
	}
	
	//-----------------------------------------------------------------------------------------
	public void CheckSelectMember()
	{
		// Commits m_TempTeam to the player's selected team: Dismiss runs on the old team before
		// Copy overwrites it, then TeamRefresh, then the centre group is redrawn. SINGLE commits
		// without a leader check.
		if(se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE)
		{
			TPlayer.Instance.SelectedTeam.Dismiss();
			
			TPlayer.Instance.SelectedTeam.Copy(m_TempTeam);
			TPlayer.Instance.TeamRefresh();
			foreach(TTeamGroup lTeam in m_TeamGroups) {
				if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER) {
					lTeam.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
					break;
				}
			}
		}
		else if(se_EditorMode == TTeamUI.EDITOR_MODE.MULTI)
		{
			// MULTI needs a leader; without one the warning shows and the return keeps the select
			// mode and working copy open so the player can fix it.
			if(m_TempTeam.m_TeamMember[0].m_SerialNumber == -1)
			{
				TMaskUI.Instance.EnableWarningUI(
					TLocalizationSystem.Instance.GetText("TEAM_EDIT_MENU"),
					TLocalizationSystem.Instance.GetText("NEED_LEADER"),
					TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
					TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);
				return;
			}
			else
			{
				TPlayer.Instance.SelectedTeam.Dismiss();
				
				TPlayer.Instance.SelectedTeam.Copy(m_TempTeam);
				TPlayer.Instance.TeamRefresh();
				foreach(TTeamGroup lTeam in m_TeamGroups) {
					if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER) {
						lTeam.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
						break;
					}
				}
			}
		}
		
		// Shared exit to the preview for both modes; with se_EditorMode at NONE nothing is
		// committed but this reset still runs.
		TMainMenuUI.Instance.EnableMask();
		
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			lTeam.ToPreview();
		}
		
		m_TempTeam.Clear();
		
		m_ChangeRoot.gameObject.SetActive(true);
		m_RoleGroup.gameObject.SetActive(false);
		m_EditButton.SetActive(true);
		m_CheckButton.SetActive(false);
		m_ResetButton.SetActive(true);
		m_SortButton.SetActive(false);
		
		m_SingleSelectMember = null;
		m_EditTargetMember = null;
		
		se_EditorMode = TTeamUI.EDITOR_MODE.NONE;
		
		m_RoleGroup.Refresh();
		
		if(TFilterBoard.Instance != null) {
			TFilterBoard.Instance.m_FilterBoard.SetActive(false);
		}
	}
	
	/// <summary>
	/// Commits like CheckSelectMember but copies straight over the selected team, with no Dismiss,
	/// TeamRefresh, leader check or role-group refresh.
	/// </summary>
	protected void TeamEditOver()
	{
		TPlayer.Instance.SelectedTeam.Copy(m_TempTeam);
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			if(lTeam.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER) {
				lTeam.SetTeam(TPlayer.Instance.PlayerData.SelectTeamIndex);
				break;
			}
		}
		
		TMainMenuUI.Instance.EnableMask();
		
		foreach(TTeamGroup lTeam in m_TeamGroups) {
			lTeam.ToPreview();
		}
		
		m_TempTeam.Clear();
		
		m_ChangeRoot.gameObject.SetActive(true);
		m_RoleGroup.gameObject.SetActive(false);
		m_EditButton.SetActive(true);
		m_CheckButton.SetActive(false);
		m_ResetButton.SetActive(true);
		m_SortButton.SetActive(false);
		
		m_SingleSelectMember = null;
		m_EditTargetMember = null;
		
		se_EditorMode = TTeamUI.EDITOR_MODE.NONE;
	}
	
	//-----------------------------------------------------------------------------------------
	public void ToSingleSelect(TTeamMember iTeamMember)
	{
		// iTeamMember must not be null, since it is dereferenced. The working copy starts as the
		// player's selected team, and the slot's current member is recorded as
		// m_SingleSelectMember.
		TMainMenuUI.Instance.EnableMask();

		se_EditorMode = TTeamUI.EDITOR_MODE.SINGLE;
		m_EditTargetMember = iTeamMember;
		m_SingleSelectMember = iTeamMember.MemberData;
		
		m_TempTeam.Copy(TPlayer.Instance.PlayerData.SelectTeam);
		
		m_RoleGroup.Refresh();
		m_RoleGroup.CancelAll();
		m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[0], TGlobalEnum.MEMBER_TYPE.MEMBER_ONE);
		m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[1], TGlobalEnum.MEMBER_TYPE.MEMBER_TWO);
		m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[2], TGlobalEnum.MEMBER_TYPE.MEMBER_THREE);
		
		m_RoleGroup.gameObject.SetActive(true);

		foreach(TTeamGroup lTeam in m_TeamGroups) {
			lTeam.ToEditor();
		}
		
		m_EditButton.SetActive(false);
		m_CheckButton.SetActive(true);
		m_ResetButton.SetActive(false);
		m_SortButton.SetActive(true);
		
		m_ChangeRoot.gameObject.SetActive(false);
		
		// The filter board may not exist, hence the null check; Back and CheckSelectMember hide it
		// again.
		if(TFilterBoard.Instance != null) {
			TFilterBoard.Instance.m_FilterBoard.SetActive(true);
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void ToSelect()
	{
		// Same screen setup as ToSingleSelect but with no target slot; picks are toggled in
		// SelectMemberToTeam.
		TMainMenuUI.Instance.EnableMask();

		se_EditorMode = TTeamUI.EDITOR_MODE.MULTI;
		
		m_TempTeam.Clear();
		m_TempTeam.Copy(TPlayer.Instance.PlayerData.SelectTeam);
		
		m_RoleGroup.Refresh();
		m_RoleGroup.CancelAll();
		m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[0], TGlobalEnum.MEMBER_TYPE.MEMBER_ONE);
		m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[1], TGlobalEnum.MEMBER_TYPE.MEMBER_TWO);
		m_RoleGroup.MarkUpMember(m_TempTeam.m_TeamMember[2], TGlobalEnum.MEMBER_TYPE.MEMBER_THREE);

		foreach(TTeamGroup lTeam in m_TeamGroups) {
			lTeam.ToEditor();
		}
		
		m_RoleGroup.gameObject.SetActive(true);
		
		m_EditButton.SetActive(false);
		m_CheckButton.SetActive(true);
		m_ResetButton.SetActive(false);
		m_SortButton.SetActive(true);
		
		m_ChangeRoot.gameObject.SetActive(false);
		
		if(TFilterBoard.Instance != null) {
			TFilterBoard.Instance.m_FilterBoard.SetActive(true);
		}
	}
	
	//-----------------------------------------------------------------------------------------
	public void ToSort()
	{
		// Setting SORT makes the next Back leave the sort view instead of the select mode; the
		// role panel fades out here and Back fades it back in.
		e_StatusType = TTeamUI.STATUS_TYPE.SORT;
		m_Title.text = TLocalizationSystem.Instance.GetText("SORT_BUTTON");
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SORT);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
		TCoreTools.BlendingToZero(TTeamRoleGroup.Instance.m_Panel, "alpha", TGlobal.s_UISliderTime, EaseType.Linear, 0.0f, 1, true, null);
		m_SelectButton.SetActive(false);
	}
	
	//-----------------------------------------------------------------------------------------
	public void OnRemove(TPlayerData.TMember iMember)
	{
		// For each role head whose member matches, the matching slot of m_TempTeam is cleared, the
		// head's mark is cancelled and the on-screen slot widget is updated.
		foreach(TMemberHeadInfo lMemberHead in TTeamRoleGroup.Instance.m_MemberHeadList) {
			if(lMemberHead.Member.m_SerialNumber == iMember.m_SerialNumber) {
				// break leaves only this slot loop; the outer loop still checks the remaining
				// heads.
				for(int i = 0; i < m_TempTeam.m_TeamMember.Length; ++i) {
					if(m_TempTeam.m_TeamMember[i].m_SerialNumber == iMember.m_SerialNumber) {
						m_TempTeam.m_TeamMember[i].Clear();
						lMemberHead.Cancel();
						// In SINGLE mode the edited slot's widget is cleared, so
						// m_EditTargetMember must be set.
						if(se_EditorMode == TTeamUI.EDITOR_MODE.SINGLE) {
							m_EditTargetMember.OnRemove();
						}
						else if(se_EditorMode == TTeamUI.EDITOR_MODE.MULTI) {
							// The removed member's slot is cleared in the group that shows the selected team.
							TTeamGroup lGroup = System.Array.Find(m_TeamGroups, g => g.e_PositionType == TTeamGroup.POSITION_TYPE.CENTER);
							// Needs a CENTER group in m_TeamGroups, since Array.Find returns null
							// otherwise; the first of leader, second and third widgets whose
							// serial matches is cleared.
							if(iMember.m_SerialNumber == lGroup.m_Leader.MemberData.m_SerialNumber) {
								lGroup.m_Leader.OnRemove();
							}
							else if(iMember.m_SerialNumber == lGroup.m_Member2.MemberData.m_SerialNumber) {
								lGroup.m_Member2.OnRemove();
							}
							else if(iMember.m_SerialNumber == lGroup.m_Member3.MemberData.m_SerialNumber) {
								lGroup.m_Member3.OnRemove();
							}
						}
						break;
					}
				}
			}
		}
	}
#endregion
}
