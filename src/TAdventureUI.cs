/*
 * Implements the singleton adventure sub-menu, which runs a screen state machine: ISLAND, then
 * STAGE, then FRIEND, then BATTLECHECK, with SORT as an overlay on FRIEND. ChangeStatus raises the
 * main-menu mask, records the previous state, and starts the fade-outs for the matching state
 * pair. Their callbacks fade in the next screen, and the chain ends in IsChangeFinish or
 * IslandFadeInFinish, which lower the mask. ChangeStatus refuses while the mask is up, so only one
 * transition runs at a time. Global stage, friend and buff selections are cleared on Start and
 * when returning from FRIEND to STAGE.
 */
using System;
using UnityEngine;

public class TAdventureUI : TSubMenu
{
	public enum STATUS_TYPE
	{
		NONE,
		ISLAND,
		STAGE,
		FRIEND,
		BATTLECHECK,
		SORT,
		MAX
	}

	protected static TAdventureUI s_Instance;

	public UIPanel m_Root;

	public TIsland[] m_Islands;

	public TTopBaner m_TopBaner;

	public TStageGroup m_StageGroup;

	public TFriendGroup m_FriendGroup;

	public UIPanel m_FriendPanel;

	public TBattleCheck m_BattleCheck;

	public TBGContainer m_BG;

	protected TAdventureUI.STATUS_TYPE e_Status;

	protected TAdventureUI.STATUS_TYPE e_PreStatus;

	public TAdventureIslandGroup m_IslandGroup;

	/// <summary>
	/// Passed to the island group's FadeIn. Back means returning from a stage, and refresh means
	/// redrawing after a stage-mode change.
	/// </summary>
	protected bool m_IsBack;

	protected bool m_IsRefresh;

	/// <summary>
	/// MAX tells the island group to choose the focus itself from the player's newest island.
	/// </summary>
	protected TGlobalEnum.ISLAND_TYPE e_SelectIsland = TGlobalEnum.ISLAND_TYPE.MAX;

	protected event Action m_FadeInCallback;

	protected event Action m_FadeOutCallback;

	public static TAdventureUI Instance
	{
		get
		{
			return TAdventureUI.s_Instance;
		}
	}

	public TAdventureUI.STATUS_TYPE Status
	{
		get
		{
			return this.e_Status;
		}
	}

	private void Awake()
	{
		if (TAdventureUI.s_Instance == null)
		{
			TAdventureUI.s_Instance = this;
		}
		else
		{
			// Unlike the island group, a duplicate destroys only this component and leaves its
			// GameObject in place.
			UnityEngine.Object.Destroy(this);
		}
	}

	private void OnDestroy()
	{
		if (TAdventureUI.s_Instance == this)
		{
			TAdventureUI.s_Instance = null;
		}
		this.m_Root = null;
		this.m_TopBaner = null;
		this.m_StageGroup = null;
		this.m_FriendGroup = null;
		this.m_BattleCheck = null;
		// Resets the sort and filter globals and the sort mask UI so the next screen starts with
		// the default time ordering.
		TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
		TSortAndFilterBtnManagre.Clear();
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
		TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
	}

	private void Start()
	{
		TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.NORMAL;
		TGlobal.s_SelectStage = null;
		TGlobal.s_SelectPlayerStage = null;
		TGlobal.s_SelectSpecialStage = null;
		TGlobal.s_SelectPlayerStoryStage = null;
		TGlobal.s_SelectBattleFriend = null;
		TGlobal.s_SelectBuffStageData = null;
		TGlobal.s_SelectBuffStageInfo = null;
	}

	public void SelectIsland(TGlobalEnum.ISLAND_TYPE ieType)
	{
		this.e_SelectIsland = ieType;
		this.ChangeStatus(TAdventureUI.STATUS_TYPE.STAGE);
	}

	protected void IslandFadeOut()
	{
		this.m_IslandGroup.IslandFadeOut(this.e_SelectIsland, new System.Action(this.SelectIslandToStage));
		this.StageModeBtnFadeOut();
	}

	protected void SelectIslandToStage()
	{
		this.m_TopBaner.IslandToStage();
		this.m_IslandGroup.SelectIslandToStage(this.e_SelectIsland);
		this.m_StageGroup.FadeIn(new System.Action(this.IsChangeFinish));
	}

	protected void IsChangeFinish()
	{
		TMainMenuUI.Instance.DisableMask();
	}

	protected void IslandFadeInFinish()
	{
		// Plays pending unlocks one at a time. Each pending entry rotates the islands with this
		// method as the completion callback and removes the first entry. The chain therefore
		// repeats until the list is empty, and only then advances tutorial step 50 and lowers the
		// mask.
		if (TPlayer.s_UnlockIsland.Count > 0)
		{
			TAdventureIslandGroup.s_IsOpenIsland = true;
			this.m_IslandGroup.PlayUnlock(new System.Action(this.IslandFadeInFinish));
			TPlayer.s_UnlockIsland.RemoveAt(0);
		}
		else
		{
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2 && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_50)
			{
				TMaskUI.s_IsCanInput = true;
				TTutorial2.Instance.Next(null);
			}
			TMainMenuUI.Instance.DisableMask();
		}
	}

	protected void StageToIsland()
	{
		this.IslandFadeIn();
		// The background only returns in normal mode, because hard mode keeps it hidden.
		if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
		{
			this.m_BG.FadeIn();
		}
	}

	protected void StageToFriend()
	{
		this.m_FriendGroup.FadeIn(new System.Action(this.IsChangeFinish));
	}

	protected void FriendToStage()
	{
		this.m_IslandGroup.FadeInOnBaner(this.e_SelectIsland);
		this.m_StageGroup.FadeIn(new System.Action(this.IsChangeFinish));
		// Hard mode is kept when going back to the stage list; any other battle type reverts to
		// normal.
		if (TGlobal.s_BattleType != TGlobalEnum.BATTLE_TYPE.HARD)
		{
			TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.NORMAL;
		}
		TGlobal.s_SelectStage = null;
		TGlobal.s_SelectPlayerStage = null;
		TGlobal.s_SelectSpecialStage = null;
		TGlobal.s_SelectPlayerStoryStage = null;
		TGlobal.s_SelectBattleFriend = null;
		TGlobal.s_SelectBuffStageData = null;
		TGlobal.s_SelectBuffStageInfo = null;
	}

	protected void FriendToBattleCheck()
	{
		this.m_BattleCheck.FadeIn(new System.Action(this.IsChangeFinish));
	}

	protected void BattleCheckToFriend()
	{
		// Leaving the battle check drops the chosen friend so a new one must be picked.
		TGlobal.s_SelectBattleFriend = null;
		this.m_FriendGroup.FadeIn(new System.Action(this.IsChangeFinish));
	}

	public void ChangeStatus(TAdventureUI.STATUS_TYPE ieStatus)
	{
		if (TMainMenuUI.Instance.IsMaskEnable())
		{
			return;
		}
		// Requesting the current state is ignored and raises no mask.
		if (this.e_Status == ieStatus)
		{
			return;
		}
		TMainMenuUI.Instance.EnableMask(null);
		this.e_PreStatus = this.e_Status;
		this.e_Status = ieStatus;
		// Entering from NONE shows the background and islands in normal mode. Any other battle
		// type switches the main menu into hard mode instead.
		if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.NONE && this.e_Status == TAdventureUI.STATUS_TYPE.ISLAND)
		{
			if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
			{
				this.m_BG.FadeIn();
				this.IslandFadeIn();
			}
			else
			{
				TMainMenuUI.Instance.ToHardMode(true);
			}
			this.m_IsBack = false;
			this.m_IsRefresh = false;
			TMainMenuUI.Instance.ShowTeadGroup();
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.STAGE && this.e_Status == TAdventureUI.STATUS_TYPE.ISLAND)
		{
			TMainMenuUI.Instance.ShowHardModeButton();
			this.m_TopBaner.FadeOut();
			this.m_StageGroup.FadeOut(new System.Action(this.StageToIsland));
			this.m_IsBack = true;
			this.m_IsRefresh = false;
			TMainMenuUI.Instance.ShowTeadGroup();
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.ISLAND && this.e_Status == TAdventureUI.STATUS_TYPE.STAGE)
		{
			TMainMenuUI.Instance.HideHardModeButton(true);
			// The island group fades out first, then the SelectIslandToStage callback moves the
			// chosen island to the banner and fades in the stage list.
			this.IslandFadeOut();
			this.m_BG.FadeOut();
			TMainMenuUI.Instance.HideTeadGroup();
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.STAGE && this.e_Status == TAdventureUI.STATUS_TYPE.FRIEND)
		{
			this.m_TopBaner.RefreshSortLabel();
			this.m_TopBaner.StageToFriend();
			this.m_IslandGroup.FadeOutOnBaner(this.e_SelectIsland);
			this.m_StageGroup.FadeOut(new System.Action(this.StageToFriend));
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.FRIEND && this.e_Status == TAdventureUI.STATUS_TYPE.STAGE)
		{
			this.m_TopBaner.FriendToStage();
			this.m_FriendGroup.FadeOut(new System.Action(this.FriendToStage));
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.FRIEND && this.e_Status == TAdventureUI.STATUS_TYPE.BATTLECHECK)
		{
			this.m_TopBaner.FriendToBattleCheck();
			this.m_FriendGroup.FadeOut(new System.Action(this.FriendToBattleCheck));
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.BATTLECHECK && this.e_Status == TAdventureUI.STATUS_TYPE.FRIEND)
		{
			this.m_TopBaner.BattleCheckToFriend();
			this.m_BattleCheck.FadeOut(new System.Action(this.BattleCheckToFriend));
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.FRIEND && this.e_Status == TAdventureUI.STATUS_TYPE.SORT)
		{
			// Sorting overlays the friend list rather than replacing it: the sort mask is enabled
			// and the friend panel fades to transparent. Leaving SORT refreshes the list and fades
			// the panel back in.
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SORT, null);
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
			this.m_TopBaner.FriendToSort();
			TCoreTools.BlendingToZero(this.m_FriendPanel, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.Linear, 0f, 1, true, null, null, false, false);
		}
		else if (this.e_PreStatus == TAdventureUI.STATUS_TYPE.SORT && this.e_Status == TAdventureUI.STATUS_TYPE.FRIEND)
		{
			this.m_FriendGroup.Refresh();
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
			this.m_TopBaner.SortToFriend();
			this.m_TopBaner.RefreshSortLabel();
			TCoreTools.BlendingToOne(this.m_FriendPanel, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.Linear, 0f, 1, true, null, null, false, false);
		}
		else
		{
			// For an unsupported pair the mask is lowered at once, but e_Status has already taken
			// the new value.
			TMainMenuUI.Instance.DisableMask();
		}
	}

	public void IslandFadeIn()
	{
		this.m_IslandGroup.FadeIn(new System.Action(this.IslandFadeInFinish), this.e_SelectIsland, this.m_IsBack, this.m_IsRefresh);
		this.StageModoBtnFadeIn();
	}

	public override void FadeIn(System.Action iCallback)
	{
		TMainMenuUI.Instance.ShowHardModeButton();
		// Entering the sub-menu is a transition from NONE to ISLAND. The callback is only added to
		// m_FadeInCallback.
		this.ChangeStatus(TAdventureUI.STATUS_TYPE.ISLAND);
		if (iCallback != null)
		{
			this.m_FadeInCallback += iCallback;
		}
	}

	public override void FadeOut(System.Action iCallback)
	{
		if (this.m_Root == null)
		{
			return;
		}
		// The root fades out over 0.3 seconds with the mask raised. Callbacks accumulate across
		// calls until FadeOutFinish runs and clears them, after which the whole GameObject is
		// destroyed.
		TCoreTools.BlendingToZero(this.m_Root, "alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.FadeOutFinish), null, false, false);
		TMainMenuUI.Instance.EnableMask(null);
		if (iCallback != null)
		{
			this.m_FadeOutCallback += iCallback;
		}
	}

	protected void FadeOutFinish()
	{
		if (this.m_FadeOutCallback != null)
		{
			this.m_FadeOutCallback();
			this.m_FadeOutCallback = null;
		}
		TMainMenuUI.Instance.HideHardModeButton(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void NextTeam()
	{
		// Team cycling only responds on the battle check screen.
		if (this.e_Status != TAdventureUI.STATUS_TYPE.BATTLECHECK)
		{
			return;
		}
		this.m_BattleCheck.Next();
	}

	public void PreTeam()
	{
		if (this.e_Status != TAdventureUI.STATUS_TYPE.BATTLECHECK)
		{
			return;
		}
		this.m_BattleCheck.Pre();
	}

	public void ChangeStageMode()
	{
		// Raises the mask itself and refreshes the islands only in normal or hard mode.
		if (TMainMenuUI.Instance.IsMaskEnable())
		{
			return;
		}
		TMainMenuUI.Instance.EnableMask(null);
		if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
		{
			this.IslandRefresh();
		}
		else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
		{
			this.IslandRefresh();
		}
	}

	protected void StageModeBtnFadeOut()
	{
	}

	protected void StageModoBtnFadeIn()
	{
	}

	protected void IslandRefresh()
	{
		// Setting MAX makes the island group re-pick the newest island for the current battle
		// type. The refresh flag makes the focused island call IslandFadeInFinish once it has
		// faded back in.
		this.e_SelectIsland = TGlobalEnum.ISLAND_TYPE.MAX;
		this.m_IsBack = false;
		this.m_IsRefresh = true;
		this.m_IslandGroup.IslandRefresh(new System.Action(this.IslandFadeIn));
	}

	public void ToHardMode(bool iIsHard)
	{
		if (iIsHard)
		{
			this.m_BG.FadeOut();
		}
		else
		{
			this.m_BG.FadeIn();
		}
	}
}
