/*
 * Drives a member backpack screen that switches between browsing, selling, choosing power-up
 * materials, evolution and sorting. ChangSataus handles each switch: it slides panels and fades
 * the card panel based on both the old and the new mode, then stores the new mode. Sell picks and
 * confirmed power-up materials live in m_SelectMemberList, while picks made on the selection page
 * stay in m_TempSelectPowerUpList until CheckPowerUp copies them across. Sell, power-up and
 * evolution requests set static flags on TBackbagAgent, enable a synchronize mask and send to the
 * server; Update polls those flags to finish a sale. One live instance is kept in s_Instance, and
 * FadeOut destroys the whole GameObject once its tween completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Fenvelin.Network.T2048;

public class TBackbagUI : TSubMenu 
{
	public enum STATUS_TYPE
	{		
		NORMAL = 0,
		SELL,
		POWERUP,
		EVOLUTION,
		SELECT,
		SORT,
		MAX,
	}
	
	/// <summary>
	/// Base member being powered up or evolved. Selection methods compare materials to it by serial
	/// number, and it is sent with the power-up request. It is cleared in Awake, on return to
	/// NORMAL and in OnDestroy.
	/// </summary>
	public static TPlayerData.TMember s_SelectMember = null;
	/// <summary>
	/// Set with s_SwitchMember by SwitchSingleMember. While true, the selection page only swaps
	/// that one material, and RefreshSelectIndexForPowerUp shows the other picks as marked but not
	/// selectable. ClearPowerUpTempData and CheckPowerUp reset it.
	/// </summary>
	public static bool s_IsSingleSelect = false;
	public static TPlayerData.TMember s_SwitchMember = null;
	
	//=============================================
	[HideInInspector]
	public float m_RoleStatusFadeValue = 1.0f;
	/// <summary>
	/// True while the pulse is rising or held and false once it starts falling. The pulse value is
	/// tweened by field name as a string, so renaming m_RoleStatusFadeValue breaks the tween calls
	/// below.
	/// </summary>
	protected bool m_IsFadeIn = false;
	
	
	/// <summary>
	/// Set by the first Awake and cleared by that same instance's OnDestroy.
	/// </summary>
	protected static TBackbagUI s_Instance = null;
	
	public static TBackbagUI Instance
	{
		get
		{
			return s_Instance;
		}	
	}
	//================================
	protected event System.Action m_FadeInCallback;
	/// <summary>
	/// Fade callbacks are added with += and invoked at most once; the finish handler then nulls
	/// them, so each fade runs each subscriber once.
	/// </summary>
	protected event System.Action m_FadeOutCallback;
	
	public UIPanel m_Panel = null;
	public UIPanel m_CardPanel = null;
	
	public TBackbagMonsterGroup m_MonsterGroup = null;
	
	/// <summary>
	/// Sell tools and the sell confirm bar are slid 720 units left or right of their recorded
	/// positions, depending on the mode.
	/// </summary>
	public Transform m_ToSellTransform = null;
	public Transform m_SellCheckTransform = null;
	
	public UILabel m_Title = null;
	public UILabel m_SellCountLabel = null;
	public UILabel m_SellCoinLabel = null;
	
	public TBackbagPowerUp m_PowerUpScript = null;
	public TBackbagEvolution m_EvolutionScript = null;
	
	public UILabel m_SortText = null;
	
	public GameObject m_DownButton = null;
	public GameObject m_SortManage = null;
	
	/// <summary>
	/// Current mode. ChangSataus reads it as the previous mode to decide what to restore, so it
	/// must only be written after those branches run.
	/// </summary>
	protected STATUS_TYPE e_StatusType = STATUS_TYPE.NORMAL;
	/// <summary>
	/// Captured in FadeIn. If ChangSataus runs before FadeIn, the slides return to Vector3.zero.
	/// </summary>
	protected Vector3 m_ToSellSourcePosition = Vector3.zero;
	protected Vector3 m_SellCheckSourcePostion = Vector3.zero;
	
	/// <summary>
	/// Materials picked on the selection page, at most 5. It is kept apart so a cancel can drop
	/// them without touching the confirmed list.
	/// </summary>
	protected List<TBackbagMonsterInfo> m_TempSelectPowerUpList = new List<TBackbagMonsterInfo>();
	/// <summary>
	/// In SELL mode it holds up to 10 sell picks. In POWERUP mode it holds the confirmed materials
	/// that DoPowerUp sends.
	/// </summary>
	protected List<TBackbagMonsterInfo> m_SelectMemberList = new List<TBackbagMonsterInfo>();
	
	public STATUS_TYPE StatusType
	{
		get
		{
			return e_StatusType;
		}
	}
	
	public List<TBackbagMonsterInfo> SelectMemberList
	{
		get
		{
			return m_SelectMemberList;
		}
	}
	
	/// <summary>
	/// Running sell value, raised and lowered by SelectSell as picks toggle, and reset to 0 by
	/// Clear.
	/// </summary>
	protected int m_GetSellCoin = 0;
	
	public int GetSellCoin
	{
		get
		{
			return m_GetSellCoin;
		}
	}
	
	public ParticleSystem m_ShinyParticle = null;
	
	// Scene => init()
	void Awake()
	{	
		// The first instance claims the singleton and resets the shared selection. A later one
		// destroys only this component, not its GameObject.
		if (s_Instance == null)
		{
			s_Instance = this;	
			
			s_SelectMember = null;		
			
			// The skip button stays hidden until DoPowerUp shows it.
			m_SkipBtn.SetActive(false);
			
			TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.BACKBAG;
		}
		else
		{
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Only the registered instance resets the global sort/filter state and the masks. Every
	/// instance nulls its lists, so calls that reach this object after destruction throw instead of
	/// reusing stale picks.
	/// </summary>
	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
			s_SelectMember = null;
			
			TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
			
			TSortAndFilterBtnManagre.Clear();
			TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
			TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;		
		}
		
		m_FadeInCallback = null;
		m_FadeOutCallback = null;
		
		m_TempSelectPowerUpList.Clear();
		m_TempSelectPowerUpList = null;
		
		m_SelectMemberList.Clear();	
		m_SelectMemberList = null;
		
		StopAllCoroutines();
	}
	
	protected bool m_IsSellType = false;
	
	// Scene => Update()
	void Update()
	{			
		// Completes a sale started by SellOut. All three flags must be true: a sale is pending,
		// the sync UI allows fading out, and the server reply has arrived. Both sale flags are
		// cleared inside, so this block runs once per sale.
		if(TBackbagAgent.s_IsSellStart 
			&& TSynchronizeUI.s_IsCanFadeOut 
			&& TSSend_SellMember.s_IsReceive)
		{			
			TSequenceAndFilter.SequenceAndFilter();
			Clear();
			MemberRefresh();			
			
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SELL_CHECK);	
			TBackbagAgent.s_IsSellStart = false;			
			TSSend_SellMember.s_IsReceive = false;
			
			TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.SELL);
			// Puts the rebuilt monster group back into sell mode; e_StatusType is still SELL.
			m_MonsterGroup.ChangeStatus(TBackbagUI.STATUS_TYPE.SELL);
			
			//(title, desc, ok, cancel)
			TMaskUI.Instance.EnableWarningUI
			(
				TLocalizationSystem.Instance.GetText("SELL_BUTTON"),
				TLocalizationSystem.Instance.GetText("SELL_MEMBER_RETURN") + TSSend_SellMember.s_GetCoins,
				TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.NONE
			);		
		}		
	}
	
	/// <summary>
	/// Clear drops selections left from a previous visit. The mask enabled below is removed by
	/// FadeInFinish when the monster group finishes fading in.
	/// </summary>
	public override void FadeIn(System.Action iCallback)
	{
		Clear();
		
		m_Title.text = TLocalizationSystem.Instance.GetText("PARTNER");
		
		TMainMenuUI.Instance.HideTeadGroup();
		
		if(false == TPlayer.Instance.IsMainMenuModuleCheck(TVillageFunction.FUNCTION_TYPE.MAX))
		{
			
		}
		
		//record position
		m_ToSellSourcePosition = m_ToSellTransform.localPosition;
		// Recorded before any slide so every later mode change has a fixed origin to offset from
		// and return to.
		m_SellCheckSourcePostion = m_SellCheckTransform.localPosition;
		
		//fadein
		TCoreTools.BlendingToOne(m_Panel,
									"alpha", 
									TGlobal.s_UISliderTime, 
									EaseType.EaseOutSine,
									0.0f, 
									1, 
									true, 
									null, null, false, false
								);
		
		TMainMenuUI.Instance.EnableMask();
		
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			// Sorting and filtering is applied only once the tutorial is finished.
			TSequenceAndFilter.SequenceAndFilter();
		}
		
		MonsterFadeIn();
		
		if (iCallback != null)
		{
			m_FadeInCallback += iCallback;
		}
		
		//for TBackbagMonsterInfo call.
		m_RoleStatusFadeValue = 0.0f;
		m_IsFadeIn = true;
		RoleStatusFadeIn();
	}
	
	/// <summary>
	/// Starts the looping pulse read by the role icons. The value tweens 0 to 1 here, and
	/// completion hands off to RoleStatusFadeInFinish.
	/// </summary>
	protected void RoleStatusFadeIn()
	{
		m_RoleStatusFadeValue = 0.0f;
		TCoreTools.BlendingToOne(this,
									"m_RoleStatusFadeValue", 
									0.25f, 
									EaseType.EaseOutQuad,
									0.25f, 
									1, 
									true, 
									RoleStatusFadeInFinish, null, false, false
								);
	}
	
	/// <summary>
	/// Each cycle snaps the value to 1 and tweens it down. RoleStatusFadeOutStart runs as the tween
	/// starts, and RoleStatusFadeOutFinish runs at the end. The two finish handlers call each
	/// other, so the pulse repeats with no end condition of its own.
	/// </summary>
	protected void RoleStatusFadeInFinish()
	{
		m_RoleStatusFadeValue = 1.0f;
		m_IsFadeIn = true;
		
		TCoreTools.BlendingToZero(this,
									"m_RoleStatusFadeValue", 
									0.25f, 
									EaseType.EaseOutQuad,
									1.25f, 
									1, 
									true, 
									RoleStatusFadeOutFinish,
									RoleStatusFadeOutStart, false, false
								);
	}
	
	protected void RoleStatusFadeOutStart()
	{
		m_IsFadeIn = false;
	}
	
	/// <summary>
	/// Holds the value at 0 with a zero-to-zero tween whose completion re-enters
	/// RoleStatusFadeInFinish and closes the loop.
	/// </summary>
	protected void RoleStatusFadeOutFinish()
	{
		m_RoleStatusFadeValue = 0.0f;
		TCoreTools.BlendingToZero(this,
									"m_RoleStatusFadeValue", 
									0.25f, 
									EaseType.EaseOutQuad,
									0.25f, 
									1, 
									true, 
									RoleStatusFadeInFinish,
									null, false, false
								);
	}
	
	/// <summary>
	/// With no monster group, FadeInFinish is never reached, so the fade-in callback does not run
	/// and the main menu mask stays on.
	/// </summary>
	public void MonsterFadeIn()
	{
		if(null != m_MonsterGroup)
		{
			m_MonsterGroup.FadeIn(FadeInFinish);
		}
	}
	
	/// <summary>
	/// Cleared after invoking so a later FadeIn does not re-run old subscribers.
	/// </summary>
	protected void FadeInFinish()
	{		
		TMainMenuUI.Instance.DisableMask();
		
		if (m_FadeInCallback != null)
		{
			m_FadeInCallback();
			m_FadeInCallback = null;
		}
	}
	
	/// <summary>
	/// Also cancels every temporary power-up pick and resets the single-select statics through
	/// ClearPowerUpTempData. The label text matches the sell limit of 10 in SelectSell.
	/// </summary>
	protected void Clear()
	{
		ClearPowerUpTempData();
		
		m_SelectMemberList.Clear();
		m_GetSellCoin = 0;
		
		m_SellCountLabel.text = "0 / 10";
		m_SellCoinLabel.text = "0";
	}	
	
	/// <summary>
	/// Returns early on the same mode, so nothing re-animates. Otherwise it updates the group and
	/// reopens the filter board, then branches on the new mode. The NORMAL branch further branches
	/// on the mode being left, undoing what entering that mode did.
	/// </summary>
	public void ChangSataus(STATUS_TYPE iType)
	{				
		if (iType == e_StatusType)
		{
			return;
		}
		
		m_MonsterGroup.ChangeStatus(iType);
		
		if(null != TFilterBoard.Instance)
		{
			TFilterBoard.Instance.Open();
		}
		
		if (iType == STATUS_TYPE.NORMAL)
		{
			m_Title.text = TLocalizationSystem.Instance.GetText("PARTNER");
			
			TCoreTools.LocalPositionTo(m_ToSellTransform, 
										m_ToSellSourcePosition, 
										TGlobal.s_UISliderTime, 
										EaseType.EaseOutSine,
										0.0f, 
										1, 
										true, 
										null, null, false, false
									);
			
			s_SelectMember = null;
			
			m_SkipBtn.SetActive(false);
			
			//record
			if(TBackbagUI.STATUS_TYPE.SELECT == e_StatusType || 
				TBackbagUI.STATUS_TYPE.POWERUP == e_StatusType)
			{
				// Leaving SELECT or POWERUP: show the cards again and park the power-up page at
				// x=720. Sort mode goes back to BACKBAG, since entering POWERUP switched it.
				TCoreTools.BlendingToOne(m_CardPanel,
												"alpha", 
												TGlobal.s_UISliderTime, 
												EaseType.Linear,
												0.0f, 
												1, 
												true, 
												null, null, false, false
											);
									
				TCoreTools.LocalPositionTo(m_PowerUpScript.transform, 
											new Vector3(720.0f, 0.0f, 0.0f), 
											TGlobal.s_UISliderTime, 
											EaseType.EaseOutSine,
											0.0f, 
											1, 
											true, 
											null, null, false, false
										);
				
				m_PowerUpScript.BackToPowerUp();
				
				TSequenceAndFilter.SequenceAndFilter();
				TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.BACKBAG;
				m_SortManage.SetActive(true);				
			}
			else if (TBackbagUI.STATUS_TYPE.SELL == e_StatusType)
			{			
				// Leaving SELL: slides the confirm bar back to its recorded spot. The sell tools
				// already returned above.
				m_IsSellType = false;
				
				TCoreTools.LocalPositionTo(m_SellCheckTransform, 
											m_SellCheckSourcePostion, 
											TGlobal.s_UISliderTime, 
											EaseType.EaseOutSine,
											0.0f, 
											1, 
											true, 
											null, null, false, false
										);
				
				TSequenceAndFilter.SequenceAndFilter();
				m_SortManage.SetActive(true);
			}
			else if (TBackbagUI.STATUS_TYPE.EVOLUTION == e_StatusType)
			{
				TCoreTools.BlendingToOne(m_CardPanel,
												"alpha", 
												TGlobal.s_UISliderTime, 
												EaseType.Linear,
												0.0f, 
												1, 
												true, 
												null, null, false, false
											);
				
				m_EvolutionScript.Back();
				m_SortManage.SetActive(true);
				TSequenceAndFilter.SequenceAndFilter();
			}
			else if (TBackbagUI.STATUS_TYPE.SORT == e_StatusType)
			{
				// Leaving SORT: restores the down button and the card panel, closes the sort
				// overlay, and shows the chosen sort name. The name comes from s_SortNameAry,
				// indexed by the sequence enum value.
				m_DownButton.SetActive(true);
				TCoreTools.BlendingToOne(m_CardPanel,
												"alpha", 
												TGlobal.s_UISliderTime, 
												EaseType.Linear,
												0.0f, 
												1, 
												true, 
												null, null, false, false
											);				
				TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
				m_SortText.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[ (int) TSequenceAndFilter.se_SequenceType]);
			}
			
			// Every return to NORMAL rebuilds the list and, through Clear, drops sell picks, the
			// coin total and temporary materials.
			m_MonsterGroup.Refresh();
			Clear();
		}
		else if (iType == STATUS_TYPE.SELL)
		{
			// Sorting is hidden while selling, and both sell bars slide 720 right. Returning to
			// NORMAL slides them back to the recorded positions.
			m_SortManage.SetActive(false);
			m_IsSellType = true;
			m_Title.text = TLocalizationSystem.Instance.GetText("GOODBYE_PARTNER");
			
			//slide sell tools
			TCoreTools.LocalPositionTo(m_ToSellTransform, 
										m_ToSellSourcePosition + new Vector3(720.0f, 0.0f, 0.0f), 
										TGlobal.s_UISliderTime, 
										EaseType.EaseOutSine,
										0.0f, 
										1, 
										true, 
										null, null, false, false
									);
			
			TCoreTools.LocalPositionTo(m_SellCheckTransform, 
										m_SellCheckSourcePostion + new Vector3(720.0f, 0.0f, 0.0f), 
										TGlobal.s_UISliderTime, 
										EaseType.EaseOutSine,
										0.0f, 
										1, 
										true, 
										null, null, false, false
									);
		}
		else if(iType == STATUS_TYPE.POWERUP)
		{
			// Power-up materials come from the POWERUP bag view, and the filter board opened above
			// is closed again.
			TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.POWERUP;
			
			if(null != TFilterBoard.Instance)
			{
				TFilterBoard.Instance.Close();
			}
			
			if(STATUS_TYPE.SELECT == e_StatusType)
			{
				// Coming from SELECT acts as a cancel: temporary picks are dropped and the page is
				// rebuilt from the confirmed list.
				CancelAndBackToPowerUp();
			}
			else
			{
				m_Title.text = TLocalizationSystem.Instance.GetText("COMPOSE_POWERUP");
				
				// First entry: initialise the page, slide the tools 720 left, bring the page to
				// the origin and hide the cards.
				m_PowerUpScript.Initial();
				
				//slide sell tools
				TCoreTools.LocalPositionTo(m_ToSellTransform, 
											m_ToSellSourcePosition + new Vector3(-720.0f, 0.0f, 0.0f), 
											TGlobal.s_UISliderTime, 
											EaseType.EaseOutSine,
											0.0f, 
											1, 
											true, 
											null, null, false, false
										);
				
				TCoreTools.LocalPositionTo(m_PowerUpScript.transform, 
											Vector3.zero, 
											TGlobal.s_UISliderTime, 
											EaseType.EaseOutSine,
											0.0f, 
											1, 
											true, 
											null, null, false, false
										);
				
				TCoreTools.BlendingToZero(m_CardPanel,
												"alpha", 
												TGlobal.s_UISliderTime, 
												EaseType.Linear,
												0.0f, 
												1, 
												true, 
												null, null, false, false
											);
				
				ClearPowerUpTempData();
			}
			
			m_SortManage.SetActive(false);
		}
		else if (iType == STATUS_TYPE.SELECT)
		{
			// Entering SELECT straight from SORT closes the overlay and refreshes like a return to
			// NORMAL. Clear here also empties m_SelectMemberList before it is copied below.
			if(STATUS_TYPE.SORT == e_StatusType)
			{
				TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
				m_SortText.text = TLocalizationSystem.Instance.GetText(TGlobal.s_SortNameAry[ (int) TSequenceAndFilter.se_SequenceType]);				
				m_MonsterGroup.Refresh();
				Clear();
			}
			
			// Confirmed materials are copied into the temporary list, so edits made on this page
			// can be discarded. Their one-based marks are then redrawn.
			CombinePowerUpList(m_SelectMemberList, m_TempSelectPowerUpList);
			RefreshSelectIndexForPowerUp(m_TempSelectPowerUpList);
			
			m_Title.text = TLocalizationSystem.Instance.GetText("SELECT_ELEMENT");
			m_PowerUpScript.ChangeToSelectRole();
			m_SortManage.SetActive(true);
			
			TCoreTools.BlendingToOne(m_CardPanel,
											"alpha", 
											TGlobal.s_UISliderTime, 
											EaseType.Linear,
											0.0f, 
											1, 
											true, 
											null, null, false, false
										);
		}
		else if (iType == STATUS_TYPE.EVOLUTION)
		{			
			// Evolution slides the tools 720 left, hides the cards and hides sorting; the NORMAL
			// branch restores the cards and calls Back.
			m_Title.text = TLocalizationSystem.Instance.GetText("COMPOSE_EVOLUTION");
			
			m_EvolutionScript.Initial();			
			
			TCoreTools.LocalPositionTo(m_ToSellTransform, 
										m_ToSellSourcePosition + new Vector3(-720.0f, 0.0f, 0.0f), 
										TGlobal.s_UISliderTime, 
										EaseType.EaseOutSine,
										0.0f, 
										1, 
										true, 
										null, null, false, false
									);			
			
			TCoreTools.BlendingToZero(m_CardPanel,
												"alpha", 
												TGlobal.s_UISliderTime, 
												EaseType.Linear,
												0.0f, 
												1, 
												true, 
												null, null, false, false
											);
			m_SortManage.SetActive(false);
		}		
		else if (iType == STATUS_TYPE.SORT)
		{
			// The sort overlay replaces the filter board, and the card panel fades out beneath it.
			m_Title.text = TLocalizationSystem.Instance.GetText("SORT_BUTTON");
			
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SORT);	
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
			m_DownButton.SetActive(false);			
			
			TCoreTools.BlendingToZero(m_CardPanel,
												"alpha", 
												TGlobal.s_UISliderTime, 
												EaseType.Linear,
												0.0f, 
												1, 
												true, 
												null, null, false, false
											);
		}
		
		// Stored last so every branch above can still see the previous mode.
		e_StatusType = iType;
	}
	
	/// <summary>
	/// FadeOutFinish runs when the panel reaches zero alpha and destroys the object.
	/// </summary>
	public override void FadeOut(System.Action iCallback)
	{		
		TCoreTools.BlendingToZero(m_Panel,
									"alpha", 
									TGlobal.s_UISliderTime, 
									EaseType.EaseOutSine,
									0.0f, 
									1, 
									true, 
									FadeOutFinish, 
									null, false, false
								);
		
		TMainMenuUI.Instance.EnableMask();
		
		if (iCallback != null)
		{
			m_FadeOutCallback += iCallback;
		}
	}
	
	/// <summary>
	/// The callback runs before the team group is shown and the GameObject is destroyed, which
	/// triggers OnDestroy.
	/// </summary>
	protected void FadeOutFinish()
	{
		if (m_FadeOutCallback != null)
		{
			m_FadeOutCallback();
			m_FadeOutCallback = null;
		}
		
		TMainMenuUI.Instance.ShowTeadGroup();				
		TMainMenuUI.Instance.DisableMask();
		
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Toggles a member in the sell list. It returns 0 when rejected, -1 when deselected, or the
	/// new count. Only members whose status is NONE can be sold. The value comes from the SELL
	/// table at index level minus 1, so a level 3 member adds Value[2]. Example: picks worth 120
	/// and 80 give 200 coins and "2 / 10"; tapping the first again leaves 80 and "1 / 10".
	/// </summary>
	public int SelectSell(TBackbagMonsterInfo iInfo)
	{
		//check state = active
		if (TPlayerData.STATUS_TYPE.NONE != iInfo.Member.e_Status)
		{
			return 0;
		}

		//cancel
		TUpgradeDataCenter.TUpgradeData2 sellData = TTools.GetUpgradeData(iInfo.Member.m_DataIndex, TGlobalEnum.UPGRADE_TYPE.SELL);		
		if (sellData == null)
		{
			return 0;
		}
		
		foreach(TBackbagMonsterInfo info in m_SelectMemberList)
		{			
			if (info.Member == iInfo.Member)
			{
				info.Cancel();
				// Removing inside the foreach is only possible because the method returns straight
				// after.
				m_SelectMemberList.Remove(info);
				m_SellCountLabel.text = m_SelectMemberList.Count + " / 10";
				
				//coins
				m_GetSellCoin -= sellData.Value[iInfo.Member.m_Level - 1];
				m_SellCoinLabel.text = m_GetSellCoin.ToString();
				
				return -1;
			}
		}
		
		//max count = 10
		if(m_SelectMemberList.Count >= 10)
		{
			return 0;
		}
				
		//coins
		m_GetSellCoin += sellData.Value[iInfo.Member.m_Level - 1];
		
		m_SelectMemberList.Add(iInfo);
		m_SellCountLabel.text = m_SelectMemberList.Count + " / 10";
		m_SellCoinLabel.text = m_GetSellCoin.ToString();
		
		return m_SelectMemberList.Count;
	}
	
	/// <summary>
	/// Does nothing with no picks. Members are removed from the player locally and recorded for
	/// sell achievements before sending. The list is emptied by Clear in Update once the reply
	/// arrives.
	/// </summary>
	public void SellOut()
	{
		if(0 == m_SelectMemberList.Count)
		{
			return;
		}
		
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
		
		TPlayer.Instance.AchievementManager.m_SellMembers.Clear();
		foreach(TBackbagMonsterInfo info in m_SelectMemberList)
		{
			TPlayer.Instance.AchievementManager.m_SellMembers.Add(info);
			
			TPlayer.Instance.RemoveMemberBySN(info.Member.m_SerialNumber);	
		}						
			
		//send
		TBackbagAgent.s_IsSellStart = true;
		TSSend_SellMember.s_IsReceive = false;		
		TConnectServer.Instance.SendAction(new TCSend_SellMember(m_SelectMemberList));
	}
	
	
	/// <summary>
	/// In SELECT mode it confirms the page: single-select ends, temporary picks become the
	/// confirmed list, and UpdateToPowerUpPage sets POWERUP directly without the ChangSataus
	/// slides. In POWERUP mode it needs at least one material and a passing page check before
	/// sending.
	/// </summary>
	public void CheckPowerUp()
	{		
		TDebug.Log(e_StatusType.ToString());
		
		if (e_StatusType == STATUS_TYPE.SELECT)
		{
			//special
			s_IsSingleSelect = false;
			s_SwitchMember = null;
			
			//update
			CombinePowerUpList(m_TempSelectPowerUpList, m_SelectMemberList);
			
			UpdateToPowerUpPage();
			m_SortManage.SetActive(false);			
		}
		else if (e_StatusType == STATUS_TYPE.POWERUP)
		{						
			if(m_SelectMemberList.Count == 0)
			{		
				TDebug.Log("m_SelectMemberList is 0");
				return;
			}		
			
			//check
			if(m_PowerUpScript.CheckPowerUp())
			{
				DoPowerUp();			
			}
		}
	}

	public GameObject m_SkipBtn = null;
	
	/// <summary>
	/// The tutorial advances only at step TUTORIAL_20. Materials are removed from the player
	/// locally, then the request carries the base member and the list, which is emptied afterwards.
	/// </summary>
	public void DoPowerUp()
	{		
		m_SkipBtn.SetActive(true);
		
		//tutorial2
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
		{
			if (null != TTutorial2.Instance && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_20)
			{
				TMaskUI.s_IsCanInput = true;
				TTutorial2.Instance.Next();
			}
		}
		//===========
		
		TBackbagAgent.s_IsPowerUpStart = true;
		TBackbagAgent.s_IsReceiveData = false;
		
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);		
		
		foreach(TBackbagMonsterInfo info in m_SelectMemberList)
		{				
			TPlayer.Instance.RemoveMemberBySN(info.Member.m_SerialNumber);
		}
		
		TConnectServer.Instance.SendAction(new TCSend_PowerUp(s_SelectMember, m_SelectMemberList));
		m_SelectMemberList.Clear(); 
	}
	
	/// <summary>
	/// Toggles a material on the selection page. It returns 0 when rejected, -1 when cancelled, or
	/// the new count, with at most 5. s_SelectMember must be set. Exp is the FEED value at level
	/// minus 1, multiplied by the same-property bonus when Property1 matches, then truncated. Cost
	/// is the base level times the factor and does not depend on the material. Example: Value 100
	/// with a bonus of 1.5 gives 150; base level 4 with a factor of 10 gives 40.
	/// </summary>
	public int SelectRoleForPowerUpOrEVO(TBackbagMonsterInfo iInfo)
	{
		//check state = active
		if (TPlayerData.STATUS_TYPE.NONE != iInfo.Member.e_Status)
		{
			return 0;
		}
		
		if(iInfo.Member.m_SerialNumber == s_SelectMember.m_SerialNumber)
		{
			return 0;
		}
		
		//attribut
		TUpgradeDataCenter.TUpgradeData2 upgradeData = TTools.GetUpgradeData(iInfo.Member.RoleData, TGlobalEnum.UPGRADE_TYPE.FEED);		
		if (upgradeData == null)
		{
			return 0;
		}
		
		int addExp = upgradeData.Value[iInfo.Member.m_Level - 1];			
		if(iInfo.Member.RoleData.Property1 == s_SelectMember.RoleData.Property1)
		{
			addExp = (int) (addExp * TFenvelinCloudData.POWERUP_SAME_PROPERTY_BONUS);
		}
		
		int addCost = s_SelectMember.m_Level * TFenvelinCloudData.POWERUP_NEED_COST_FACTOR;		
		
		//cancel
		foreach(TBackbagMonsterInfo info in m_TempSelectPowerUpList)
		{			
			if (info.Member == iInfo.Member)
			{
				info.Cancel();				
				// Cancelling subtracts the same exp and cost that adding applied, so page totals
				// stay consistent.
				m_PowerUpScript.m_SelectGroup.ReduceCostAndExp(addExp, addCost);				
				
				m_TempSelectPowerUpList.Remove(iInfo);
				
				return -1;
			}
		}
		
		//ELEMENT_MATERIAL_MAX
		if(m_TempSelectPowerUpList.Count >= 5)
		{
			return 0;
		}		
			
		//add calc 
		m_PowerUpScript.m_SelectGroup.AddCostAndExp(addExp, addCost);
		                                         		
		m_TempSelectPowerUpList.Add(iInfo);		
		
		return m_TempSelectPowerUpList.Count;
	}
	
	/// <summary>
	/// Only removes the entry. It does not cancel the mark or adjust cost and exp.
	/// </summary>
	public void RemoveTempSelectPowerUp(TBackbagMonsterInfo iInfo)
	{
		m_TempSelectPowerUpList.Remove(iInfo);
	}
	
	/// <summary>
	/// In single-select mode this swaps s_SwitchMember for iInfo. It skips confirmed members, the
	/// base member, the same member, non-NONE members and members without FEED data. The old
	/// material's exp and cost are removed and the new one's added; cost depends only on the base
	/// level, so the net cost is unchanged. The new pick keeps the old one-based slot, then
	/// CheckPowerUp confirms at once.
	/// </summary>
	public void SelectSingleRoleForPowerUpOrEVO(TBackbagMonsterInfo iInfo)
	{
		if(IsMemberInSelectList(iInfo.Member))
		{
			return;
		}
		
		//not single select
		if(!s_IsSingleSelect)
		{
			return;
		}
		
		//base role
		if(iInfo.Member.m_SerialNumber == s_SelectMember.m_SerialNumber)
		{
			return;
		}
		
		//select again
		if(iInfo.Member == s_SwitchMember)
		{
			return;
		}
		
		//check state = active
		if (TPlayerData.STATUS_TYPE.NONE != iInfo.Member.e_Status)
		{
			return;
		}
		
		//add attribut
		TUpgradeDataCenter.TUpgradeData2 addUpgradeData = TTools.GetUpgradeData(iInfo.Member.RoleData, TGlobalEnum.UPGRADE_TYPE.FEED);		
		if (addUpgradeData == null)
		{
			return;
		}
		
		//reduce attribut
		TUpgradeDataCenter.TUpgradeData2 reduceUpgradeData = TTools.GetUpgradeData(s_SwitchMember.RoleData, TGlobalEnum.UPGRADE_TYPE.FEED);		
		if (reduceUpgradeData == null)
		{
			return;
		}
		
		int addExp = reduceUpgradeData.Value[s_SwitchMember.m_Level - 1];			
		if(s_SwitchMember.RoleData.Property1 == s_SelectMember.RoleData.Property1)
		{
			addExp = (int) (addExp * TFenvelinCloudData.POWERUP_SAME_PROPERTY_BONUS);
		}
		
		int addCost = s_SelectMember.m_Level * TFenvelinCloudData.POWERUP_NEED_COST_FACTOR;	
		
		//new cost data numerical		
		m_PowerUpScript.m_SelectGroup.ReduceCostAndExp(addExp, addCost);
		
		addExp = addUpgradeData.Value[iInfo.Member.m_Level - 1];			
		if(iInfo.Member.RoleData.Property1 == s_SelectMember.RoleData.Property1)
		{
			addExp = (int) (addExp * TFenvelinCloudData.POWERUP_SAME_PROPERTY_BONUS);
		}
		
		addCost = s_SelectMember.m_Level * TFenvelinCloudData.POWERUP_NEED_COST_FACTOR;
		
		m_PowerUpScript.m_SelectGroup.AddCostAndExp(addExp, addCost);	
		
		//check replace
		for(int i = 0; i < m_TempSelectPowerUpList.Count; ++i)
		{
			if(m_TempSelectPowerUpList[i].Member == s_SwitchMember)
			{
				//cancel
				m_TempSelectPowerUpList[i].Cancel();
				
				//add
				m_TempSelectPowerUpList[i] = iInfo;				
				
				//reset select
				iInfo.ResetSelectIndex(i + 1);
				
				break;
			}
		}			
		
		CheckPowerUp();
	}
	
	/// <summary>
	/// Renumbers marks one-based in list order, for example after a removal leaves gaps.
	/// </summary>
	public void ResetPowerUpListSelectIndex()
	{
		for(int i = 0; i < m_TempSelectPowerUpList.Count; ++i)
		{
			m_TempSelectPowerUpList[i].ResetSelectIndex(i + 1);
		}
	}
	
	public void ResetSellListSelectIndex()
	{
		for(int i = 0; i < m_SelectMemberList.Count; ++i)
		{
			m_SelectMemberList[i].ResetSelectIndex(i + 1);
		}
	}
	
	/// <summary>
	/// The group is cleared and rebuilt from the player's members, and temporary power-up picks are
	/// dropped.
	/// </summary>
	public void MemberRefresh()
	{
		m_MonsterGroup.Clear();
		m_MonsterGroup.Refresh();
		ClearPowerUpTempData();
		
		//before backbag UI exit, update member such as: team, player icon
		TPlayer.Instance.TeamRefresh();
	}
	
	/// <summary>
	/// Starts single-select only for a member already confirmed, and records it as the one to
	/// replace.
	/// </summary>
	public bool SwitchSingleMember(TPlayerData.TMember iMember)
	{
		foreach(TBackbagMonsterInfo info in m_SelectMemberList)
		{
			if(info.Member == iMember)
			{
				s_SwitchMember = iMember;
				s_IsSingleSelect = true;
				return true;
			}
		}
		
		return false;
	}
	
	public bool IsMemberInSelectList(TPlayerData.TMember iMember)
	{
		foreach(TBackbagMonsterInfo info in m_SelectMemberList)
		{
			if(info.Member == iMember)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// In single-select mode only the member being replaced stays selectable; the others only show
	/// their number.
	/// </summary>
	public void RefreshSelectIndexForPowerUp(List<TBackbagMonsterInfo> iList)
	{
		for(int i = 0; i < iList.Count; ++i)
		{
			if(s_IsSingleSelect)
			{
				if(iList[i].Member == s_SwitchMember)
				{
					iList[i].ResetSelectIndex(i + 1);
				}
				else
				{
					iList[i].ShowSelectMarkAndDontSelect(i + 1);
				}
			}
			else
			{
				iList[i].ResetSelectIndex(i + 1);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the power-up page from the confirmed list, recomputes the totals from scratch, and
	/// sets POWERUP without running ChangSataus.
	/// </summary>
	protected void UpdateToPowerUpPage()
	{
		m_PowerUpScript.Clear();
		
		foreach(TBackbagMonsterInfo info in m_SelectMemberList)
		{
			m_PowerUpScript.AddElementMember(info.Member);
		}	
		
		RefreshPowerUpExpCost(m_SelectMemberList);
		
		m_PowerUpScript.SetExpAndCost(m_PowerUpScript.m_SelectGroup.EXP, m_PowerUpScript.m_SelectGroup.COST);
		
		m_PowerUpScript.BackToPowerUp();
		
		TCoreTools.BlendingToZero(m_CardPanel,
										"alpha", 
										TGlobal.s_UISliderTime, 
										EaseType.Linear,
										0.0f, 
										1, 
										true, 
										null, null, false, false
									);
		
		e_StatusType = STATUS_TYPE.POWERUP;
	}
	
	/// <summary>
	/// Null entries are skipped. Each remaining pick has its mark cancelled before the list is
	/// emptied.
	/// </summary>
	protected void ClearPowerUpTempData()
	{
		foreach(TBackbagMonsterInfo info in m_TempSelectPowerUpList)
		{
			if(null == info)
			{
				continue;
			}
			
			info.Cancel();
		}
		
		m_TempSelectPowerUpList.Clear();
		
		//reset
		s_IsSingleSelect = false;
		s_SwitchMember = null;		
	}
	
	public void CancelAndBackToPowerUp()
	{
		ClearPowerUpTempData();
		
		UpdateToPowerUpPage();
	}	
	
	/// <summary>
	/// The target is emptied first, so passing the same list as both arguments leaves it empty.
	/// Entries are shared, not copied.
	/// </summary>
	protected void CombinePowerUpList(List<TBackbagMonsterInfo> iFrom, List<TBackbagMonsterInfo> iTo)
	{
		iTo.Clear();
		
		foreach(TBackbagMonsterInfo info in iFrom)
		{
			iTo.Add(info);
		}
	}
	
	/// <summary>
	/// Same formula as SelectRoleForPowerUpOrEVO, but the FEED data is looked up by UpgradeID and
	/// Rare. Entries without role or upgrade data add neither exp nor cost. Example: three valid
	/// materials with base level 4 and a factor of 10 give cost 120. The totals overwrite any
	/// running ones.
	/// </summary>
	protected void RefreshPowerUpExpCost(List<TBackbagMonsterInfo> iList)
	{
		int addExp = 0;
		int addCost = 0;
		
		foreach(TBackbagMonsterInfo info in iList)
		{
			TRoleDataCenter.TRoleData roleData = info.Member.RoleData;							
			if(null == roleData)
			{
				continue;
			}				
			
			TUpgradeDataCenter.TUpgradeData2 upgradeData = TUpgradeDataCenter.Instance.GetData(roleData.UpgradeID, TGlobalEnum.UPGRADE_TYPE.FEED, roleData.Rare);		
			if(null == upgradeData)
			{
				continue;
			}
			
			int tempAddExp = upgradeData.Value[info.Member.m_Level - 1];			
			if(roleData.Property1 == s_SelectMember.RoleData.Property1)
			{
				tempAddExp = (int) (tempAddExp * TFenvelinCloudData.POWERUP_SAME_PROPERTY_BONUS);
			}	
			
			addExp += tempAddExp;
			addCost += s_SelectMember.m_Level * TFenvelinCloudData.POWERUP_NEED_COST_FACTOR;		
		}
		
		m_PowerUpScript.m_SelectGroup.SetCostAndExp(addExp, addCost);
	}
	
	// evolution page
	public void EvoButtonClick()
	{
		// The evolution page runs its own check.
		m_EvolutionScript.Check();
	}		
	
	/// <summary>
	/// Advances the tutorial only at step TUTORIAL_35. Unlike DoPowerUp, no members are removed
	/// here and the request carries no list.
	/// </summary>
	public void DoEvolution()
	{
		//tutorial2
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
		{
			if (null != TTutorial2.Instance && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_35)
			{
				TMaskUI.s_IsCanInput = true;
				TTutorial2.Instance.Next();
			}
		}
		//===========
		
		TBackbagAgent.s_IsEvolution = true;
		TBackbagAgent.s_IsReceiveData = false;
		
		TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
		
		//request
		TConnectServer.Instance.SendAction(new TCSend_Evolution());
	}
	
	/// <summary>
	/// Ignored unless the evolution page is open.
	/// </summary>
	public void UpdateEvolutionUI()
	{		
		if(STATUS_TYPE.EVOLUTION != e_StatusType)
		{
			return;
		}
		
		m_EvolutionScript.Refresh();
	}
	
	/// <summary>
	/// Ignored unless the power-up page is open.
	/// </summary>
	public void UpdatePowerUpUI()
	{		
		if(STATUS_TYPE.POWERUP != e_StatusType)
		{
			return;
		}
		
		m_PowerUpScript.PowerUpExpGo();
	}
	
	/// <summary>
	/// The particle object is shown and played, then polled until it stops.
	/// </summary>
	public void PlayPowerUpShiny()
	{
		m_ShinyParticle.gameObject.SetActive(true);
		m_ShinyParticle.Play();
		
		StartCoroutine(CheckShinyPlay());
	}
	
	/// <summary>
	/// Checks every 0.3 seconds and hides the particle once it is no longer playing. OnDestroy's
	/// StopAllCoroutines ends the polling early.
	/// </summary>
	IEnumerator CheckShinyPlay()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.3f);
			
			if(m_ShinyParticle.isPlaying)
			{
				continue;
			}
			else
			{	
				break;
			}
		}
		
		StopShiny();
	}
	
	public void StopShiny()
	{
		m_ShinyParticle.Stop();
		m_ShinyParticle.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// DoPowerUp shows this button, and returning to NORMAL also hides it.
	/// </summary>
	public void CloseSkipBtn()
	{
		m_SkipBtn.SetActive(false);
	}
}
