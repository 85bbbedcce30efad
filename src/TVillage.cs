/*
 * Runs the lobby screen as a single-instance state machine over STATUS_TYPE. ChangeStatus moves
 * forward from the current status, and Back moves one level up; each move swaps the visible panel
 * and sets the top banner to localized text looked up by the enum name. Sub-screens are prefabs
 * loaded on demand. Each Appear method starts a load, and its LoadFinish callback parents the
 * object under m_SubMenu, resets its transform, sets layer 8 and fades it in through that screen's
 * own singleton. Lobby fade-in and fade-out tween m_Panel alpha over 0.3 seconds and run queued
 * callbacks on completion; fade-out then destroys the lobby object. Sort and filter state lives in
 * TSequenceAndFilter statics, which this class seeds on entering friend screens and resets on
 * leaving them.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TVillage : TSubMenu
{
	public static TPlayerData.TFriendData s_FriendData;
	//单例模式,TVillage为大厅场景的单例
	protected static TVillage s_Instance;
	
	/// <summary>
	/// Parent for every prefab attached by the LoadFinish callbacks, so it must be assigned before
	/// any sub-screen loads.
	/// </summary>
	public GameObject m_SubMenu;

	/// <summary>
	/// FadeIn and FadeOut return immediately, without queuing the callback, when this is null.
	/// </summary>
	public UIPanel m_Panel;
	/// <summary>
	/// Lobby function buttons; faded to alpha 0 when a center opens from VILLAGE and back to 1 when
	/// Back returns to VILLAGE.
	/// </summary>
	public UIPanel m_FunctionRoot;
	
	/// <summary>
	/// The social and picture button groups pass callbacks to FadeOut, so the next sub-screen loads
	/// only after the buttons have faded.
	/// </summary>
	public TItemAnimation m_SocialFunction;
	public TItemAnimation m_PictureFunction;
	
	
	public TStoreRoot m_StoreFunction;
	
	public TVillageTopBaner m_VillageTopBaner;
	/// <summary>
	/// Hidden in Awake and on leaving the friend screens; FriendCount shows it and fills it in.
	/// </summary>
	public UILabel m_FriendCount;
	/// <summary>
	/// True for FRIEND_LIST and false for FRIEND_CHECK. AppearFriendList copies it into
	/// TFriendListGroup.s_IsFriend, so one prefab serves both screens.
	/// </summary>
	public bool m_IsFriendList = false;
	
	public TVillage ()
	{
	}
	//定义状态,知道所有的游戏状态
	public enum STATUS_TYPE
	{
		VILLAGE = 0,//村庄
		GACHA_CENTER,//招抽中心转蛋？
		PICTURE_CENTER,//图鉴中心
		SOCIAL_CENTER,//社交中心
		STORE_CENTER,//商店中心
		GUILD_CENTER,//工会中心
		EVENT_CENTER,//事件中心
		FRIEND_LIST,//朋友列表
		FRIEND_CHECK,//朋友验证申请
		SOCIAL_REWARD,//社交中心奖励
		CREDIT_LIST,//识到列表
		SCENARIO_REVIEW,//观看列表
		ROLE_PICTURE,//人物图鉴
		HELP,//帮助
		ACHIEVEMENT_LIST,//成就列表
		ACCOUNT_TRANSFER,//账户转移

		ACTIVITY_REVIEW,
		/// <summary>
		/// Entered from a friend screen, which is remembered in e_PreStatus so SortBackToFriend can
		/// return to it.
		/// </summary>
		SORT_BUTTON,
		MAX,
	}
	
	/// <summary>
	/// Enum value 0 is VILLAGE, so the lobby starts there unless FadeIn jumps straight to
	/// SCENARIO_REVIEW.
	/// </summary>
	protected STATUS_TYPE e_Status; //默认初始状态
	/// <summary>
	/// Written only when entering or leaving SORT_BUTTON.
	/// </summary>
	protected STATUS_TYPE e_PreStatus;
	
	
	/// <summary>
	/// Null before the first Awake and again after that instance is destroyed.
	/// </summary>
	public static TVillage Instance
	{
		get
		{
			return s_Instance;
		}
	}
	//村庄初始化加载内容
	void Awake ()
	{
		// The first instance claims the singleton and starts invisible. Later instances never
		// replace it.
		if (s_Instance == null)
		{
			//将实列赋值给当前单例
			s_Instance = this;
			//alpha值设为0使之不可见
			m_Panel.alpha = 0f;
			m_FriendCount.gameObject.SetActive(false);
		}
		else
		{
			// Destroy(this) removes only this component; the duplicate's GameObject stays in the
			// scene.
			Destroy(this);
		}
	}
	
	void OnDestroy ()
	{
		// The check stops a destroyed duplicate from clearing the live instance.
		if (s_Instance == this)
		{
			s_Instance = null;
		}

		// Runs for every destroyed instance and resets the shared static sort state.
		SortClose();
	}
	/// <summary>
	/// Repeated FadeIn or FadeOut calls add their callbacks here until the tween finishes; the
	/// Finish methods invoke them all once and then clear them.
	/// </summary>
	protected event Action m_FadeInCallback;
	protected event Action m_FadeOutCallback;
	
	
	//村庄淡入方法
	public override void 
		FadeIn (Action iCallback)
	{
		if (m_Panel == null)
		{
			return;
		}
		
		// When a scenario is being watched, the lobby opens straight into the scenario list. It
		// hides the function buttons and the header group and sets the status to SCENARIO_REVIEW.
		// Otherwise the plain lobby appears with the header group shown.
		if (TScenarioListGroup.s_IsWatch == false)
		{
			//远点淡入函数，设置alpha值到1视图
			TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish);
			TMainMenuUI.Instance.ShowTeadGroup();
			// The main menu mask stays on while the tween runs; FadeInFinish turns it off.
			TMainMenuUI.Instance.EnableMask();

		}
		else
		{
			//远点淡入函数，设置alpha值到1视图
			TCoreTools.BlendingToOne(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish);
			TMainMenuUI.Instance.EnableMask();
			TMainMenuUI.Instance.HideTeadGroup();
			
			m_FunctionRoot.alpha = 0f;
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SCENARIO_REVIEW.ToString()));
			AppearScenarioList();
			//进入村庄直接进入观看剧情状态
			e_Status = STATUS_TYPE.SCENARIO_REVIEW;
		}
		
		if (iCallback != null)
		{
			m_FadeInCallback += iCallback;
		}
	}
	
	protected void FadeInFinish()
	{

		TMainMenuUI.Instance.DisableMask();
		// Clearing after invoking means the next FadeIn starts with an empty callback list.
		if (m_FadeInCallback != null)
		{
			m_FadeInCallback();
			m_FadeInCallback = null;
		}
	}
	
	//村庄淡出方法
	public override void 
		FadeOut (Action iCallback)
	{
		if (m_Panel == null)
		{
			return;
		}
		//设置淡出效果，使alpha在0.3秒内全部消失
		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1, true, FadeOutFinish);
		TMainMenuUI.Instance.EnableMask();
		
		
		if (iCallback != null)
		{
			m_FadeOutCallback += iCallback;
		}
	}
	
	protected void FadeOutFinish()
	{
		// Callbacks run before the Destroy call, so they can still reach this object.
		if (m_FadeOutCallback != null)
		{
			m_FadeOutCallback();
			m_FadeOutCallback = null;
		}
		
		//淡出完成后会摧毁游戏村庄的对象
		Destroy(gameObject);
	}
	public void FriendCount()
	{
		m_FriendCount.gameObject.SetActive(true);
		// Shows the current friend count over the limit; for example, 12 friends and a limit of 50
		// display "好友數:12/50".
		m_FriendCount.text = "好友數:" + TPlayer.Instance.PlayerData.m_FriendList.Count.ToString() + "/" + TPlayer.Instance.PlayerData.m_FriendLimitPoint;
	}
	//淡入完成后调用的方法
	protected void ChangeCB()
	{
	}
	
	//检验当前状态修改为iestatus
	public void ChangeStatus(STATUS_TYPE ieStatus)
	{
		// Almost every branch checks the current status, so a request is acted on only from its
		// parent screen. SCENARIO_REVIEW and SORT_BUTTON are the exceptions and accept any current
		// status.
		if (ieStatus == STATUS_TYPE.SOCIAL_CENTER && e_Status == STATUS_TYPE.VILLAGE )
		{
			TMainMenuUI.Instance.HideTeadGroup();
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SOCIAL_CENTER.ToString()));
			// The function root fades out with no callback while the center's buttons fade in at
			// the same time.
			TCoreTools.BlendingToZero(m_FunctionRoot, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1);
			m_SocialFunction.FadeIn(ChangeCB);
			
		}
		else if (ieStatus == STATUS_TYPE.PICTURE_CENTER && e_Status == STATUS_TYPE.VILLAGE)
		{
			TMainMenuUI.Instance.HideTeadGroup();
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
			TCoreTools.BlendingToZero(m_FunctionRoot, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1);
			m_PictureFunction.FadeIn(ChangeCB);
			
		}
		else if (ieStatus == STATUS_TYPE.STORE_CENTER && e_Status == STATUS_TYPE.VILLAGE)
		{
			
		}
		else if (ieStatus == STATUS_TYPE.EVENT_CENTER && e_Status == STATUS_TYPE.VILLAGE)
		{
			TMainMenuUI.Instance.HideTeadGroup();
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.EVENT_CENTER.ToString()));
			TCoreTools.BlendingToZero(m_FunctionRoot, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1);
			AppearEvent();
		}
		//社交中心腿前状态为朋友列表
		else if (ieStatus == STATUS_TYPE.FRIEND_LIST && e_Status == STATUS_TYPE.SOCIAL_CENTER)
		{
			m_IsFriendList = true;
			//如果当前的排序方式为空，默认为最后登陆排序方式
			if (TSequenceAndFilter.se_SequenceType == TGlobalEnum.SEQUENCE_TYPE.TIME)
			{TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.LAST_LOGIN;}

			// Tells the shared sort/filter code which list it is sorting; SortClose sets it back
			// to MAX.
			TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.VILLAGE_FRIEND_LIST;

			m_VillageTopBaner.ToFriend(TLocalizationSystem.Instance.GetText(STATUS_TYPE.FRIEND_LIST.ToString()));

			// The friend list prefab loads only once the social buttons finish fading, through the
			// FadeOut callback.
			m_SocialFunction.FadeOut(AppearFriendList);
			FriendCount();
		}
		else if (ieStatus == STATUS_TYPE.FRIEND_CHECK && e_Status == STATUS_TYPE.SOCIAL_CENTER)
		{
			m_IsFriendList = false;
			if (TSequenceAndFilter.se_SequenceType == TGlobalEnum.SEQUENCE_TYPE.TIME)
			{TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.LAST_LOGIN;}
			TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.VILLAGE_FRIEND_CHECK;

			m_VillageTopBaner.ToFriend(TLocalizationSystem.Instance.GetText(STATUS_TYPE.FRIEND_CHECK.ToString()));
			
			m_SocialFunction.FadeOut(AppearFriendList);
			FriendCount();
		}
		else if (ieStatus == STATUS_TYPE.SOCIAL_REWARD && e_Status == STATUS_TYPE.SOCIAL_CENTER)
		{
			m_SocialFunction.FadeOut(AppearRewardList);
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SOCIAL_REWARD.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.SCENARIO_REVIEW)
		{
			// From PICTURE_CENTER the list loads after the buttons fade, and from ACTIVITY_REVIEW
			// the open list is faded out in stage mode. From any other status, only the banner
			// changes.
			if (e_Status == STATUS_TYPE.PICTURE_CENTER)
			{
				m_PictureFunction.FadeOut(AppearScenarioList);
			}
			else if (e_Status == STATUS_TYPE.ACTIVITY_REVIEW)
			{
				ScenarioFadeOut();
			}
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SCENARIO_REVIEW.ToString()));
		}
		
		else if (ieStatus == STATUS_TYPE.ROLE_PICTURE && e_Status == STATUS_TYPE.PICTURE_CENTER)
		{
			m_PictureFunction.FadeOut(AppearRolePicture);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.ROLE_PICTURE.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.HELP && e_Status == STATUS_TYPE.PICTURE_CENTER)
		{
			m_PictureFunction.FadeOut(AppearHelp);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.HELP.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.CREDIT_LIST && e_Status == STATUS_TYPE.PICTURE_CENTER) 
		{
			m_PictureFunction.FadeOut(AppearCreditList);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.CREDIT_LIST.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.ACHIEVEMENT_LIST && e_Status == STATUS_TYPE.PICTURE_CENTER) 
		{
			m_PictureFunction.FadeOut(AppearAchievement);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.ACHIEVEMENT_LIST.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.ACCOUNT_TRANSFER && e_Status == STATUS_TYPE.PICTURE_CENTER)
		{
			m_PictureFunction.FadeOut(AppearAccountTransfer);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.ACCOUNT_TRANSFER.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.ACTIVITY_REVIEW && e_Status == STATUS_TYPE.SCENARIO_REVIEW)
		{
			ScenarioFadeOut();
			// Even when entering ACTIVITY_REVIEW, the banner keeps the SCENARIO_REVIEW text.
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SCENARIO_REVIEW.ToString()));
		}
		else if (ieStatus == STATUS_TYPE.SORT_BUTTON)
		{
			// Records which friend screen to return to; from any other status, e_PreStatus keeps
			// its previous value.
			if (e_Status == STATUS_TYPE.FRIEND_LIST)
			{
				e_PreStatus = STATUS_TYPE.FRIEND_LIST;
			}
			else if (e_Status == STATUS_TYPE.FRIEND_CHECK)
			{
				e_PreStatus = STATUS_TYPE.FRIEND_CHECK;
			}

			// The friend panel is closed while sorting, and the sort mask replaces the filter
			// board mask.
			if (TFriendListGroup.Instance != null)
			{
				TFriendListGroup.Instance.ClosePanel();
			}
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SORT);
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SORT_BUTTON.ToString()));

		}
        // Assigned on every call, even when no branch matched. For example, requesting FRIEND_LIST
        // while in VILLAGE shows nothing but still sets the status to FRIEND_LIST.
        e_Status = ieStatus;
	}

	//按下返回键的事件
	public void Back()
	{
		// Each branch moves the status one level up and fades out the current screen, usually with
		// a callback that brings back the parent's buttons. Statuses with no branch, such as
		// VILLAGE, make Back do nothing.
		if (e_Status == STATUS_TYPE.SOCIAL_CENTER)
		{
			m_VillageTopBaner.FadeOut();
			TCoreTools.BlendingToOne(m_FunctionRoot, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1);
			m_SocialFunction.FadeOut();
			
			e_Status = STATUS_TYPE.VILLAGE;
			TMainMenuUI.Instance.ShowTeadGroup();
		}
		
		else if (e_Status == STATUS_TYPE.PICTURE_CENTER)
		{
			m_VillageTopBaner.FadeOut();
			TCoreTools.BlendingToOne(m_FunctionRoot, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1);
			m_PictureFunction.FadeOut();
			
			e_Status = STATUS_TYPE.VILLAGE;
			TMainMenuUI.Instance.ShowTeadGroup();
		}
		
		else if (e_Status == STATUS_TYPE.STORE_CENTER)
		{
		}
		
		else if (e_Status == STATUS_TYPE.FRIEND_LIST || e_Status == STATUS_TYPE.FRIEND_CHECK)
		{
			TFriendListGroup.Instance.FadeOut(AppearSocialFunction);
			m_VillageTopBaner.BackToSocial();
			// Leaving either friend screen hides the count and resets sort and filter state
			// through SortClose.
			m_FriendCount.gameObject.SetActive(false);
			SortClose();
			e_Status = STATUS_TYPE.SOCIAL_CENTER;
		}
		
		else if (e_Status == STATUS_TYPE.SOCIAL_REWARD)
		{
			TInviteReward.Instance.FadeOut(AppearSocialFunction);
			// Only the static banner text is set here; the banner is not faded.
			TVillageTopBaner.s_BanerText  = TLocalizationSystem.Instance.GetText(STATUS_TYPE.SOCIAL_CENTER.ToString());

			e_Status = STATUS_TYPE.SOCIAL_CENTER;
		}
		
		else if (e_Status == STATUS_TYPE.SCENARIO_REVIEW ||  e_Status == STATUS_TYPE.ACTIVITY_REVIEW)
		{
			//假如回退的列表在岛屿选择状态，关闭列表并重新选择界面；
			if (TScenarioListGroup.Instance.e_ScenarioType == TScenarioListGroup.SCENARIO_TYPE.ISLAND)
			{
				//表示中观看列表
				TScenarioListGroup.Instance.e_ScenarioType = TScenarioListGroup.SCENARIO_TYPE.NONE;
				// The type is set to NONE before fading, and the picture buttons reappear once the
				// list has faded.
				TScenarioListGroup.Instance.FadeOut(AppearPictureFunction);
				m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
				e_Status = STATUS_TYPE.PICTURE_CENTER;
				TScenarioTopBtn.Instance.CloseBtn();
			}
			//假如播放列表当前显示的是关卡
			else if (TScenarioListGroup.Instance.e_ScenarioType == TScenarioListGroup.SCENARIO_TYPE.STAGE)
			{
				// In the stage list, Back fades the list out and resets the banner but leaves the
				// status unchanged. Any other scenario type does nothing.
				m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.SCENARIO_REVIEW.ToString()));
				TScenarioListGroup.Instance.FadeOut(null);	
			}
		}
		else if (e_Status == STATUS_TYPE.ROLE_PICTURE)
		{
			e_Status = STATUS_TYPE.PICTURE_CENTER;
			TRoleManualPanel.Instance.FadeOut(AppearPictureFunction);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
		}
		else if (e_Status == STATUS_TYPE.HELP)
		{
			// Only the MAIN help level returns to the picture center. At a deeper level,
			// DisapearHelp(null) closes just that level and the status stays HELP.
			if (THelpGroup.Instance.e_HelpType == THelpGroup.HELP_TYPE.MAIN)
			{
				e_Status = STATUS_TYPE.PICTURE_CENTER;
				THelpGroup.Instance.e_HelpType = THelpGroup.HELP_TYPE.NONE;
				DisapearHelp(AppearPictureFunction);
				
				m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
			}
			else
			{
				DisapearHelp(null);
			}

		}
		else if (e_Status == STATUS_TYPE.CREDIT_LIST)
		{
			e_Status = STATUS_TYPE.PICTURE_CENTER;
			TCreditListGroup.Instance.FadeOut(AppearPictureFunction);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
		}
		else if (e_Status == STATUS_TYPE.ACHIEVEMENT_LIST)
		{
			e_Status = STATUS_TYPE.PICTURE_CENTER;
			TAchievementRoot.Instance.FadeOut(AppearPictureFunction);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
		}
		else if (e_Status == STATUS_TYPE.EVENT_CENTER)
		{
			e_Status = STATUS_TYPE.VILLAGE;
			// The status is set before the fade starts. Only the function root fades back in, and
			// the banner is left as it was.
			DisappearEvent(null);
			
			TCoreTools.BlendingToOne(m_FunctionRoot, "alpha", 0.3f, EaseType.EaseOutSine, 0f, 1);
		}
		else if (e_Status == STATUS_TYPE.ACCOUNT_TRANSFER)
		{
			e_Status = STATUS_TYPE.PICTURE_CENTER;
			DisappearAccountTransfer(AppearPictureFunction);
			
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.PICTURE_CENTER.ToString()));
		}

		else if ( e_Status == STATUS_TYPE.SORT_BUTTON)
		{
			// Back is handed to the shared sort/filter code, and the status is not changed here.
			TSequenceAndFilter.SequenceAndFilter(true);
		}
		
	}
	//出现图鉴页按钮
	protected void AppearPictureFunction()
	{
		m_PictureFunction.FadeIn();
	}
	//出现社交页按钮
	protected void AppearSocialFunction()
	{
		m_SocialFunction.FadeIn();
	}
	
	public void AppearScenarioList()
	{
		// Passes ScenarioListLoadFinish as the callback that receives the instantiated object.
		TPrefabLoader.LoadPrefabWithInstance("UI/ScenarioListRoot", string.Empty, ScenarioListLoadFinish, string.Empty, true);
    }
	
	protected void ScenarioListLoadFinish(GameObject iObj)
	{
		// When nothing is loaded, the method returns quietly and the status already set by the
		// caller stays as it is.
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		// Applies layer 8 to the object and all its descendants, as every LoadFinish callback in
		// this class does.
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		// While watching, the saved island's stage list opens directly, with the saved key as the
		// banner text; otherwise the island picker opens.
		if (TScenarioListGroup.s_IsWatch)
		{
			TScenarioListGroup.Instance.StageFadeIn(TScenarioListGroup.s_IslandID);
			m_VillageTopBaner.FadeIn(TScenarioListGroup.s_IslandKey);
		}
		else
		{
			TScenarioListGroup.Instance.IslandFadeIn();
		}
	}
	public void ScenarioFadeOut()
	{
		// Sets the type to STAGE before fading the list out.
		TScenarioListGroup.Instance.e_ScenarioType = TScenarioListGroup.SCENARIO_TYPE.STAGE;
		TScenarioListGroup.Instance.FadeOut(null);	
	}
	
	public void AppearRolePicture()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/RoleManualPanel", string.Empty, RoleMenualLocadFinish, string.Empty, true);
	}
	protected void RoleMenualLocadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		// Same attach-and-fade steps as ScenarioListLoadFinish, using the role manual panel's
		// singleton.
		TRoleManualPanel.Instance.FadeIn();
		
	}
	public void DisappearRolePicture(Action iCallBack)
	{
		TRoleManualPanel.Instance.FadeOut(iCallBack);
	}
	public void AppearHelp()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/HelpRoot", string.Empty, HelpLoadFinish, string.Empty, true);
	}
	protected void HelpLoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);

		THelpGroup.Instance.MainProjectFadeIn();
	}
	public void DisapearHelp(Action iCallBack)
	{
		
		// e_HelpType is read after FadeOut has been called. At the SECOND level the banner goes
		// back to the HELP text. In Back's MAIN path the type is already NONE, so this branch is
		// skipped.
		THelpGroup.Instance.FadeOut(iCallBack);
		if (THelpGroup.Instance.e_HelpType == THelpGroup.HELP_TYPE.SECOND)
		{
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(STATUS_TYPE.HELP.ToString()));

		}
	}
	public void AppearCreditList()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/CrediRoot", string.Empty, CreditListLoadFinish, string.Empty, true);
    }
	protected void CreditListLoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TCreditListGroup.Instance.FadeIn();
		
	}
	public void DisappearCreditList(Action iCallBack)
	{
		TCreditListGroup.Instance.FadeOut(iCallBack);
	}

	public void AppearAchievement()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/AchievementRoot", string.Empty, AchievementLoadFinish, string.Empty, true);
    }
	protected void AchievementLoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TAchievementRoot.Instance.FadeIn();
		
	}
	public void DisappearAchievement(Action iCallBack)
	{
		TAchievementRoot.Instance.FadeOut(iCallBack);
	}
	
	public void AppearFriendList()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/FriendListRoot", string.Empty, FriendListLoadFinish, string.Empty, true);
		// Copies the FRIEND_LIST or FRIEND_CHECK choice into the list group's static flag.
		TFriendListGroup.s_IsFriend = m_IsFriendList;
	}
	protected void FriendListLoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		// Unlike the other LoadFinish callbacks, this one checks that the panel singleton exists
		// before fading it in.
		if(TFriendListGroup.Instance != null) TFriendListGroup.Instance.FadeIn();
		
	}
	public void DisappearFriendList(Action iCallBack)
	{
		TFriendListGroup.Instance.FadeOut(iCallBack);
	}
	
	public void AppearRewardList()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/InviteRewardUI", string.Empty, RewardListLoadFinish, string.Empty, true);
	}
	protected void RewardListLoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TInviteReward.Instance.FadeIn();
		
	}
	public void DisappearRewardList(Action iCallBack)
	{
		TInviteReward.Instance.FadeOut(iCallBack);
	}
	
	public void AppearIDSearch()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/IDSearch", string.Empty, IDSearchLoadFininsh, string.Empty, true);
	}
	protected void IDSearchLoadFininsh (GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TIDSearch.Instance.FadeIn();
	}
	public void DisappearIDSearch()
	{
		TIDSearch.Instance.FadeOut();
	}
	
	public void IDSearchCheack()
	{
		
		// Does nothing when no ID search panel exists.
		if (TIDSearch.Instance == null ) return;
		
		TIDSearch.Instance.Check();
	}
	
	public void AppearRewardCheck(TPlayerData.TMailInfo iMailInfo)
	{
		// A null mail returns before any load starts.
		if (iMailInfo == null)
		{
			return;
		}
		// Kept in a field because the load callback receives only the loaded object;
		// RewardCheckLoadFinish passes the mail on to FadeIn.
		m_MailInfo = iMailInfo;
		TPrefabLoader.LoadPrefabWithInstance("UI/RewardCheck", string.Empty, RewardCheckLoadFinish, string.Empty, true);
	}
	protected void RewardCheckLoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TRewardCheck.Instance.FadeIn(m_MailInfo);
	}
	public void DisappearRewardCheck()
	{
		TRewardCheck.Instance.FadeOut();
	}
	
	protected TPlayerData.TMailInfo m_MailInfo;
	
	public void AppearEvent()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/EventCenterRoot", string.Empty, EventLaodFinish, string.Empty, true);
	}
	protected void EventLaodFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TEventCenterRoot.Instance.FadeIn();
	}
	public void DisappearEvent(Action iCallBack)
	{
		TEventCenterRoot.Instance.FadeOut(iCallBack);
	}
	public void DirectToGacha()
	{
		if (e_Status == STATUS_TYPE.GACHA_CENTER)
		{
			return;
		}
	}

	public void AppearAccountTransfer()
	{
		TPrefabLoader.LoadPrefabWithInstance("UI/AccountTransfer", string.Empty, AccountTransferLaodFinish, string.Empty, true);
	}
	public void DisappearAccountTransfer(Action iCallBack)
	{
		TAccountTransfer.Instance.FadeOut(iCallBack);
	}
	public  void AccountTransferLaodFinish(GameObject iObj)
	{

		
		
		if (iObj == null)
		{
			return;
		}
		
		TCoreTools.AddChild(m_SubMenu.transform, iObj.transform);
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;
		TCoreTools.RecursiveDownSetLayer(iObj.transform, 8);
		
		TAccountTransfer.Instance.FadeIn();
	}

	public void SortBackToFriend()
	{
		// Returns from sorting to the saved friend screen. For example, FRIEND_CHECK leads to
		// SORT_BUTTON with e_PreStatus set to FRIEND_CHECK, and this call restores FRIEND_CHECK
		// and sets e_PreStatus to SORT_BUTTON. Only a return to FRIEND_LIST shows the friend
		// count.
		if (e_Status == STATUS_TYPE.SORT_BUTTON)
		{
			if (e_PreStatus == STATUS_TYPE.FRIEND_LIST)
			{
				Instance.FriendCount();
			}
			// This runs before the status is restored, so the banner text is looked up with the
			// key of the status being returned to.
			m_VillageTopBaner.FadeIn(TLocalizationSystem.Instance.GetText(e_PreStatus.ToString()));
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SORT);
			TFriendListGroup.Instance.Refresh();
			e_Status = e_PreStatus;
			e_PreStatus = STATUS_TYPE.SORT_BUTTON;
		}
		else if (e_Status == STATUS_TYPE.FRIEND_LIST || e_Status == STATUS_TYPE.FRIEND_CHECK)
		{
			// Outside sort mode, only the open friend list is refreshed.
			if(TFriendListGroup.Instance != null) TFriendListGroup.Instance.Refresh();
		}
	}


    /// <summary>
    /// Resets all shared sort state: the list type becomes MAX, the sort buttons are cleared, the
    /// sort mask is deleted and the sequence type returns to TIME, which ChangeStatus treats as
    /// unset.
    /// </summary>
    protected void SortClose()
	{
        TSequenceAndFilter.se_Type = TSequenceAndFilter.BAGS_TYPE.MAX;
        TSortAndFilterBtnManagre.Clear();
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.SORT);
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.FILTER_BOARD);
        TSequenceAndFilter.se_SequenceType = TGlobalEnum.SEQUENCE_TYPE.TIME;
    }
	public void RefreshSortLabel()
	{
		m_VillageTopBaner.RefreshSortLabel();
	}
}
