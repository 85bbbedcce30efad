/*
 * A role detail popup that runs as a singleton, filled through one of the Initial overloads or
 * InitialForEvo. Each entry point resolves the role's data and then calls InitialInfo for the
 * shared widgets. InitialInfo asks TRoleShow to show the role, with CallBack to fade the panel in,
 * and then hides the other game UI through Finish. InitialRolePic or InitialRolePicForEvo takes
 * the role texture and runs a tween chain that ends in FadeInFinish, which turns on m_IsCanInput.
 * Disappear undoes all of this: it re-activates the sibling UIs, routes back according to
 * e_BackType unless a direct jump was taken, and destroys the panel's game object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class TRoleInfoUI : MonoBehaviour
{
        #region Variable Field

  	/// <summary>
  	/// Chooses where Disappear sends control when the panel closes; NONE, ROLE_COMMON and MAX all
  	/// fall into Disappear's final else branch, which refreshes favourite marks.
  	/// </summary>
  	public enum BACK_TYPE {
  		NONE,
		ROLE_DETAIL,	//角色詳細資料ed
		OFFER_DETAIL,	//獻祭角色詳細資料
		OFFER_CHECK_DETAIL,	//確認獻祭角色詳細資料
		GACHA,			//抽到神奇鈕蛋
		BATTLE_RESULT,	//戰鬥結果
		ROLE_COMMON,	//其他地方
        MAX,
	}
	
        #region const Variable Field
  	/// <summary>
  	/// Local X that the quest icon moves to in InitialInfo when the story icon is shown next to it.
  	/// </summary>
  	protected const float QUEST_POS = -180f;
        #endregion const

        #region static Variable Field
  	/// <summary>
  	/// Set by the first Awake; any later instance destroys its own component, and OnDestroy clears
  	/// this only when it still points at that object.
  	/// </summary>
  	protected static TRoleInfoUI s_Instance = null;
	/// <summary>
	/// Written only by the member-based Initial and by InitialForEvo, and never cleared here, so it
	/// keeps the last member shown after the panel closes.
	/// </summary>
	public static TPlayerData.TMember s_ShowRoleMember = null;
        #endregion static
        
        #region public Variable Field
  	/// <summary>
  	/// One object per rarity; InitialInfo enables element Rare - 1 only when Rare is in 1..Length
  	/// (Rare 3 with five entries enables element 2), and Clear disables all of them.
  	/// </summary>
  	public GameObject [] m_StarGroup;
  	public UISprite m_Symbol1;
  	public UISprite m_HeadPic;
  	public UISprite m_HeadFrame;
  	public UISprite m_Attribute;
  	public UISprite m_Lock;
  	public UISlider m_ExpSlider;
  	public UISprite m_ExpBar;
  	public UILabel m_RoleName;
  	public UILabel m_CDCount;
  	public UILabel m_Level;
  	public UILabel m_ExpPercent;
  	public UILabel m_HPVlaue;
  	public UILabel m_AtkValue;
  	public UILabel m_ActiveSkillName;
  	public UILabel m_PassiveSkillName;
  	public UILabel m_LeaderSkillName;
  	public UILabel m_ActiveSkillCD;
  	public UILabel m_PassiveSkillCD;
  	public UIPanel m_Panel;
  	public UILabel m_LevelLimit;
  	public UISprite m_EvoSuccessSprite;
  	public UISprite m_MaskSprite;
  	public UITexture m_RolePic;
  	public UITexture m_RoleShadow;
  	public UIPanel m_FrameLayer;
  	public UILabel m_ActiveSkillLevel;
  	public UILabel m_ActiveSkillInfoName;
  	public UILabel m_PassiveSkillInfoName;
  	public UILabel m_LeaderSkillInfoName;
  	public UILabel m_ActiveSkillInfoDesc;
  	public UILabel m_PassiveSkillInfoDesc;
  	public UILabel m_LeaderSkillInfoDesc;
  	public UILabel m_ActiveSkillInfoLevel;
  	public UILabel m_ActiveSkillInfoCD;
  	public UIWidget m_SkillInfo;
  	public UISprite m_Race;
  	public UIWidget m_VoiceWordRoot;
  	public UILabel m_VoiceText;
        #endregion public
        
        #region protoected Variable Field
  	/// <summary>
  	/// Set only by the member overloads; Lock returns early while it is null, so locking works only
  	/// for the player's own members.
  	/// </summary>
  	protected TPlayerData.TMember m_Member;		//選中的角色
  	protected TPlayerData.TFriendData m_Friend;		//好友的角色
  	protected TRoleVoiceDataCenter.TRoleVoiceData m_RoleVoiceData;
	/// <summary>
	/// Flipped on each PlayVoiceWord call, so calls alternate between FirstVoice and SkillVoice.
	/// </summary>
	protected bool m_IsFirstVoice = true;
  	/// <summary>
  	/// How long the voice text stays up before it fades out; first taken from PlayVoiceGetTime,
  	/// then replaced by the time VoiceLoadCB receives.
  	/// </summary>
  	protected float m_VoiceDelayTime = 0f;
	protected string m_RoleID;
	protected Fenvelin.Network.T2048.TBattleFriend m_BattleFriend;
	protected TFriendDataCenter.TFriendData m_FriendCenterData;
	/// <summary>
	/// False while the panel is being set up and while tweens run; only FadeInFinish and
	/// SkillInfoFinish set it back to true.
	/// </summary>
	protected bool m_IsCanInput;		//是否可觸發點擊鈕
        #endregion protected
        
  	    public UILabel m_RoleNumber;
  	    public UISprite m_Story;    // 世界觀
  	    public UISprite m_Quest;    // 抽角色
        #endregion Variable

	#region public Variable Field
	/// <summary>
	/// Callers set this before the panel closes; InitialRolePic reads it to decide on auto voice,
	/// and Disappear uses it for routing and then resets it to NONE.
	/// </summary>
	[HideInInspector]
	public BACK_TYPE e_BackType = BACK_TYPE.NONE;
	#endregion public

	#region protected Variable Field
  	/// <summary>
  	/// The position passed to Initial; InitialRolePic adds it to the picture's resting position to
  	/// get the start of the slide-in.
  	/// </summary>
  	protected Vector3 m_SourcePos = Vector3.zero;
	/// <summary>
	/// Created on first use in InitialInfo and filled with the sprites TInsertPicToLabel adds to
	/// the active and leader descriptions; Disappear destroys their game objects and sets the list
	/// back to null.
	/// </summary>
	protected List<UISprite> m_PicList = null;
  	public TRolePassiveSkill m_PassiveName;
  	public TRolePassiveSkill m_PassiveInfo;
	/// <summary>
	/// Set by StoryToScenario and QuestToEvent just before Disappear, so that Disappear skips the
	/// e_BackType routing.
	/// </summary>
	protected bool m_IsDirctToRole = false;
	protected bool m_IsShow = false;
	public UILabel m_MaxHP;
  	public UILabel m_MaxAtk;
  	public UILabel m_MinCD;
  	public UILabel m_RoleType;
  	public UILabel m_LevelMax;
	#endregion protected

	#region public Property Field

	//Instance
	public static TRoleInfoUI Instance {
		get { return s_Instance; }
	}

	public bool IsCanInput {
		get{ return m_IsCanInput;}
	}

	public bool IsShow {
		get{ return m_IsShow;}
	}
	#endregion public



        #region Function

	/// <summary>
	/// The first instance hides the picture, shadow and evolution sprite until a texture arrives,
	/// and closes the filter board and sequence panel, which Disappear opens again. A duplicate
	/// calls Destroy(this), which removes only this component and leaves its game object.
	/// </summary>
	void Awake() {
 	   	if (s_Instance == null) {
 	   		s_Instance = this;
 	   		
 	   		// 先關閉容器
 	   		m_RolePic.gameObject.SetActive(false);
 	   		m_RoleShadow.gameObject.SetActive(false);
 	   		m_EvoSuccessSprite.gameObject.SetActive(false);
 	   		
 	   		// 關閉篩選板
 	   		if (TFilterBoard.Instance != null) {
 	   			TFilterBoard.Instance.Close();
 	   		}
 	   		
 	   		// 關閉序列柱
 	   		if (TSequencePanel.Instance != null) {
 	   			TSequencePanel.Instance.Close();
 	   		}
 	   	}
 	   	else
 	   		Destroy(this);
	}

	void OnDestroy() {
		if (s_Instance == this) {
			s_Instance = null;
		}
		
		m_StarGroup = null;
		m_IsDirctToRole = false;
		m_RolePic = null;
		m_RoleShadow = null;
		
		// Asks Unity to unload assets that nothing references any more, once the texture holders
		// above have been dropped.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Takes the member's cached RoleData and falls back to a lookup by m_RoleID. A null member or
	/// missing data clears the widgets and calls Disappear, which destroys the panel. This is the
	/// only caller that passes iIsShowStory as true, so the story and quest icons can appear only
	/// from here.
	/// </summary>
	public void Initial(TPlayerData.TMember iMember, Vector3 iPosition) {
		if (iMember == null) {
			Clear();
			Disappear();
			return;
		}
		
		TRoleDataCenter.TRoleData aRoleData = null;
		if (iMember.RoleData != null) {
			aRoleData = iMember.RoleData;
		}
		else {
			aRoleData = TRoleDataCenter.Instance.GetData(iMember.m_RoleID);
		}
	
		if (aRoleData == null) {
			Clear();
			Disappear();
			return;
		}
		
		m_Member = iMember;
		
		s_ShowRoleMember = iMember;
		
		InitialInfo(aRoleData, m_Member.m_Level, iPosition, TRoleShow.MOVE_TYPE.MEMBER, m_Member.m_SkillLevel, false, true, true);
		
		// m_Percent is used as a fraction: 0.456 shows as "45%" because FloorToInt truncates 45.6,
		// and the slider gets 0.456.
		TUpgradeDataCenter.TUpgradeOutputData aUpgradeData = TUpgradeDataCenter.Instance.ExpToLevel(aRoleData.UpgradeID, iMember.m_EXP);
		if (aUpgradeData != null) {
			// 如果滿等就不計算經驗條
			if (m_Member.m_Level >= aRoleData.MaxLV){
				m_ExpSlider.value = 1f;
				m_ExpPercent.text = "100%";
			}
			else{
				m_ExpPercent.text = Mathf.FloorToInt(aUpgradeData.m_Percent * 100).ToString() + "%";
				m_ExpSlider.value = aUpgradeData.m_Percent;
				
				// 如果沒有經驗值則關閉經驗條
				if (iMember.m_EXP <= 0 || aUpgradeData.m_Percent <= 0f) {
					m_ExpBar.gameObject.SetActive(false);
				}
			}
			aUpgradeData = null;
		}
		else {
			m_ExpSlider.value = 0f;
			m_ExpPercent.text = "0%";
		}
		
		// The lock sprite mirrors the FAVORITE status flag; Lock flips both the flag and the
		// sprite later.
		if (TCoreTools.Has(iMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE)) {
			m_Lock.spriteName = "RoleInfo_LockOn";
		}
		else {
			m_Lock.spriteName = "RoleInfo_LockOff";
		}
		
		// The panel is kept invisible and input stays off until CallBack and the picture tweens
		// finish.
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		Finish();
	}
	
	/// <summary>
	/// Shows a role from its data alone, with no owned member. Exp is just 0% or 100% depending on
	/// level, and the lock, story and quest icons are hidden because there is nothing to lock.
	/// </summary>
	public void Initial(TRoleDataCenter.TRoleData iRoleData, Vector3 iPosition, int iSkillLevel = 1, int iLevel = 1, bool iIsDropRole = false, bool iIsShowStory = false, bool iIsShowPassiveSkill = false) {
		if (iRoleData == null) {
			Clear();
			Disappear();
			return;
		}
		
		// iIsDropRole picks the drop branch in InitialInfo's passive-skill setup.
		InitialInfo(iRoleData, iLevel, iPosition, TRoleShow.MOVE_TYPE.MEMBER, iSkillLevel, iIsDropRole);
	
		if (iLevel >= iRoleData.MaxLV){
			m_ExpSlider.value = 1f;
			m_ExpPercent.text = "100%";
		}
		else {
			m_ExpPercent.text = "0%";
			m_ExpSlider.value = 0f;
		}
		
		
		// 隱藏重要資訊
		m_Lock.gameObject.SetActive(false);
		// Hidden again after InitialInfo, so this overload never shows these icons.
		m_Story.gameObject.SetActive(false);
		m_Quest.gameObject.SetActive(false);
		
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		Finish();
	}
	
	/// <summary>
	/// Level and skill level come from the friend record; the ONLINE_FRIEND type makes InitialInfo
	/// fill the passives from the friend's Passive1Get and Passive2Get values.
	/// </summary>
	public void Initial(TPlayerData.TFriendData iFriend, Vector3 iPosition) {
		if (iFriend == null) {
			Clear();
			Disappear();
			return;
		}
		
		TRoleDataCenter.TRoleData aRoleData = TRoleDataCenter.Instance.GetData(iFriend.m_RoleID);
		if (aRoleData == null) {
			Clear();
			Disappear();
			return;
		}
		
		// Must be assigned before InitialInfo, because InitialInfo's ONLINE_FRIEND branch reads
		// m_Friend and skips the passives while it is null.
		m_Friend = iFriend;
		
		InitialInfo(aRoleData, m_Friend.m_RoleLV, iPosition, TRoleShow.MOVE_TYPE.ONLINE_FRIEND, m_Friend.m_SkillLevel);
		
		
		if (m_Friend.m_RoleLV >= aRoleData.MaxLV){
			m_ExpSlider.value = 1f;
			m_ExpPercent.text = "100%";
		}
		else {
			m_ExpPercent.text = "0%";
			m_ExpBar.gameObject.SetActive(false);
			m_Lock.gameObject.SetActive(false);
		}
		
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		Finish();
	}
	
	/// <summary>
	/// Uses the offered role's ID and level; m_BattleFriend is set before InitialInfo for the same
	/// reason as m_Friend in the overload above.
	/// </summary>
	public void Initial(Fenvelin.Network.T2048.TBattleFriend iBattleFriend, Vector3 iPosition) {
		if (iBattleFriend == null) {
			Clear();
			Disappear();
			return;
		}
		
		TRoleDataCenter.TRoleData aRoleData = TRoleDataCenter.Instance.GetData(iBattleFriend.m_OfferRoleID);
		if (aRoleData == null) {
			Clear();
			Disappear();
			return;
		}
		
		m_BattleFriend = iBattleFriend;
		
		InitialInfo(aRoleData, m_BattleFriend.m_OfferRoleLV, iPosition, TRoleShow.MOVE_TYPE.BATTLE_FRIEND, m_BattleFriend.m_SkillLevel);
		
		
		if (m_BattleFriend.m_OfferRoleLV >= aRoleData.MaxLV){
			m_ExpSlider.value = 1f;
			m_ExpPercent.text = "100%";
		}
		else {
			m_ExpPercent.text = "0%";
			m_ExpBar.gameObject.SetActive(false);
			m_Lock.gameObject.SetActive(false);
		}
		
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		Finish();
	}
	
	/// <summary>
	/// Friend-list entries carry no skill level, so 1 is passed. The FRIEND type falls through to
	/// InitialInfo's default passive branch.
	/// </summary>
	public void Initial(TFriendDataCenter.TFriendData iFriend, Vector3 iPosition) {
		if (iFriend == null) {
			Clear();
			Disappear();
			return;
		}
		
		TRoleDataCenter.TRoleData aRoleData = TRoleDataCenter.Instance.GetData(iFriend.RoleID);
		if (aRoleData == null) {
			Clear();
			Disappear();
			return;
		}
		
		m_FriendCenterData = iFriend;
		
		InitialInfo(aRoleData, m_FriendCenterData.RoleLV, iPosition, TRoleShow.MOVE_TYPE.FRIEND, 1);
		
		
		if (m_FriendCenterData.RoleLV >= aRoleData.MaxLV){
			m_ExpSlider.value = 1f;
			m_ExpPercent.text = "100%";
		}
		else {
			m_ExpPercent.text = "0%";
			m_ExpBar.gameObject.SetActive(false);
			m_Lock.gameObject.SetActive(false);
		}
		
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		Finish();
	}
	
	// 退化角色初始化
	public void InitialForEvo(TPlayerData.TMember iMember) {
		if (iMember == null) {
			Clear();
			Disappear();
			return;
		}
		
		TRoleDataCenter.TRoleData aRoleData = iMember.RoleData;
		if (aRoleData == null) {
			Clear();
			Disappear();
			return;
		}
		
		m_Member = iMember;
		
		s_ShowRoleMember = iMember;
		
		InitialInfo(aRoleData, m_Member.m_Level, Vector3.zero, TRoleShow.MOVE_TYPE.EVOLUTION, m_Member.m_SkillLevel);
		
		TUpgradeDataCenter.TUpgradeOutputData aUpgradeData = TUpgradeDataCenter.Instance.ExpToLevel(aRoleData.UpgradeID, iMember.m_EXP);
		if (aUpgradeData != null) {
			// 如果滿等就不計算經驗條
			if (m_Member.m_Level >= aRoleData.MaxLV){
				m_ExpSlider.value = 1f;
				m_ExpPercent.text = "100%";
			}
			else{
				m_ExpPercent.text = Mathf.FloorToInt(aUpgradeData.m_Percent * 100).ToString() + "%";
				m_ExpSlider.value = aUpgradeData.m_Percent;
				
				// 如果沒有經驗值則關閉經驗條
				if (iMember.m_EXP <= 0 || aUpgradeData.m_Percent <= 0f) {
					m_ExpBar.gameObject.SetActive(false);
				}
			}
			aUpgradeData = null;
		}
		else {
			m_ExpSlider.value = 0f;
			m_ExpPercent.text = "0%";
		}
		
		if (TCoreTools.Has(iMember.e_Status, TPlayerData.STATUS_TYPE.FAVORITE)) {
			m_Lock.spriteName = "RoleInfo_LockOn";
		}
		else {
			m_Lock.spriteName = "RoleInfo_LockOff";
		}
		
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		// Fades in over 0.75 s; InitialRolePicForEvo starts this sprite again from alpha 0 with
		// its own timing.
		m_EvoSuccessSprite.gameObject.SetActive(true);
		m_EvoSuccessSprite.alpha = 0f;
		TCoreTools.BlendingToOne(m_EvoSuccessSprite, "alpha", 0.75f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
		
		Finish();
	}
	
	/// <summary>
	/// Shared fill for every entry point, in this order: identity and icons, role display request,
	/// level, stats, active skill, passives, leader skill, number, voice text. It then hides the
	/// panel, runs Finish, sets m_IsShow and turns on the main menu mask, which Disappear turns
	/// off.
	/// </summary>
	protected void InitialInfo(TRoleDataCenter.TRoleData iRoleData, int iLevel, Vector3 iPosition, TRoleShow.MOVE_TYPE ieType, int iSkillLevel, bool iIsDropRole = false, bool iIsShowStory = false, bool iIsShowPassiveSkill = false) {
		m_RoleID = iRoleData.DataID;
		m_RoleName.text = iRoleData.Name;
		if (iRoleData.Rare > 0 && iRoleData.Rare <= m_StarGroup.Length)
			m_StarGroup[iRoleData.Rare - 1].SetActive(true);
		
		m_Race.spriteName = TTools.RaceToSpriteName(iRoleData.Race);
		
		m_RoleType.text = TTools.RolePositionDesc(iRoleData.Position);
		
		// 角色屬性
		m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(iRoleData.Property1);
		m_Attribute.spriteName = TTools.AttributeToSpriteName(iRoleData.Property1);
		
		// 角色大頭照
		UIAtlas aAtlas = TGameInitial.GetHeadAtlas(iRoleData.Rare);
		if (aAtlas != null) {
			m_HeadPic.atlas = aAtlas;	
		}
		m_HeadPic.spriteName = iRoleData.DataID;
		
		m_SourcePos = iPosition;
		// m_SourcePos is stored first so the picture tween can use it; CallBack fades the panel in
		// when TRoleShow calls it.
		TRoleShow.Instance.ShowRole(iRoleData.DataID, iPosition, ieType, CallBack);
		
		// At max level the number and the "/ max" limit labels are hidden and the MAX marker is
		// shown instead.
		if (iLevel >= iRoleData.MaxLV) {
			m_Level.text = "MAX";
			m_LevelMax.gameObject.SetActive(true);
			m_Level.gameObject.SetActive(false);
			m_LevelLimit.gameObject.SetActive(false);
		}
		else {
			m_Level.text = iLevel.ToString();
			m_LevelMax.gameObject.SetActive(false);
		}
		
		m_LevelLimit.text = "/ " + iRoleData.MaxLV.ToString();
		m_CDCount.text = iRoleData.ActionRound.ToString();
		m_Symbol1.spriteName = TTools.NumberToSymbolBoard(iRoleData.Rune1);
		// Base and max values are passed with the level range 1..MaxLV and the current level; the
		// result is floored before it is shown.
		m_HPVlaue.text = Mathf.FloorToInt(TFormula.LinearInterpolation(iRoleData.HP, iRoleData.MaxHp, 1, iRoleData.MaxLV, iLevel)).ToString();                                    
		m_AtkValue.text = Mathf.FloorToInt(TFormula.LinearInterpolation(iRoleData.BasicATK, iRoleData.BasicMaxATK, 1, iRoleData.MaxLV, iLevel)).ToString();
		
		// At max level the "MAX" hint labels hide, and the value labels copy their colour and
		// effect so the current values take on the max styling.
		if (iLevel >= iRoleData.MaxLV) {
			m_MaxHP.gameObject.SetActive(false);
			m_MaxAtk.gameObject.SetActive(false);
			m_HPVlaue.color = m_MaxHP.color;
        	m_HPVlaue.effectColor = m_MaxHP.effectColor;
        	m_HPVlaue.effectStyle = m_MaxHP.effectStyle;
        	m_AtkValue.color = m_MaxAtk.color;
        	m_AtkValue.effectColor = m_MaxAtk.effectColor;
        	m_AtkValue.effectStyle = m_MaxAtk.effectStyle;
		}
		else {
			m_MaxHP.gameObject.SetActive(true);
			m_MaxAtk.gameObject.SetActive(true);
			m_MaxHP.text = "MAX " + iRoleData.MaxHp.ToString();
			m_MaxAtk.text = "MAX " + iRoleData.BasicMaxATK.ToString();
		}
		
		// With no active skill, every active-skill label is hidden, MIN CD included.
		TSkillDataCenter.TSkillData aSkillData = TSkillDataCenter.Instance.GetData(iRoleData.ActiveSkillID);
		if (m_PicList == null) {
			m_PicList = new List<UISprite>();
		}	
		if (aSkillData == null) {
			m_ActiveSkillName.gameObject.SetActive(false);
			m_ActiveSkillCD.gameObject.SetActive(false);
			m_ActiveSkillLevel.gameObject.SetActive(false);
			m_ActiveSkillInfoName.gameObject.SetActive(false);
			m_ActiveSkillInfoDesc.gameObject.SetActive(false);
			m_ActiveSkillInfoCD.gameObject.SetActive(false);
			m_ActiveSkillInfoLevel.gameObject.SetActive(false);
			m_MinCD.gameObject.SetActive(false);
		}
		else {
			// Level 0 is treated as 1; otherwise the formula below would add LVMode and show a CD
			// above InitialCD.
			if (iSkillLevel == 0) {
				iSkillLevel = 1;
			}
			
			m_ActiveSkillName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, aSkillData.SkillID);
			// CD drops by LVMode for each level above 1: InitialCD 10, LVMode 1 and level 4 give
			// 10 - 3 = 7.
			int aCD = aSkillData.InitialCD - (iSkillLevel - 1) * aSkillData.LVMode;
			m_ActiveSkillCD.text = "CD " + aCD.ToString();
			m_ActiveSkillLevel.text = "LV." + iSkillLevel.ToString() + "/" + aSkillData.MaxLV.ToString();
			m_ActiveSkillInfoLevel.text = m_ActiveSkillLevel.text;
			m_ActiveSkillInfoCD.text = m_ActiveSkillCD.text;
			m_ActiveSkillInfoName.text = m_ActiveSkillName.text;
			m_ActiveSkillInfoDesc.text = TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.ACTIVE, aSkillData.SkillID);
			// Picture sprites inserted into the description are collected so Disappear can destroy
			// them.
			List<UISprite> aList =  TInsertPicToLabel.Instance.InsertPicToText(m_ActiveSkillInfoDesc);
			if (aList != null) {
				for (int i = 0;i < aList.Count;i++) {
					m_PicList.Add(aList[i]);
				}
			}
			
			// At max skill level the MIN CD hint hides and the CD label takes its style. Otherwise
			// the minimum is InitialCD - (MaxLV - 1) * LVMode, so 10, 1 and a MaxLV of 5 give 6.
			if (iSkillLevel >= aSkillData.MaxLV) {
				m_MinCD.gameObject.SetActive(false);
				m_ActiveSkillCD.color = m_MinCD.color;
				m_ActiveSkillCD.effectColor = m_MinCD.effectColor;
				m_ActiveSkillCD.effectStyle = m_MinCD.effectStyle;
			}
			else {
				m_MinCD.gameObject.SetActive(true);
				int aMinCD = aSkillData.InitialCD - (aSkillData.MaxLV- 1) * aSkillData.LVMode;
				m_MinCD.text = "MIN CD " + aMinCD.ToString();
			}
		}

		TSkillStateDataCenter.TSkillStateData aSkillState = null;
		
		// Filled through ref by TRolePassiveSkill.Initail; the story and quest icons start hidden
		// on every call.
		bool aIsOnly = false;
		m_Story.gameObject.SetActive(false);
		m_Quest.gameObject.SetActive(false);
		//---------鈕蛋顯示被動技能故事----------
		
		if (ieType == TRoleShow.MOVE_TYPE.ONLINE_FRIEND) {
			if (m_Friend != null) {
				m_PassiveInfo.InitailForFriend(iRoleData, m_Friend.m_Passive1Get, m_Friend.m_Passive2Get);
				m_PassiveName.InitailForFriend(iRoleData, m_Friend.m_Passive1Get, m_Friend.m_Passive2Get);
			}
		}
		else if (ieType == TRoleShow.MOVE_TYPE.BATTLE_FRIEND) {
			if (m_BattleFriend != null) {
				m_PassiveInfo.InitailForFriend(iRoleData, m_BattleFriend.m_Passive1Get, m_BattleFriend.m_Passive2Get);
				m_PassiveName.InitailForFriend(iRoleData, m_BattleFriend.m_Passive1Get, m_BattleFriend.m_Passive2Get);
			}
		}
		else if (iIsDropRole == false && iIsShowStory) {
			// The result of m_PassiveInfo is ignored and aIsOnly is reset, so only m_PassiveName's
			// call decides the icons. If it returns true, the story icon shows, and a quest icon
			// also shown is shifted to QUEST_POS. If it returns false with aIsOnly set, the quest
			// icon shows at its own position.
			m_PassiveInfo.Initail(iRoleData, ref aIsOnly);
			aIsOnly = false;
			
			if (m_PassiveName.Initail(iRoleData, ref aIsOnly)) {
				m_Story.gameObject.SetActive(true);
				if (aIsOnly) {
					m_Quest.gameObject.SetActive(true);
					m_Quest.transform.localPosition = new Vector3(QUEST_POS, m_Quest.transform.localPosition.y, 0f);
				}
			}
			else if (aIsOnly) {
				m_Quest.gameObject.SetActive(true);
			}
		}
		else if (iIsDropRole == true) {
			// The drop and default branches make the same two calls; aIsOnly is not reset between
			// them and no icons are shown.
			m_PassiveName.Initail(iRoleData, ref aIsOnly);
			m_PassiveInfo.Initail(iRoleData, ref aIsOnly);
		}
		else {
			m_PassiveName.Initail(iRoleData, ref aIsOnly);
			m_PassiveInfo.Initail(iRoleData, ref aIsOnly);
		}

		// The leader skill comes from the skill-state table, while its name and description are
		// fetched by LeaderSkillID.
		aSkillState = TSkillStateDataCenter.Instance.GetData(iRoleData.LeaderSkillID);
		if (aSkillState == null) {
			m_LeaderSkillName.gameObject.SetActive(false);
			m_LeaderSkillInfoName.gameObject.SetActive(false);
			m_LeaderSkillInfoDesc.gameObject.SetActive(false);
		}
		else {
			m_LeaderSkillName.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.LEADER, iRoleData.LeaderSkillID);
			m_LeaderSkillInfoName.text = m_LeaderSkillName.text;
			m_LeaderSkillInfoDesc.text =  TTools.GetSkillDesc(TGlobalEnum.SKILL_TYPE.LEADER, iRoleData.LeaderSkillID);
			List<UISprite> aList =  TInsertPicToLabel.Instance.InsertPicToText(m_LeaderSkillInfoDesc);
			if (aList != null) {
				for (int i = 0;i < aList.Count;i++) {
					m_PicList.Add(aList[i]);
				}
			}
		}
		//判定ID台數
		if(m_RoleNumber != null && iRoleData != null)
		{
			// Filled only when the number label is assigned in the scene.
			string RoldID = TTools.RoleNumber(iRoleData, 3);
			m_RoleNumber.text = RoldID;
		}
		
		// Without voice data m_RoleVoiceData stays null, and PlayVoiceWord and Disappear's stop
		// call both skip it.
		m_RoleVoiceData = TRoleVoiceDataCenter.Instance.GetData(iRoleData.DataID);
		if (m_RoleVoiceData != null) {
			m_VoiceText.text = TLocalizationSystem.Instance.GetText(m_RoleVoiceData.FirstVoice);
		}
		
		// The voice bubble stays hidden until VoiceLoadCB fades it in.
		m_VoiceWordRoot.gameObject.SetActive(false);
		
		m_SkillInfo.alpha = 0f;
		m_IsCanInput = false;
		m_Panel.alpha = 0f;
		
		Finish();
		
		m_IsShow = true;
		
		if (TMainMenuUI.Instance != null) {
			TMainMenuUI.Instance.EnableMask();	
		}
	}
	
	/// <summary>
	/// Given to TRoleShow.ShowRole; it resets the panel to invisible and fades it to full over 1 s.
	/// </summary>
	protected void CallBack() {
		m_Panel.alpha = 0f;
		TCoreTools.BlendingToOne(m_Panel, "alpha", 1f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
	}
	
	// 鈕蛋陡升完成
	protected void FadeInFinish() {
		
		// 可觸發關閉
		m_IsCanInput = true;
		
		// Inside tutorial 2 at step 37, closing the picture intro also re-enables mask input and
		// moves the tutorial to its next step.
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2) {
			if (TTutorial2.Instance != null) {
				if (TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_37) {
					
					TMaskUI.s_IsCanInput = true;
					TTutorial2.Instance.Next();
				}
			}
		}
	}

  	/// <summary>
  	/// Deactivates every child of GameUISystem except this panel and the objects named MessageBox,
  	/// WarningUI and ExtendUI. Disappear re-activates the same set whether or not each child was
  	/// active before, so the name list must stay the same in both methods.
  	/// </summary>
  	protected void Finish() {
  		
  		foreach (Transform aTransform in TSystem.Instance.GameUISystem.transform) {
				if (aTransform == transform) 
					continue;
					
				if (aTransform.gameObject.name.Equals("MessageBox") || aTransform.gameObject.name.Equals("WarningUI") || aTransform.gameObject.name.Equals("ExtendUI")) {
					continue;
				}
						
				aTransform.gameObject.SetActive(false);
			}
	}
  	/// <summary>
  	/// Hides the widgets when an entry point fails; every failure path calls Disappear right after.
  	/// </summary>
  	void Clear() {
  		foreach (GameObject aObj in m_StarGroup) {
  			aObj.SetActive(false);
  		}
  		
  		m_Symbol1.gameObject.SetActive(false);
  		m_HeadPic.gameObject.SetActive(false);
  		m_HeadFrame.gameObject.SetActive(false);
  		m_Attribute.gameObject.SetActive(false);
  		m_ExpSlider.gameObject.SetActive(false);
  		m_RoleName.gameObject.SetActive(false);
  		m_CDCount.gameObject.SetActive(false);
  		m_Level.gameObject.SetActive(false);
  		m_ExpPercent.gameObject.SetActive(false);
  		m_HPVlaue.gameObject.SetActive(false);
  		m_AtkValue.gameObject.SetActive(false);
  		m_ActiveSkillName.gameObject.SetActive(false);
  		m_PassiveSkillName.gameObject.SetActive(false);
  		m_LeaderSkillName.gameObject.SetActive(false);
  		m_ActiveSkillCD.gameObject.SetActive(false);
  		m_PassiveSkillCD.gameObject.SetActive(false);
  		m_ActiveSkillLevel.gameObject.SetActive(false);
  		m_ActiveSkillInfoName.gameObject.SetActive(false);
  		m_ActiveSkillInfoDesc.gameObject.SetActive(false);
  		m_PassiveSkillInfoName.gameObject.SetActive(false);
  		m_PassiveSkillInfoDesc.gameObject.SetActive(false);
  		m_LeaderSkillInfoName.gameObject.SetActive(false);
  		m_LeaderSkillInfoDesc.gameObject.SetActive(false);
  		m_EvoSuccessSprite.gameObject.SetActive(false);
  		m_RolePic.gameObject.SetActive(false);
  		m_RoleShadow.gameObject.SetActive(false);
  		m_VoiceWordRoot.gameObject.SetActive(false);
  		m_Story.gameObject.SetActive(false);
  		m_Quest.gameObject.SetActive(false);
  		
  		m_MaxHP.gameObject.SetActive(false);
  		m_MaxAtk.gameObject.SetActive(false);
  		m_MinCD.gameObject.SetActive(false);
  		m_LevelMax.gameObject.SetActive(false);
  		m_RoleType.gameObject.SetActive(false);
  	}

	/// <summary>
	/// Teardown, in this order: hide the role display, destroy the inserted sprites, restore the
	/// sibling UIs, route by e_BackType unless m_IsDirctToRole is set, reopen the sequence panel
	/// and filter board, stop the first voice, reset the state, drop the mask, and destroy this
	/// object.
	/// </summary>
	public void Disappear() {
		TRoleShow.Instance.HideRole();
		
		if (m_PicList != null) {
			for (int i = 0;i < m_PicList.Count;i++) {
				Destroy(m_PicList[i].cachedGameObject);
			}
			m_PicList.Clear();
			m_PicList = null;
		}
		foreach (Transform aTransform in TSystem.Instance.GameUISystem.transform) {
			if (aTransform == transform) 
				continue;
				
			if (aTransform.gameObject.name.Equals("MessageBox") || aTransform.gameObject.name.Equals("WarningUI") || aTransform.gameObject.name.Equals("ExtendUI")) {
				continue;
			}
					
			aTransform.gameObject.SetActive(true);
		}
		
		if(!m_IsDirctToRole)
		{
			if(e_BackType == BACK_TYPE.ROLE_DETAIL) {
				//由背包詳細資料回去ed
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ROLE_CHECk);
				// for TPlayer Role ImageState Change.
				if (TBackbagUI.Instance != null) {
					TBackbagUI.Instance.MemberRefresh();
				}
			}
			else if(e_BackType == BACK_TYPE.OFFER_DETAIL){
				//由獻祭背包資料回去ed
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE);
			}
			else if(e_BackType == BACK_TYPE.OFFER_CHECK_DETAIL){
				//由獻祭背包資料回去ed
				TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.OFFER_ROLE_CHECK );
			}
			else if(e_BackType == BACK_TYPE.GACHA){
				// Going back to the gacha shows the effect again, plays the shine unless it was
				// skipped, and re-enables the super collider so it can be triggered again.
				if (TGachaEffect2.Instance != null) {
					TGachaEffect2.Instance.Show();
					if (!TGachaEffect2.Instance.m_IsSkip) {
						TGachaEffect2.Instance.PlayShiny();
					}
					
					//設定超角色鈕蛋可以再繼續觸發
					if (TPlayer.s_SuperColliderCollider != null) {
						TPlayer.s_SuperColliderCollider.enabled = true;
					}
				}
			}
			else if(e_BackType == BACK_TYPE.BATTLE_RESULT){
				if (TResultUI.Instance != null) {
					TResultUI.Instance.DropRoleGet();
				}
			}
			else {
				// Only the first list found among backpack, team and offer selection is refreshed,
				// since Lock may have changed a favourite mark.
				if (TBackbagUI.Instance != null) {
					TBackbagUI.Instance.m_MonsterGroup.RefreshFavourite();
				}	
				else if (TTeamRoleGroup.Instance != null) {
					TTeamUI.Instance.m_RoleGroup.RefreshFavourite();
				}
				else if (TOfferRoleSelectUI.Instance != null) {
					TOfferRoleSelectUI.Instance.m_MemberGroup.RefreshFavourite();
				}
				
				if (TLeaderboardRewardUI.Instance != null) {
					TLeaderboardRewardUI.Instance.Show();
				}
			}
		}
		
		if (TSequencePanel.Instance != null) {
			TSequencePanel.Instance.Open();
		}
		if (TFilterBoard.Instance != null) {
			TFilterBoard.Instance.Open();
		}
		
		if (m_RoleVoiceData != null) {
			// The clip is stopped by the FirstVoice name.
			TAudioManager.Instance.StopSound(m_RoleVoiceData.FirstVoice);
		}
		e_BackType = BACK_TYPE.NONE;	// 初始化
		
		m_IsShow = false;
		if (TMainMenuUI.Instance != null) {
			TMainMenuUI.Instance.DisableMask();
		}
		
		// Destroying the object runs OnDestroy, which frees the singleton slot for the next panel.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// 鎖定選中的角色
	/// </summary>
	public void Lock() {
		// The status is changed locally and the sprite updated before the request is sent, with no
		// wait for a server reply. Unlocking sends NONE and locking sends FAVORITE.
		if (m_Member == null) {
			return;
		}
		
		if (TCoreTools.Has(m_Member.e_Status, TPlayerData.STATUS_TYPE.FAVORITE)) {
			// 如果已上鎖，則按可解鎖
			m_Member.e_Status = TCoreTools.Remove(m_Member.e_Status, TPlayerData.STATUS_TYPE.FAVORITE);
			m_Lock.spriteName = "RoleInfo_LockOff";
			
			TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_LockMember(m_Member.m_SerialNumber, TPlayerData.STATUS_TYPE.NONE));
			
		}
		else {
			m_Member.e_Status = TCoreTools.Add(m_Member.e_Status, TPlayerData.STATUS_TYPE.FAVORITE);
			m_Lock.spriteName = "RoleInfo_LockOn";
			
			TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_LockMember(m_Member.m_SerialNumber, TPlayerData.STATUS_TYPE.FAVORITE));
		}
	}
	
	public void SkillInfo() {
		m_IsCanInput = false;
		// Whether to show or hide is decided by the current alpha, so a call during a fade-in
		// (alpha between 0 and 1) fades the info back out. Input stays off until SkillInfoFinish
		// runs 0.25 s later.
		if (m_SkillInfo.alpha != 0f) {
			TCoreTools.BlendingToZero(m_SkillInfo, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, SkillInfoFinish, null, false, false);
		}
		else {
			TCoreTools.BlendingToOne(m_SkillInfo, "alpha", 0.25f, EaseType.EaseOutSine, 0f, 1, true, SkillInfoFinish, null, false, false);
		}
	}
	protected void SkillInfoFinish() {
		m_IsCanInput = true;
	}
	
	/// <summary>
	/// Also true while the skill info is only partly faded in or out.
	/// </summary>
	public bool IsShowSkill() {
		return (m_SkillInfo.alpha != 0f ? true : false);
	}
	
	public void InitialRolePic(Texture iTexture) {
		if (iTexture == null) {
			TDebug.Log("沒有圖片 ID : " + m_RoleName);
			return;
		}
		
		m_FrameLayer.alpha = 1f;
		
		m_RolePic.gameObject.SetActive(true);
		m_RoleShadow.gameObject.SetActive(true);
			
		m_RolePic.mainTexture = iTexture;
		// MakePixelPerfect sizes the widget to the texture, and the shadow width is matched to the
		// texture width.
		m_RolePic.MakePixelPerfect();	
		m_RoleShadow.width = iTexture.width;
		
		m_RolePic.alpha = 0f;
		
		TCoreTools.BlendingToOne(m_RolePic, "alpha", 0.25f, EaseType.Linear, 0.5f, 1, true, null, null, false, false);

		// The resting position is read before the picture is moved. With a rest of (0, 50) and a
		// source of (200, -100), the picture starts at (200, -50) and half scale, then slides back
		// and grows with an elastic ease after 0.5 s. The scale tween, the longer of the two at 1
		// s, calls FadeInFinish.
		Vector3 aPosition = m_RolePic.transform.localPosition;
		
		m_RolePic.transform.localPosition = m_SourcePos + aPosition; 
		m_RolePic.transform.localScale = Vector3.one * 0.5f;
		
		TCoreTools.LocalPositionTo(m_RolePic.transform, aPosition, 0.5f, EaseType.EaseOutSine, 0.5f, 1, true, null, null, false, false);
		TCoreTools.LocalScaleTo(m_RolePic.transform, Vector3.one, 1f, EaseType.EaseOutElastic, 0.5f, 1, true, FadeInFinish, null, false, false);
	
		// The voice plays automatically only when the panel was opened from the gacha or the
		// battle result.
		if (e_BackType == BACK_TYPE.GACHA || e_BackType == BACK_TYPE.BATTLE_RESULT) {
			PlayVoiceWord();
		}
	}
	
	/// <summary>
	/// The frame layer is hidden while the picture drops from (0, 200) to its resting position. The
	/// grey-and-white flashes chain through RolePicFirstShiny and RolePicSecondShiny to
	/// EvoInitialFinish, which fades the frame in and calls FadeInFinish. In parallel, the success
	/// sprite fades in after 1 s and EvoSuccessFadeOut fades it out and plays the voice.
	/// </summary>
	public void InitialRolePicForEvo(Texture iTexture) {
		m_FrameLayer.alpha = 0f;
		
		m_RolePic.gameObject.SetActive(true);
		m_RoleShadow.gameObject.SetActive(true);
			
		m_RolePic.mainTexture = iTexture;
		m_RolePic.MakePixelPerfect();	
		m_RoleShadow.width = iTexture.width;
		
		m_RolePic.alpha = 1f;

		Vector3 aPosition = m_RolePic.transform.localPosition;
		
		m_RolePic.transform.localPosition = new Vector3(0f, 200f, 0f);
		m_RolePic.transform.localScale = Vector3.one;
		
		TCoreTools.LocalPositionTo(m_RolePic.transform, aPosition, 2f, EaseType.EaseOutSine, 1f, 1, true, null, null, false, false);
		
		m_RolePic.color = Color.gray;
		TCoreTools.BlendingTo(m_RolePic, "color", Color.white, 0.1f, EaseType.Linear, 0.5f, 2, true, RolePicFirstShiny, null, false, false);
		
		m_EvoSuccessSprite.gameObject.SetActive(true);
		m_EvoSuccessSprite.alpha = 0f;
		TCoreTools.BlendingToOne(m_EvoSuccessSprite, "alpha", 0.5f, EaseType.Linear, 1f, 1, true, EvoSuccessFadeOut, null, false, false);
	}
	
	protected void RolePicFirstShiny() {
		TCoreTools.BlendingTo(m_RolePic, "color", Color.white, 2f, EaseType.Linear, 0f, 1, true, RolePicSecondShiny, null, false, false);
	}
	protected void RolePicSecondShiny() {
		TCoreTools.BlendingTo(m_RolePic, "color", Color.gray, 0.1f, EaseType.Linear, 0f, 2, true, EvoInitialFinish, null, false, false);
	}
	
	protected void EvoInitialFinish() {
		TCoreTools.BlendingToOne(m_FrameLayer, "alpha", 0.5f, EaseType.Linear, 0f, 1, true, FadeInFinish, null, false, false);
	}
	
	protected void EvoSuccessFadeOut() {
		TCoreTools.BlendingToZero(m_EvoSuccessSprite, "alpha", 0.5f, EaseType.Linear, 0.5f, 1, true, null, null, false, false);
		
		PlayVoiceWord();
	}
	
	/// <summary>
	/// 播放角色語音
	/// </summary>
	public void PlayVoiceWord() {
		if (m_RoleVoiceData == null) {
			return;
		}
		
		string aName = string.Empty;
		if (m_IsFirstVoice) {
			aName = m_RoleVoiceData.FirstVoice;
			m_IsFirstVoice = false;
		}
		else {
			aName = m_RoleVoiceData.SkillVoice;
			m_IsFirstVoice = true;
		}
		
		m_VoiceDelayTime = 0f;
		
		if (m_RoleVoiceData != null) {
			m_VoiceDelayTime = TAudioManager.Instance.PlayVoiceGetTime(aName, VoiceLoadCB);
		}
		
		m_VoiceText.text = TLocalizationSystem.Instance.GetText(aName);
	}
	
	// 獲取語音聲音時間回調
	protected void VoiceLoadCB(float iTime) {
		m_VoiceDelayTime = iTime;

		m_VoiceWordRoot.gameObject.SetActive(true);
		HOTween.Kill(m_VoiceWordRoot);
		m_VoiceWordRoot.alpha = 0f;
		TCoreTools.BlendingToOne(m_VoiceWordRoot, "alpha", 0.25f, EaseType.Linear, 0f, 1, true, VoiceWordFadeInFinish, null, false, false);
	}
	
	protected void VoiceWordFadeInFinish() {
		// The fade-out is delayed by the voice length, so the text stays up while the clip plays
		// and the bubble is hidden at the end.
		TCoreTools.BlendingToZero(m_VoiceWordRoot, "alpha", 0.25f, EaseType.Linear, m_VoiceDelayTime, 1, true, VoiceWordFadeOutFinish, null, false, false);
	}
	
	protected void VoiceWordFadeOutFinish() {
		m_VoiceWordRoot.gameObject.SetActive(false);
	}
	
	// 角色背景故事
	public void StoryToScenario() {
		// Returns at once while a scenario view is already pending, so a second tap cannot queue
		// another switch.
		if (TScenarioListGroup.s_IsWatch) {
			return;
		}
		
		// Set before any other step so that the Disappear call at the end skips the e_BackType
		// routing.
		m_IsDirctToRole = true;
		
		TScenarioListGroup.s_IsWatch = true;
		// The scenario list reads these statics to open this role's story, keyed by role ID and
		// display name.
		TScenarioListGroup.s_IslandID = m_RoleID;
		TScenarioListGroup.s_IslandKey = m_RoleName.text;
		if (TMainMenuUI.Instance != null) {
			TMainMenuUI.Instance.EnableMask();
			
			TScenarioListGroup.se_Type = TScenarioListGroup.STATUS_TYPE.ACTIVITY;
			
			if (TVillage.Instance != null) {
				TVillage.Instance.FadeIn((Action)null);
			}
			else {
				TMainMenuButton.se_UIType = TMainMenuButton.BUTTON_TYPE.VILLAGE;
				TModuleSystem.Instance.ReadyChangeModule(4, 1f, null);
			}
		}
		else {
			//設定超角色鈕蛋可以再繼續觸發
			if (TPlayer.s_SuperColliderCollider != null) {
				TPlayer.s_SuperColliderCollider.enabled = true;
			}
			TMainMenuButton.se_UIType = TMainMenuButton.BUTTON_TYPE.VILLAGE;
			TModuleSystem.Instance.ReadyChangeModule(4, 1f, null);
		}
		
		Disappear();
		
	}
	
	// 角色任務
	public void QuestToEvent() {
		if (TEventUI.s_IsGotoRoleStage) {
			return;
		}
		
		m_IsDirctToRole = true;
		Disappear();	// 任務是Disappear在前，因為這個類別會把東西透過 TMaskUI 來初始化，所以會在 TEventUI Awake 時會看見充斥著未初始化物件的東西
		
		// Set after Disappear; the check above blocks repeat calls while this is set.
		TEventUI.s_IsGotoRoleStage = true;
		if (TMainMenuUI.Instance != null) {
			// When the activity UI is already current, the event UI switches straight to its story
			// stage; otherwise the main menu masks the screen and jumps to the event.
			if (TMainMenuButton.se_UIType != TMainMenuButton.BUTTON_TYPE.ACTIVITY) {
				TMainMenuUI.Instance.EnableMask();
				TMainMenuUI.Instance.DirectToEvent();
			}
			else{
				if (TEventUI.Instance != null) {
					TEventUI.Instance.ToStoryStage();
				}
			}
		}
		else {
			//設定超角色鈕蛋可以再繼續觸發
			if (TPlayer.s_SuperColliderCollider != null) {
				TPlayer.s_SuperColliderCollider.enabled = true;
			}
			TMainMenuButton.se_UIType = TMainMenuButton.BUTTON_TYPE.ACTIVITY;
			TModuleSystem.Instance.ReadyChangeModule(4, 1f, null);
		}
	}
        #endregion
}
