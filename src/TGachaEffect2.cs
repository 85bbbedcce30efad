/*
 * Runs the gacha reveal scene as a singleton state machine over GACHA_STATUS. FadeIn tints the
 * circle by gacha type and spawns flying roles through TGachaEffectRole2. OnStartAnimation plays
 * the main animator, and calls relayed by TGachaAnimationController show the ship, fly roles one
 * by one and open the light. OnChangeToHead fades the animation panel and switches to the head
 * board, where each PlayShiny call reveals the next head from the player's gacha list until
 * HEAD_REVIW. OnSkipButton shortcuts either phase. OnFinishClick either hands the tutorial pull to
 * TFirstGachaCheckUI or destroys the scene.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TGachaEffect2 : MonoBehaviour
{
	public static TGachaEffect2 Instance
	{
		get
		{
			return TGachaEffect2.s_Instance;
		}
	}

	public TGachaEffect2.GACHA_STATUS GachaStatusType
	{
		get
		{
			return this.e_GachaStatusType;
		}
	}

	/// <summary>
	/// Tweened by name in StartHeadMode; the shown code only stores the value.
	/// </summary>
	public float BloomIntensity
	{
		get
		{
			return this.m_BloomIntensity;
		}
		set
		{
			this.m_BloomIntensity = value;
		}
	}

	public float BloomThreshhold
	{
		get
		{
			return this.m_BloomThreshhold;
		}
		set
		{
			this.m_BloomThreshhold = value;
		}
	}

	private void Awake()
	{
		if (TGachaEffect2.s_Instance == null)
		{
			TGachaEffect2.s_Instance = this;
			this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.LOAD_ROLE;
			this.m_SkipButton.SetActive(false);
			// Copies the bloom component's starting values into the tweenable backing fields; both
			// post effects then start disabled.
			this.m_BloomIntensity = this.m_Bloom.m_Intensity;
			this.m_BloomThreshhold = this.m_Bloom.m_Threshhold;
			this.m_RadialBlur.enabled = false;
			this.m_Bloom.enabled = false;
			this.m_GachaRoot.SetActive(true);
			this.m_RoleHeadModeRoot.SetActive(false);
			this.m_TenBoard.SetActive(false);
			this.m_SingleBoard.SetActive(false);
			this.m_FirstGachaInfo.SetActive(false);
			this.m_CancelButton.SetActive(false);
			this.m_IsSkip = false;
			this.m_IsCanStart = false;
			this.m_EffectFlyIndex = 0;
		}
		else
		{
			// For a duplicate only this component is destroyed, not its GameObject.
			UnityEngine.Object.Destroy(this);
		}
	}

	private void OnDestroy()
	{
		// Restores gacha button input whenever the scene is torn down, including when the confirm
		// dialog's callback destroys it.
		TGachaButton.s_IsCanInput = true;
		if (TPlayer.s_SuperColliderCollider != null)
		{
			TPlayer.s_SuperColliderCollider.enabled = false;
		}
	}

	public void FadeIn()
	{
		this.MaskFadeOut();
		TGlobalEnum.GACHA_TYPE e_CurrentGachaType = TGachaUI.Instance.e_CurrentGachaType;
		// High-rare and first gacha tint the circle yellow and friend gacha tints it white; other
		// types keep the previous color. Changing sharedMaterial affects every renderer using that
		// material.
		if (e_CurrentGachaType != TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA && e_CurrentGachaType != TGlobalEnum.GACHA_TYPE.FIRST_GACHA)
		{
			if (e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
			{
				this.m_CirclePic.sharedMaterial.color = Color.white;
			}
		}
		else
		{
			this.m_CirclePic.sharedMaterial.color = Color.yellow;
		}
		// AnimationInitial invokes its callback synchronously after spawning, so FadeInFinish only
		// logs a warning if the status has left LOAD_ROLE.
		this.m_GachaEffectRole.AnimationInitial(new Action(this.FadeInFinish));
	}

	public void FadeInFinish()
	{
		this.LoadTextureFinish();
	}

	public void MaskFadeIn()
	{
		// m_IsCanStart gates OnStartAnimation: MaskFadeOut opens it, and MaskFadeIn and the start
		// itself close it, so the start animation plays at most once per unmask.
		this.m_IsCanStart = false;
		this.m_Mask.alpha = 1f;
	}

	public void MaskFadeOut()
	{
		this.m_Mask.alpha = 0f;
		this.m_IsCanStart = true;
	}

	public void FadeOut()
	{
		this.MaskFadeIn();
	}

	public void FadeOutFinish()
	{
		this.MaskFadeOut();
	}

	protected void LoadTextureFinish()
	{
		if (this.e_GachaStatusType != TGachaEffect2.GACHA_STATUS.LOAD_ROLE)
		{
			TDebug.Warning("LoadTextureFinish: " + this.e_GachaStatusType.ToString());
		}
	}

	public void OnStartAnimation()
	{
		if (this.m_IsCanStart)
		{
			this.m_IsCanStart = false;
			this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.START_ANIMATION;
			this.m_SkipButton.SetActive(true);
			this.m_AllAnimator.Play("ALL02ok_Gacha_start");
			this.m_IsSkip = false;
		}
	}

	public void OnChangeToHead()
	{
		this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.CHANGE_TO_HEAD_SHOW;
		this.m_GachaEffectRole.Clear();
		// Clear destroys the spawned flying roles first; ChangeToHeadMode runs when the panel's
		// alpha reaches zero.
		TCoreTools.BlendingToZero(this.m_AnimationPanel, "alpha", 1.5f, EaseType.Linear, 0f, 0, true, new TweenDelegate.TweenCallback(this.ChangeToHeadMode), null, false, false);
	}

	public void OnShipFly()
	{
		this.m_ShipAnimator.gameObject.SetActive(true);
	}

	public void OnShipClose()
	{
		this.m_ShipAnimator.gameObject.SetActive(false);
	}

	public void OnRoleFly()
	{
		// Reset so OnRoleFlyNext counts from the first role; its first call asks for index 1.
		this.m_EffectFlyIndex = 0;
		this.m_GachaEffectRole.StartRoleFly();
	}

	public void OnLightOpen()
	{
		TGachaButton.s_IsCanInput = false;
		this.m_SkipButton.SetActive(false);
		this.m_LightAnimator.gameObject.SetActive(true);
	}

	public void OnLightClose()
	{
		// Switches to head mode only when OnLightOpen has activated the light animator object.
		if (this.m_LightAnimator.gameObject.activeSelf)
		{
			this.OnChangeToHead();
		}
	}

	public void OnRoleFlyNext()
	{
		this.m_EffectFlyIndex++;
		// NextRoleFly returns false once the index passes the last spawned role. With 3 roles,
		// calls with 1 and 2 fly and a call with 3 logs this warning.
		if (!this.m_GachaEffectRole.NextRoleFly(this.m_EffectFlyIndex))
		{
			TDebug.Warning("TGachaEffect2 + RoleFlyFinish: Index 錯誤");
		}
	}

	protected void ChangeToHeadMode()
	{
		// In a tutorial single pull the head sits at the origin, the cancel button appears and the
		// confirm button moves to x = -130. Otherwise the head sits at y = 20.
		if (TPlayer.Instance.PlayerData.m_GachaList.Count == 1)
		{
			this.m_SingleBoard.SetActive(true);
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
			{
				this.m_FirstGachaInfo.SetActive(true);
				this.m_CancelButton.SetActive(true);
				this.m_GachaRoleHeads[0].transform.localPosition = Vector3.zero;
				this.m_ConfirmButton.transform.localPosition = new Vector3(-130f, this.m_ConfirmButton.transform.localPosition.y, 0f);
			}
			else
			{
				this.m_GachaRoleHeads[0].transform.localPosition = new Vector3(0f, 20f, 0f);
			}
		}
		else
		{
			// An 11-pull raises the first ten heads by 75 from their current positions and puts
			// the eleventh at y = -105. Other counts keep the scene positions on the ten board.
			if (TPlayer.Instance.PlayerData.m_GachaList.Count == 11)
			{
				for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; i++)
				{
					if (i == TPlayer.Instance.PlayerData.m_GachaList.Count - 1)
					{
						this.m_GachaRoleHeads[i].transform.localPosition = new Vector3(0f, -105f, 0f);
					}
					else
					{
						this.m_GachaRoleHeads[i].transform.localPosition += new Vector3(0f, 75f, 0f);
					}
				}
			}
			this.m_TenBoard.SetActive(true);
		}
		this.m_GachaRoot.SetActive(false);
		this.m_RoleHeadModeRoot.SetActive(true);
		// The reveal restarts from the first list entry, and StartHeadMode then reveals it.
		this.m_RoleFlyIndex = 0;
		this.StartHeadMode();
		this.m_RadialBlur.enabled = false;
		TGachaButton.s_IsCanInput = true;
	}

	protected void StartHeadMode()
	{
		this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.SHOW_ROLE;
		this.m_SkipButton.SetActive(true);
		this.m_RadialBlur.enabled = false;
		// After a skip the mask is opaque, so bloom and mask are tweened back first and PlayShiny
		// runs from the bloom tween's callback. m_IsSkip is cleared first, or PlayShiny would
		// return at once.
		if (this.m_IsSkip)
		{
			this.m_IsSkip = false;
			TCoreTools.BlendingTo(this, "BloomIntensity", 0.75f, 2f, EaseType.EaseOutSine, 0f, 1, true, new TweenDelegate.TweenCallback(this.PlayShiny), null, false, false);
			TCoreTools.BlendingTo(this, "BloomThreshhold", 0.25f, 1.5f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
			TCoreTools.BlendingToZero(this.m_Mask, "alpha", 1.5f, EaseType.Linear, 0f, 1, true, null, null, false, false);
		}
		else
		{
			this.PlayShiny();
		}
	}

	public void PlayHeadRoleFly()
	{
		// Once every list entry has been revealed, the scene enters review and the confirm dialog
		// accepts input again.
		if (this.m_RoleFlyIndex >= TPlayer.Instance.PlayerData.m_GachaList.Count)
		{
			this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.HEAD_REVIW;
			TFirstGachaCheckUI.s_IsCanInput = true;
			return;
		}
		TAudioManager.Instance.PlaySound("SE02037", 1);
		this.m_GachaRoleHeads[this.m_RoleFlyIndex].Play(TPlayer.Instance.PlayerData.m_GachaList[this.m_RoleFlyIndex].m_ID);
		this.m_RoleFlyIndex++;
	}

	public void PlayShiny()
	{
		// A skip during SHOW_ROLE has already shown all heads, so later reveal calls stop here.
		if (this.m_IsSkip)
		{
			return;
		}
		this.m_SkipButton.SetActive(true);
		if (this.m_RoleFlyIndex >= TPlayer.Instance.PlayerData.m_GachaList.Count)
		{
			this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.HEAD_REVIW;
			TFirstGachaCheckUI.s_IsCanInput = true;
			return;
		}
		TAudioManager.Instance.PlaySound("SE02037", 1);
		// Each call reveals one head and advances the index; with 11 entries, the twelfth call
		// reaches the review branch above.
		this.m_GachaRoleHeads[this.m_RoleFlyIndex].Initial(TPlayer.Instance.PlayerData.m_GachaList[this.m_RoleFlyIndex]);
		this.m_RoleFlyIndex++;
	}

	public void OnFinishClick()
	{
		// Clicks before the review state are ignored.
		if (this.e_GachaStatusType == TGachaEffect2.GACHA_STATUS.HEAD_REVIW)
		{
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
			if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
			{
				// The tutorial pull goes to the confirm dialog, whose callback destroys this
				// object, so the cleanup below is skipped here.
				this.CheckFirstGachaRole();
				return;
			}
			UnityEngine.Object.Destroy(base.gameObject);
			TGachaButton.s_IsCanInput = true;
			if (TMarqueeUI.Instance != null)
			{
				TMarqueeUI.Instance.PlayInsertText();
			}
			if (TPlayer.Instance != null)
			{
				TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.GACHA);
			}
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void OnSkipButton()
	{
		// Nothing is skipped while roles are loading or while a skip is in progress.
		if (this.m_IsSkip || this.e_GachaStatusType == TGachaEffect2.GACHA_STATUS.LOAD_ROLE)
		{
			return;
		}
		if (!this.m_IsSkip)
		{
			if (this.e_GachaStatusType == TGachaEffect2.GACHA_STATUS.START_ANIMATION)
			{
				// Stops the animation and the flying roles, which also clears the light flag. It
				// then blocks gacha buttons and fades the mask in; OnChangeToHead runs once it is
				// opaque.
				this.m_AllAnimator.Stop();
				this.m_GachaEffectRole.StopFly();
				this.m_SkipButton.SetActive(false);
				TGachaButton.s_IsCanInput = false;
				this.m_IsSkip = true;
				TCoreTools.BlendingToOne(this.m_Mask, "alpha", 1.5f, EaseType.Linear, 0f, 1, true, new TweenDelegate.TweenCallback(this.OnChangeToHead), null, false, false);
			}
			else if (this.e_GachaStatusType == TGachaEffect2.GACHA_STATUS.SHOW_ROLE)
			{
				this.m_IsSkip = true;
				// Shows every head at once. With an empty list the state stays SHOW_ROLE while
				// m_IsSkip stays set.
				if (TPlayer.Instance.PlayerData.m_GachaList.Count != 0)
				{
					for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; i++)
					{
						this.m_GachaRoleHeads[i].ShowHead(TPlayer.Instance.PlayerData.m_GachaList[i]);
					}
					TFirstGachaCheckUI.s_IsCanInput = true;
					this.e_GachaStatusType = TGachaEffect2.GACHA_STATUS.HEAD_REVIW;
				}
			}
		}
	}

	public void GiveUpFirstGachaRole()
	{
		// Each guard returns silently. Only a single-role pull outside the finished tutorial, with
		// the dialog closed and accepting input, opens the cancel prompt.
		if (TPlayer.Instance.PlayerData.m_GachaList.Count != 1)
		{
			return;
		}
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			return;
		}
		if (TFirstGachaCheckUI.Instance.m_IsEnable)
		{
			return;
		}
		if (!TFirstGachaCheckUI.s_IsCanInput)
		{
			return;
		}
		TFirstGachaCheckUI.Instance.EnableUI(TLocalizationSystem.Instance.GetText("GACHA_BUTTON"), TLocalizationSystem.Instance.GetText("GACHA_FIRST_CANCEL_MSG"), TFirstGachaCheckUI.BUTTON_TYPE.FIRST_GACHA_CANCEL, new Action(this.Destroy), string.Empty);
	}

	public void CheckFirstGachaRole()
	{
		if (TPlayer.Instance.PlayerData.m_GachaList.Count != 1)
		{
			return;
		}
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			return;
		}
		if (TFirstGachaCheckUI.Instance.m_IsEnable)
		{
			return;
		}
		if (!TFirstGachaCheckUI.s_IsCanInput)
		{
			return;
		}
		// The message ends with the first role's name and a question mark, and that role's ID is
		// passed for the OK request.
		TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(TPlayer.Instance.PlayerData.m_GachaList[0].m_ID);
		string name = data.Name;
		string iInfo = TLocalizationSystem.Instance.GetText("GACHA_FIRST_CHECK_MSG") + "\n" + name + "?";
		TFirstGachaCheckUI.Instance.EnableUI(TLocalizationSystem.Instance.GetText("GACHA_BUTTON"), iInfo, TFirstGachaCheckUI.BUTTON_TYPE.FIRST_GACHA_OK, new Action(this.Destroy), TPlayer.Instance.PlayerData.m_GachaList[0].m_ID);
	}

	public void Destroy()
	{
		// Used as the dialog callback, so confirming removes the whole scene and triggers
		// OnDestroy.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected const float SINGLE_POS_Y = 20f;

	protected const float BUFF_POS_Y = 75f;

	protected const float BUFF_LAST_POS_Y = -105f;

	protected const float FIRST_GACHA_BTN_POS = 130f;

	protected static TGachaEffect2 s_Instance;

	protected TGachaEffect2.GACHA_STATUS e_GachaStatusType;

	public Animator m_AllAnimator;

	public Animator m_ShipAnimator;

	public Animator m_LightAnimator;

	public TGachaEffectRole2 m_GachaEffectRole;

	public MeshRenderer m_CirclePic;

	public UIPanel m_AnimationPanel;

	public UIPanel m_Mask;

	public GameObject m_SkipButton;

	public GameObject m_ConfirmButton;

	public GameObject m_CancelButton;

	public GameObject m_FirstGachaInfo;

	public TGachaRoleHead[] m_GachaRoleHeads;

	public GameObject m_GachaRoot;

	public GameObject m_TenBoard;

	public GameObject m_SingleBoard;

	public bool m_IsSkip;

	public bool m_IsCanStart;

	public GameObject m_RoleHeadModeRoot;

	public TRadialBlur m_RadialBlur;

	public TMobileBloom m_Bloom;

	protected int m_RoleFlyIndex;

	protected float m_BloomIntensity;

	protected float m_BloomThreshhold;

	protected int m_EffectFlyIndex;

	public enum GACHA_STATUS
	{
		LOAD_ROLE,
		START_ANIMATION,
		CHANGE_TO_HEAD_SHOW,
		SHOW_ROLE,
		HEAD_REVIW,
		MAX
	}
}
