/*
 * Drives the power-up panel, where the selected member consumes up to five material cards to gain
 * experience. Initial fills the panel from TBackbagUI.s_SelectMember, AddElementMember and
 * SetExpAndCost stage the materials and preview the result, and CheckPowerUp decides whether the
 * request may go ahead. Update waits for flags that TBackbagAgent sets when the server replies,
 * previews the final stats, then calls PowerUpResult. The experience bar animates in chained
 * tweens: PowerUpExpGo starts it, ExpBarLevelUpFinish repeats once per level gained, and
 * ExpBarFinish redraws everything and runs the skill and role-story popups. OnSkip jumps straight
 * to that end, and the static flags are shared by every instance.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Fenvelin.Network.T2048;

public class TBackbagPowerUp : MonoBehaviour 
{
	/// <summary>
	/// Tween seconds per full bar: running from 0.4 up to 1.0 takes (1 - 0.4) * 0.5 = 0.3 seconds.
	/// </summary>
	public const float EXPBAR_TIME_SCALE = 0.5f;	// 經驗條時間倍率

	protected const int ELEMENT_COUNT_MAX = 5;			// 食材卡最大數量
	
	/// <summary>
	/// Slots are filled in array order by AddElementMember; null entries are skipped by most loops
	/// here.
	/// </summary>
	public TBackbagPowerUpElementRole[] m_ElementRole = new TBackbagPowerUpElementRole[ELEMENT_COUNT_MAX];		// 消耗卡

	/// <summary>
	/// True while the bar tweens, so Update keeps the percent label in step; cleared by
	/// ExpBarFinish and OnSkip.
	/// </summary>
	public static bool s_IsPowerUpExpRun = false;		// 是否正在跑經驗條

	/// <summary>
	/// Set by PowerUpResult and cleared at the very end of ExpBarFinish.
	/// </summary>
	public static bool s_IsPowerUpGo = false;			// 是否正在升階中

	/// <summary>
	/// Reset and recounted by PowerUpResult from the slots whose BeEat call returned true.
	/// </summary>
	public static int s_EatCount = 0;					// 吃卡的數量

	public UISprite			m_HeadFrame;				// 頭像外框

	public UISprite			m_Head;						// 頭像

	public UILabel			m_CurrentLevel;				// 當前等級

	public UILabel			m_LevelUp;					// 升級等級

	public UILabel			m_CurrentHP;				// 當前HP

	public UILabel			m_LevelUpHP;				// 升級HP

	public UILabel			m_CurrentAtk;				// 當前攻擊力

	public UILabel			m_LevelUpAtk;				// 升級攻擊力

	public UILabel			m_ExpPercent;				// 經驗條比例

	public UISlider			m_ExpBar;					// 經驗條

	public UILabel			m_RemainExp;				// 升級需求經驗

	public UILabel			m_TotalExp;					// 總經驗

	public UILabel			m_NeedCoin;					// 升階需求金幣

	public TBackbagPowerUpSelectGroup	m_SelectGroup;		// 升階選擇群組

	public Transform		m_Container;				// 容器

	public TBackbagPowerUpEffect[] m_PowerUpEffect;		// 升階特效面板

	public UISprite			m_BigSuccess;				// 大成功

	public GameObject		m_PowerUpCheck;				// 升階檢查

	public GameObject		m_PowerUpToEvo;				// 升階所需突破

	public UISprite			m_LevelUpTextEffect;		// 升等時文字效果

	public GameObject		m_LevelUpTextEffectSource;	// 升等文字效果來源

	public UITexture		m_SkillLevelGroup;			// 技能升級群組

	public UILabel			m_SkillLevelInfo;			// 技能升級資訊

	public UITexture		m_RoleStoryGroup;			// 角色故事解鎖群組

	public UILabel			m_RoleStoryInfo;			// 角色故事解鎖資訊

	public UILabel			m_GetExp;					// 取得的經驗

	/// <summary>
	/// Member experience at the start of the current bar segment, rewritten before each segment is
	/// tweened.
	/// </summary>
	[HideInInspector]
	public int				m_StartExp;					// 起始的經驗值

	/// <summary>
	/// Cost from the last SetExpAndCost call, compared with the player's coins in CheckPowerUp and
	/// zeroed in ExpBarFinish.
	/// </summary>
	protected int			m_NeedCoinValue;			// 需要金幣數量值

	protected Vector3		m_LevelUpTextEffectPos;		// 升等時文字效果位置

	/// <summary>
	/// Set when Update accepts the server reply; PowerUpExpGo does nothing while it is false, and
	/// OnSkip clears it so a skip acts only once.
	/// </summary>
	protected bool			m_IsSkipOpen;				// 是否開啟略過

	/// <summary>
	/// Set by OnSkip so ExpBarFinish keeps the bar and labels SkipSet already wrote; reset at the
	/// end of ExpBarFinish.
	/// </summary>
	protected bool			m_IsSkip;					// 是否略過經驗條

	/// <summary>
	/// Temporary member built by the last ResetToLevel; SkipSet returns early while it is null.
	/// </summary>
	protected TPlayerData.TMember	m_SkipMember;		// 略過用的成員

	void Awake()
	{
		// The panel stays hidden until Initial activates it.
		this.gameObject.SetActive(false);

		m_LevelUpTextEffectSource.SetActive(false);

		// Position cached before the effect is made invisible.
		m_LevelUpTextEffectPos = m_LevelUpTextEffect.transform.localPosition;

		m_LevelUpTextEffect.alpha = 0.0f;

		m_SkillLevelGroup.gameObject.SetActive(false);

		m_RoleStoryGroup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Kills tweens on both popup groups so their fade callbacks, which touch the UI and the
		// mask, cannot run after destroy.
		HOTween.Kill(m_SkillLevelGroup);
		HOTween.Kill(m_SkillLevelGroup.transform);
		HOTween.Kill(m_RoleStoryGroup);
		HOTween.Kill(m_RoleStoryGroup.transform);

		for(int i = 0; i < m_ElementRole.Length; ++i)
		{
			m_ElementRole[i] = null;
		}

		m_ElementRole = null;
	}

	void Update()
	{
		// 完成資料接收
		if(TBackbagAgent.s_IsPowerUpStart && TSynchronizeUI.s_IsCanFadeOut && TBackbagAgent.s_IsReceiveData)
		{
			// 檢查伺服器回傳資料和此筆需接資料相同

			if(TBackbagAgent.s_SerialNumber == TBackbagUI.s_SelectMember.m_SerialNumber)
			{
				// 算回傳後增加的經驗
				TBackbagAgent.s_AddExp = TBackbagAgent.s_EXP - TBackbagUI.s_SelectMember.m_EXP;

				// The difference above is what the bar will animate: a server total of 350 with
				// the member at 120 gives 230. ResetToLevel(350) then previews the final level, HP
				// and attack and stores the member SkipSet reads.
				ResetToLevel(TBackbagAgent.s_EXP);

				// Enables skipping and lets PowerUpExpGo run; it must be set before PowerUpResult.
				m_IsSkipOpen = true;

				PowerUpResult();
			}

			// Runs whether or not the serial matched, so a reply for another member still releases
			// the mask and consumes both flags.
			TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);

			TBackbagAgent.s_IsPowerUpStart = false;

			TBackbagAgent.s_IsReceiveData = false;
		}	

		if(s_IsPowerUpExpRun)
		{
			// The value is floored, so a bar at 0.456 shows 45%.
			m_ExpPercent.text = Mathf.FloorToInt(m_ExpBar.value * 100.0f).ToString() + "%";
		}
	}	// Update
	
	/// <summary>
	/// Initial this instance.
	/// </summary>
	public void Initial()
	{
		// With no selected member the panel stays inactive.
		if(TBackbagUI.s_SelectMember == null)
		{
			return;
		}
	
		this.gameObject.SetActive(true);

		TRoleDataCenter.TRoleData oRoleData = TBackbagUI.s_SelectMember.RoleData;

		// 初始化頭像外框

		m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(oRoleData.Property1);

		// 初始化頭像

		UIAtlas oAtlas = TGameInitial.GetHeadAtlas(oRoleData.Rare);

		// Keeps the current atlas when no head atlas exists for this rare value.
		if(oAtlas != null)
		{
			m_Head.atlas = oAtlas;
		}

		m_Head.spriteName = oRoleData.DataID;

		// 初始化當前的LV
		m_CurrentLevel.text = TBackbagUI.s_SelectMember.m_Level.ToString() + "/" + oRoleData.MaxLV.ToString();

		m_LevelUp.text = string.Empty;

		// 初始化當前的HP
		m_CurrentHP.text = TBackbagUI.s_SelectMember.m_HP.ToString();

		m_LevelUpHP.text = string.Empty;

		// 初始化當前的攻擊力
		m_CurrentAtk.text = TBackbagUI.s_SelectMember.m_BaseAtk.ToString();

		m_LevelUpAtk.text = string.Empty;

		// 初始化等級條
		if(TBackbagUI.s_SelectMember.m_Level >= TBackbagUI.s_SelectMember.RoleData.MaxLV)
		{
			// At max level the bar is shown full with nothing remaining, without querying the
			// upgrade table.
			m_ExpBar.value = 1.0f;

			m_ExpPercent.text = "100%";

			m_RemainExp.text = "0";
		}
		else
		{
			// ExpToLevel gives the filled fraction of the current level and the total exp where
			// the next level starts. Remaining is that total minus current exp: next 200 and
			// current 120 shows 80.
			TUpgradeDataCenter.TUpgradeOutputData oOutputData = TUpgradeDataCenter.Instance.ExpToLevel(oRoleData.UpgradeID, TBackbagUI.s_SelectMember.m_EXP);

			m_ExpBar.value = oOutputData.m_Percent;

			m_ExpPercent.text = Mathf.FloorToInt(oOutputData.m_Percent * 100.0f).ToString() + "%";

			// 升級剩餘的經驗
			m_RemainExp.text = (oOutputData.m_NextExp - TBackbagUI.s_SelectMember.m_EXP).ToString();
		}
		// 初始化全部經驗
		m_TotalExp.text = TBackbagUI.s_SelectMember.m_EXP.ToString();

		m_NeedCoin.text = "0";

		// 清除升階素材
		foreach(TBackbagPowerUpElementRole oRole in m_ElementRole)
		{
			if(oRole != null)
			{
				// Each slot is cleared through its Inital method.
				oRole.Inital();
			}
		}

		/// 檢查是否需要進化	
		if(TBackbagUI.s_SelectMember.m_Level >= TBackbagUI.s_SelectMember.RoleData.MaxLV)
		{
			// At max level the notice that a breakthrough is needed is shown instead of the level
			// bar.
			m_PowerUpToEvo.SetActive(true);
		}
		else
		{
			m_PowerUpToEvo.SetActive(false);
		}
		// 初始化選擇組
		m_SelectGroup.Initial();
	}	// Initial
	
	/// <summary>
	/// Changes to select role.
	/// </summary>
	public void ChangeToSelectRole()
	{
		// The mask blocks input during the slide, and ChangeFinish releases it when the tween
		// completes.
		TMainMenuUI.Instance.EnableMask(null);
		
		m_SelectGroup.ChangeToSelect();

		// Slides the container off screen by the larger of screen width and target resolution
		// width. With a 720 screen and a 1080 target, it moves 1080 to the right.
		TCoreTools.LocalPositionTo(m_Container, new Vector3(Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x), 0.0f, 0.0f), TGlobal.s_UISliderTime, EaseType.EaseOutSine, 
		                           0.0f, 1, true, ChangeFinish);
	}	// ChangeToSelectRole
	
	/// <summary>
	/// Backs to power up.
	/// </summary>
	public void BackToPowerUp()
	{
		this.gameObject.SetActive(true);

		TMainMenuUI.Instance.EnableMask(null);

		// 將選擇組退回
		m_SelectGroup.BackToPowerUp();

		// 將大成功關閉
		m_BigSuccess.cachedGameObject.SetActive(false);

		// Slides back to the origin; ChangeFinish releases the mask afterwards.
		TCoreTools.LocalPositionTo(m_Container, Vector3.zero, TGlobal.s_UISliderTime, EaseType.EaseOutSine, 
		                           0.0f, 1, true, ChangeFinish);
	}	// BackToPowerUp
	
	/// <summary>
	/// Changes the finish.
	/// </summary>
	protected void ChangeFinish()
	{
		TMainMenuUI.Instance.DisableMask();
	}	// ChangeFinish
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		// 清除升階素材
		foreach(TBackbagPowerUpElementRole oRole in m_ElementRole)
		{
			if(oRole != null)
			{
				oRole.Inital();
			}
		}
	}	// Clear
	
	/// <summary>
	/// Adds the element member.
	/// </summary>
	/// <param name="iMember">I member.</param>
	public void AddElementMember(TPlayerData.TMember iMember)
	{
		if(TBackbagUI.s_SelectMember == null)
		{
			return;
		}

		if(iMember == null)
		{
			return;
		}

		// Puts the member in the first slot that has no member and stops there; if every slot is
		// occupied, nothing is added.
		foreach(TBackbagPowerUpElementRole oRole in m_ElementRole)
		{
			// 加入食材

			if(oRole.m_RoleMember != null)
			{
				continue;
			}

			if(oRole.m_RoleMember == iMember)
			{
				continue;
			}

			// The selected member's Property1 and DataID are passed along with the material.
			oRole.SetRole(iMember, TBackbagUI.s_SelectMember.RoleData.Property1, TBackbagUI.s_SelectMember.RoleData.DataID);

			break;
		}
	}	// AddElementMember
	
	/// <summary>
	/// Resets to level.
	/// </summary>
	/// <param name="iTotalExp">I total exp.</param>
	public void ResetToLevel(int iTotalExp)
	{
		// Builds a throwaway member at the given total exp to read the level and stats it would
		// reach; the selected member is not changed.
		TRoleDataCenter.TRoleData oData = TBackbagUI.s_SelectMember.RoleData;

		if(oData == null)
		{
			return;
		}

		// 計算最終等級
		TPlayerData.TMember oMember = TTools.CreateMemberForTemp(oData, iTotalExp);

		if(oMember == null)
		{
			return;
		}
	
		// 升級後的LV
		m_LevelUp.text = oMember.m_Level.ToString() + "/" + oData.MaxLV.ToString();

		// 升級後的HP
		m_LevelUpHP.text = oMember.m_HP.ToString();

		// 升級後的攻擊力
		m_LevelUpAtk.text = oMember.m_BaseAtk.ToString();

		// 最終總經驗
		m_TotalExp.text = oMember.m_EXP.ToString();

		// Published on TBackbagAgent as the level this power-up should reach.
		TBackbagAgent.s_TargetLevel = oMember.m_Level;

		m_SkipMember = oMember;
	}	// ResetToLevel

	/// <summary>
	/// 設定經驗和花費
	/// </summary>
	/// <param name="iExp">經驗</param>
	/// <param name="iCost">花費</param>
	public void SetExpAndCost(int iExp, int iCost)
	{
		// 重設成員數值
		ResetToLevel(TBackbagUI.s_SelectMember.m_EXP + iExp);

		// 將取得的經驗顯示
		m_GetExp.text = iExp.ToString() + " Exp";

		// 將金幣顯示
		m_NeedCoin.text = iCost.ToString();

		m_NeedCoinValue = iCost;

		// Red only when the cost is strictly above the coins. An equal cost stays white, matching
		// the strict less-than test in CheckPowerUp.
		if(iCost > TPlayer.Instance.PlayerData.m_Coins)
		{
			m_NeedCoin.color = Color.red;
		}
		else
		{
			m_NeedCoin.color = Color.white;
		}
	}	// SetExpAndCost
	
	/// <summary>
	/// 升階結果
	/// </summary>
	public void PowerUpResult()
	{
		// 播放經驗條
		s_EatCount = 0;
		// BeEat receives the slot index; null slots are skipped and only true results are counted.
		for(int i = 0; i < m_ElementRole.Length; ++i)
		{
			if(m_ElementRole[i] != null && m_ElementRole[i].BeEat(i))
			{
				// 增加吃卡數量
				s_EatCount++;
			}
		}

		s_IsPowerUpGo = true;

		// In tutorial 2 at step TUTORIAL_21, input is reopened and the tutorial advances. Outside
		// tutorial 2, SequenceAndFilter(false) runs instead, and other tutorial-2 steps do
		// neither.
		if(TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
		{
			if(TTutorial2.Instance != null && TTutorial2.Instance.e_Step == TTutorial2.STEP_TYPE.TUTORIAL_21)
			{
				TMaskUI.s_IsCanInput = true;

				TTutorial2.Instance.Next(null);
			}
		}
		else
		{
			TSequenceAndFilter.SequenceAndFilter(false);
		}

		// The mask stays up through the animation. Its click callback only logs, and the mask is
		// released at the end of the ExpBarFinish popup chain.
		TMainMenuUI.Instance.EnableMask(PowerUpForceFinish);
	}	// PowerUpResult

	/// <summary>
	/// 升階經驗條片段
	/// </summary>
	public void PowerUpExpGo()
	{
		// Acts only after Update has accepted a reply; once OnSkip clears the flag, later calls
		// return.
		if(m_IsSkipOpen == false)
		{
			return;
		}

		s_IsPowerUpExpRun = true;

		// At max level the whole remaining gain is added at once and the bar finishes without
		// animating.
		if(TBackbagUI.s_SelectMember.m_Level >= TBackbagUI.s_SelectMember.RoleData.MaxLV)
		{
			m_ExpBar.value = 1.0f;

			TBackbagUI.s_SelectMember.m_EXP += TBackbagAgent.s_AddExp;

			TBackbagAgent.s_AddExp = 0;

			ExpBarFinish();
		}
		else
		{
			TUpgradeDataCenter.TUpgradeOutputData oData = TUpgradeDataCenter.Instance.ExpToLevel(TBackbagUI.s_SelectMember.RoleData.UpgradeID, TBackbagUI.s_SelectMember.m_EXP);
	
			m_StartExp = TBackbagUI.s_SelectMember.m_EXP;

			// If the gain reaches the next level, the bar fills to 1 and ExpBarLevelUpFinish
			// continues. Example: start 120, next 200, gain 150; the bar fills, the gain becomes
			// 150 - 80 = 70, and member exp becomes 200.
			if((TBackbagAgent.s_AddExp + m_StartExp) >= oData.m_NextExp)
			{
				// 先跑完當前

				float fPercent = (1.0f - m_ExpBar.value) * EXPBAR_TIME_SCALE;

				// 這邊是經驗條 

				TCoreTools.BlendingToOne(m_ExpBar, "value", fPercent, EaseType.Linear, 0.0f, 1, true, ExpBarLevelUpFinish);

				TBackbagAgent.s_AddExp -= oData.m_NextExp - m_StartExp;

				TBackbagUI.s_SelectMember.m_EXP = oData.m_NextExp;
			}
			else
			{
				// Otherwise the bar tweens from this level's fraction to the fraction at the final
				// total, and the whole gain is applied.
				float fStartPercent = oData.m_Percent;

				TUpgradeDataCenter.TUpgradeOutputData oTargetData = TUpgradeDataCenter.Instance.ExpToLevel(TBackbagUI.s_SelectMember.RoleData.UpgradeID, TBackbagUI.s_SelectMember.m_EXP + TBackbagAgent.s_AddExp);

				float fTargetPercent = oTargetData.m_Percent;

				// 這邊是經驗條 

				float fCost = (fTargetPercent - fStartPercent) * EXPBAR_TIME_SCALE;

				TCoreTools.BlendingTo(m_ExpBar, "value", fTargetPercent, fCost, EaseType.Linear, 0.0f, 1, true, ExpBarFinish);

				TBackbagUI.s_SelectMember.m_EXP += TBackbagAgent.s_AddExp;

				TBackbagAgent.s_AddExp = 0;
			}

			// This sound is stopped in ExpBarFinish.
			TAudioManager.Instance.PlaySound("SE01015", -1);
		}
	}	// PowerUpExpGo
	
	/// <summary>
	/// 升等後條滿出現動畫
	/// </summary>
	protected void ExpBarLevelUpFinish()
	{
		// The level rises only if the bar actually reached 1. HP and attack come from
		// TFormula.LinearInterpolation fed the role's base and max values, 1, MaxLV and the new
		// level, then floored.
		if(m_ExpBar.value >= 1.0f)
		{
			// 加入等級
			TBackbagUI.s_SelectMember.m_Level += 1;

			// 將等級顯示
			m_CurrentLevel.text = TBackbagUI.s_SelectMember.m_Level.ToString() + "/" + TBackbagUI.s_SelectMember.RoleData.MaxLV.ToString();

			// 算HP
			m_CurrentHP.text = Mathf.FloorToInt(TFormula.LinearInterpolation(TBackbagUI.s_SelectMember.RoleData.HP, TBackbagUI.s_SelectMember.RoleData.MaxHp, 1, 
			                                                                 TBackbagUI.s_SelectMember.RoleData.MaxLV, TBackbagUI.s_SelectMember.m_Level)).ToString();

			// 算攻擊力
			m_CurrentAtk.text = Mathf.FloorToInt(TFormula.LinearInterpolation(TBackbagUI.s_SelectMember.RoleData.BasicATK, TBackbagUI.s_SelectMember.RoleData.BasicMaxATK, 1, 
			                                                                  TBackbagUI.s_SelectMember.RoleData.MaxLV, TBackbagUI.s_SelectMember.m_Level)).ToString();

			// 將條設為0
			m_ExpBar.value = 0.0f;

			// 產生文字效果
			GameObject oEffectObject = Instantiate(m_LevelUpTextEffectSource, Vector3.zero, Quaternion.identity) as GameObject;

			// Clones the inactive template, activates it, parents it under the template's parent
			// and places it at the level-up text position, so each level gained spawns one clone.
			oEffectObject.SetActive(true);
			
			TCoreTools.AddChild(m_LevelUpTextEffectSource.transform.parent, oEffectObject.transform);
			
			oEffectObject.transform.localPosition = m_LevelUpTextEffect.transform.localPosition;
		}
		
		// The same segment logic as PowerUpExpGo then runs again. A gain spanning several levels
		// chains one fill per level, until a final partial segment or max level calls
		// ExpBarFinish.
		if(TBackbagUI.s_SelectMember.m_Level >= TBackbagUI.s_SelectMember.RoleData.MaxLV)
		{
			m_ExpBar.value = 1.0f;

			TBackbagUI.s_SelectMember.m_EXP += TBackbagAgent.s_AddExp;
			
			TBackbagAgent.s_AddExp = 0;
			
			ExpBarFinish();
		}
		else
		{
			TUpgradeDataCenter.TUpgradeOutputData oData = TUpgradeDataCenter.Instance.ExpToLevel(TBackbagUI.s_SelectMember.RoleData.UpgradeID, TBackbagUI.s_SelectMember.m_EXP);

			// 剩餘經驗
			m_StartExp = TBackbagUI.s_SelectMember.m_EXP;

			if((TBackbagAgent.s_AddExp + m_StartExp) >= oData.m_NextExp)
			{
				// 先跑完當前
				float fPercent = (1.0f - m_ExpBar.value) * EXPBAR_TIME_SCALE;

				// 這邊是經驗條 
				
				TCoreTools.BlendingToOne(m_ExpBar, "value", fPercent, EaseType.Linear, 0.0f, 1, true, ExpBarLevelUpFinish);
				
				TBackbagAgent.s_AddExp -= oData.m_NextExp - m_StartExp;

				// Keeps the remaining gain from dropping below zero.
				TBackbagAgent.s_AddExp = Mathf.Max(TBackbagAgent.s_AddExp, 0);
				
				TBackbagUI.s_SelectMember.m_EXP = oData.m_NextExp;
			}
			else
			{
				float fStartPercent = oData.m_Percent;
				
				TUpgradeDataCenter.TUpgradeOutputData oTargetData = TUpgradeDataCenter.Instance.ExpToLevel(TBackbagUI.s_SelectMember.RoleData.UpgradeID, TBackbagUI.s_SelectMember.m_EXP + TBackbagAgent.s_AddExp);
				
				float fTargetPercent = oTargetData.m_Percent;
				
				// 這邊是經驗條 
				
				float fCost = (fTargetPercent - fStartPercent) * EXPBAR_TIME_SCALE;
				
				TCoreTools.BlendingTo(m_ExpBar, "value", fTargetPercent, fCost, EaseType.Linear, 0.0f, 1, true, ExpBarFinish);
				
				TBackbagUI.s_SelectMember.m_EXP += TBackbagAgent.s_AddExp;
				
				TBackbagAgent.s_AddExp = 0;
			}
		}
	}	// ExpBarLevelUpFinish
	
	/// <summary>
	/// 經驗條完成
	/// </summary>
	protected void ExpBarFinish()
	{
		// Reached at the end of the animated path and from SkipSet alike.
		s_IsPowerUpExpRun = false;

		m_ExpPercent.text = Mathf.FloorToInt(m_ExpBar.value * 100.0f).ToString() + "%";

		TAudioManager.Instance.StopSound("SE01015");

		// 重設成員數值
		TBackbagUI.s_SelectMember.ResetByExp(TBackbagUI.s_SelectMember.m_EXP);

		// 將等級重設
		m_CurrentLevel.text = TBackbagUI.s_SelectMember.m_Level.ToString() + "/" + TBackbagUI.s_SelectMember.RoleData.MaxLV.ToString();
		
		// 初始化當前的HP
		m_CurrentHP.text = Mathf.FloorToInt(TFormula.LinearInterpolation(TBackbagUI.s_SelectMember.RoleData.HP, TBackbagUI.s_SelectMember.RoleData.MaxHp, 1, 
		                                                                 TBackbagUI.s_SelectMember.RoleData.MaxLV, TBackbagUI.s_SelectMember.m_Level)).ToString();
		
		// 初始化當前的攻擊力
		m_CurrentAtk.text = Mathf.FloorToInt(TFormula.LinearInterpolation(TBackbagUI.s_SelectMember.RoleData.BasicATK, TBackbagUI.s_SelectMember.RoleData.BasicMaxATK, 1, 
		                                                                  TBackbagUI.s_SelectMember.RoleData.MaxLV, TBackbagUI.s_SelectMember.m_Level)).ToString();

		// Skipped after OnSkip, because SkipSet has already written the bar and its text.
		if(m_IsSkip == false)
		{
			if(TBackbagUI.s_SelectMember.m_Level >= TBackbagUI.s_SelectMember.RoleData.MaxLV)
			{
				m_ExpBar.value = 1.0f;

				m_ExpPercent.text = "100%";
				
				m_RemainExp.text = "0";
			}
			else
			{
				TUpgradeDataCenter.TUpgradeOutputData oOutputData = TUpgradeDataCenter.Instance.ExpToLevel(TBackbagUI.s_SelectMember.RoleData.UpgradeID, TBackbagUI.s_SelectMember.m_EXP);
				
				m_ExpBar.value = oOutputData.m_Percent;
				
				m_ExpPercent.text = Mathf.FloorToInt(oOutputData.m_Percent * 100.0f).ToString() + "%";
				
				// 升級剩餘的經驗
				m_RemainExp.text = (oOutputData.m_NextExp - TBackbagUI.s_SelectMember.m_EXP).ToString();
			}
		}
		
		// 檢查大成功是否開啟
		if(m_BigSuccess.gameObject.activeSelf)
		{
			// 大成功字母淡出
			TCoreTools.BlendingToZero(m_BigSuccess, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null);
		}

		// 將金幣數量設為0
		m_NeedCoin.text = "0";

		// Resets the stored cost so CheckPowerUp starts from zero until SetExpAndCost runs again.
		m_NeedCoinValue = 0;

		m_GetExp.text = string.Empty;

		// 進行選取組件的刷新
		m_SelectGroup.Initial();

		// 檢查是否需跳顯示技能開啟提示
		if(TBackbagAgent.s_SkillLevel > TBackbagUI.s_SelectMember.m_SkillLevel)
		{
			// 更新技能等級

			TBackbagUI.s_SelectMember.m_SkillLevel = TBackbagAgent.s_SkillLevel;

			// 顯示技能等級提示

			m_SkillLevelGroup.gameObject.SetActive(true);

			// Starts invisible and at zero scale, so the scale and fade-in tweens grow the popup
			// into view.
			m_SkillLevelGroup.alpha = 0.0f;

			m_SkillLevelGroup.transform.localScale = Vector3.zero;

			TSkillDataCenter.TSkillData oSkillData = TSkillDataCenter.Instance.GetData(TBackbagUI.s_SelectMember.RoleData.ActiveSkillID);

			if(oSkillData != null)
			{
				// Cooldown shown is InitialCD minus LVMode for each level above 1: 10 - (3 - 1) *
				// 2 = 6.
				int iCD = oSkillData.InitialCD - (TBackbagUI.s_SelectMember.m_SkillLevel - 1) * oSkillData.LVMode;

				TCoreTools.BlendingToOne(m_SkillLevelGroup, "alpha", 0.25f, EaseType.Linear);

				m_SkillLevelInfo.text = "主動技能提升到[FFFF00]等級" + TBackbagAgent.s_SkillLevel.ToString() + "[-]\n冷卻回合減至[FFFF00]" + iCD.ToString() + "[-]";
			}	
			else
			{
				TCoreTools.BlendingToOne(m_SkillLevelGroup, "alpha", 0.25f, EaseType.Linear);

				m_SkillLevelInfo.text = "主動技能提升到[FFFF00]等級" + TBackbagAgent.s_SkillLevel.ToString() + "[-]\n冷卻回合減至[FFFF00]";
			}

			TCoreTools.LocalScaleTo(m_SkillLevelGroup.transform, Vector3.one, 0.5f, EaseType.EaseOutBack);

			// Fades out after a 2 second delay. SkillLevelFadeOutFinish then opens the role-story
			// popup or ends the chain.
			TCoreTools.BlendingToZero(m_SkillLevelGroup, "alpha", 0.25f, EaseType.Linear, 2.0f, 1, true, SkillLevelFadeOutFinish);
		}
		else if(TSSend_PowerUp.s_IsOpenNewRoleStage)
		{
			RoleStoryOpen();
		}
		else
		{
			// With no popup to show, the backbag list refreshes and the mask is released here.
			TBackbagUI.Instance.MemberRefresh();

			TMainMenuUI.Instance.DisableMask();
		}

		// 關閉略過經驗條按鈕
		TBackbagUI.Instance.CloseSkipBtn();

		// Both flags are cleared whichever branch ran above.
		s_IsPowerUpGo = false;

		m_IsSkip = false;
	}	// ExpBarFinish
	
	/// <summary>
	/// Roles the story fade out finish.
	/// </summary>
	protected void RoleStoryFadeOutFinish()
	{
		m_RoleStoryGroup.cachedGameObject.SetActive(false);

		TBackbagUI.Instance.MemberRefresh();
		
		TMainMenuUI.Instance.DisableMask();
	}	// RoleStoryFadeOutFinish
	
	/// <summary>
	/// Roles the story open.
	/// </summary>
	protected void RoleStoryOpen()
	{
		// Cleared first so this popup opens only once per power-up.
		TSSend_PowerUp.s_IsOpenNewRoleStage = false;

		m_RoleStoryGroup.cachedGameObject.SetActive(true);
		m_RoleStoryGroup.transform.localScale = Vector3.zero;
		m_RoleStoryGroup.alpha = 0.0f;

		TRoleDataCenter.TRoleData oRoleData = TRoleDataCenter.Instance.GetData(TBackbagUI.s_SelectMember.m_RoleID);

		m_RoleStoryInfo.text = oRoleData.Name + "\n" + TLocalizationSystem.Instance.GetText("ROLE_STORY_OPEN");
		
		TCoreTools.LocalScaleTo(m_RoleStoryGroup.transform, Vector3.one, 0.5f, EaseType.EaseOutBack);
		TCoreTools.BlendingToOne(m_RoleStoryGroup, "alpha", 0.25f, EaseType.Linear);
		// Fades out after 2 seconds; RoleStoryFadeOutFinish then refreshes the list and releases
		// the mask.
		TCoreTools.BlendingToZero(m_RoleStoryGroup, "alpha", 0.25f, EaseType.Linear, 2.0f, 1, true, RoleStoryFadeOutFinish);
	}	// RoleStoryOpen
	
	/// <summary>
	/// C技淡出完成
	/// </summary>
	protected void SkillLevelFadeOutFinish()
	{
		m_SkillLevelGroup.gameObject.SetActive(false);

		if(TSSend_PowerUp.s_IsOpenNewRoleStage)
		{                        
			RoleStoryOpen();
		}                        
		else                     
		{                        
			TBackbagUI.Instance.MemberRefresh();

			TMainMenuUI.Instance.DisableMask();
		}
	}	// SkillLevelFadeOutFinish
	
	/// <summary>
	/// 升階強制完結
	/// </summary>
	public void PowerUpForceFinish()
	{
		// Only logs, so clicking the mask does not end the animation.
		TDebug.Log("Mask Click");
	}	// PowerUpForceFinish

	/// <summary>
	/// 檢查升階
	/// </summary>
	/// <returns></returns>
	public bool CheckPowerUp()
	{
		// 檢查金幣是不足
		if(TPlayer.Instance.PlayerData.m_Coins < m_NeedCoinValue)
		{
			// Shows a warning with only a cancel button and refuses the request.
			TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_POWERUP"), 
			                                 TLocalizationSystem.Instance.GetText("POWERUP_COIN_NOT_ENOUGH"), 
			                                 TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), 
			                                 TWarningUIButton.BUTTON_TYPE.NONE, string.Empty, TWarningUIButton.BUTTON_TYPE.CANCEL);

			return false;
		}

		// 檢查是否有高稀有卡

		foreach(TBackbagPowerUpElementRole oRole in m_ElementRole)
		{
			if(oRole != null)
			{
				if(oRole.m_RoleMember == null)
				{
					// 沒有角色
					continue;
				}

				// The first material with Rare 3 or above shows a confirmation with POWERUP_CHECK
				// and cancel buttons, and the check returns false.
				if(oRole.m_RoleMember.RoleData.Rare >= 3)
				{
					TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("COMPOSE_POWERUP"), 
					                                 TLocalizationSystem.Instance.GetText("POWERUP_HIGH_RARE"), 
					                                 TLocalizationSystem.Instance.GetText("CHECK_BUTTON"), TWarningUIButton.BUTTON_TYPE.POWERUP_CHECK, 
					                                 TLocalizationSystem.Instance.GetText("CANCEL_BUTTON"), TWarningUIButton.BUTTON_TYPE.CANCEL);

					return false;
				}
			}
		}

		// True only when the coins cover the cost and no staged material reaches rare 3; empty
		// slots are ignored.
		return true;
	}	// CheckPowerUp
	
	/// <summary>
	/// 略過升階
	/// </summary>
	public void OnSkip()
	{
		if(m_IsSkipOpen)
		{
			// Cleared first so repeated clicks do nothing.
			m_IsSkipOpen = false;

			m_IsSkip = true;

			s_IsPowerUpExpRun = false;

			// Stops the bar tween so its completion callback no longer fires.
			HOTween.Kill(m_ExpBar);

			// 先清除所有升階素材

			for(int i = 0; i < m_ElementRole.Length; ++i)
			{
				m_ElementRole[i].StopAllEffect();

				// SkipSet runs once, after every slot's effects have been stopped.
				if(i == (m_ElementRole.Length - 1))
				{
					SkipSet();
				}
			}
		}
	}	// OnSkip
	
	/// <summary>
	/// 略過設定
	/// </summary>
	protected void SkipSet()
	{
		if(m_SkipMember == null)
		{
			return;
		}

		// 關閉菱形閃爍
		TBackbagUI.Instance.StopShiny();

		// 計算升級時的增加經驗值
		TUpgradeDataCenter.TUpgradeOutputData oTargetData = TUpgradeDataCenter.Instance.ExpToLevel(TBackbagUI.s_SelectMember.RoleData.UpgradeID, TBackbagAgent.s_EXP);

		// The gain is recomputed from the server total against the member's current exp, which may
		// already include part of the animated gain.
		TBackbagAgent.s_AddExp = TBackbagAgent.s_EXP - TBackbagUI.s_SelectMember.m_EXP;

		// 加上剩餘的增加經驗值後將成員的經驗設成升級後
		TBackbagAgent.s_AddExp = Mathf.Max(TBackbagAgent.s_AddExp, 0);

		TBackbagUI.s_SelectMember.m_EXP += TBackbagAgent.s_AddExp;

		TBackbagAgent.s_AddExp = 0;

		// At max level the bar is filled and finished at once. Otherwise a zero-duration tween
		// sets the final fraction, and its completion callback calls ExpBarFinish.
		if(oTargetData.m_Level >= TBackbagUI.s_SelectMember.RoleData.MaxLV)
		{
			m_ExpBar.value = 1.0f;

			TBackbagAgent.s_AddExp = 0;

			m_RemainExp.text = "0";

			ExpBarFinish();
		}
		else
		{
			float fTargetPercent = oTargetData.m_Percent;
			
			TCoreTools.BlendingTo(m_ExpBar, "value", fTargetPercent, 0.0f, EaseType.Linear, 0.0f, 1, true, ExpBarFinish);
			
			m_ExpPercent.text = Mathf.FloorToInt(fTargetPercent * 100.0f).ToString() + "%";
			
			// Remaining is the next-level total minus the updated exp: next 500 and exp 350 shows
			// 150.
			m_RemainExp.text = (oTargetData.m_NextExp - TBackbagUI.s_SelectMember.m_EXP).ToString();
		}
	}	// SkipSet
}
