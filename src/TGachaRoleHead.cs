/*
 * Displays a role's head icon in the gacha results, framed by its attribute and drawn from the
 * atlas for its rarity. Initial shows the head with a shine effect and a sound. Update polls that
 * effect and, once it finishes, calls Finish and disables itself. Finish opens the role info
 * screen for a new role or asks TGachaEffect2 to play its shine otherwise. ShowHead shows the icon
 * with no effect, and Play flies the head in and calls Finish when its angle tween ends.
 */
using System;
using UnityEngine;

public class TGachaRoleHead : MonoBehaviour
{
	public UISprite m_HeadFrame;

	public UISprite m_HeadPic;

	[HideInInspector]
	public float m_Angle;

	protected Vector3 m_SourcePos;

	public TResultDropShineEffect m_Effect;

	protected bool m_IsNew;

	protected TRoleDataCenter.TRoleData m_RoleData;

	protected TPressHeadShowRole m_PressRole;

	private void Awake()
	{
		// The editor position is kept as the landing point for Play.
		this.m_SourcePos = base.transform.localPosition;
		base.gameObject.SetActive(false);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.m_Effect.m_IsFinish)
		{
			this.Finish();
			base.enabled = false;
		}
	}

	public void Play(string iID)
	{
		TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(iID);
		if (data == null)
		{
			return;
		}
		this.m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(data.Property1);
		UIAtlas headAtlas = TGameInitial.GetHeadAtlas(data.Rare);
		if (headAtlas != null)
		{
			this.m_HeadPic.atlas = headAtlas;
		}
		this.m_HeadPic.spriteName = data.DataID;
		base.gameObject.SetActive(true);
		// Starts below and in front of the resting point and moves back to it over half a second,
		// while m_Angle drops from 60 to 0 after a quarter-second delay.
		base.transform.localPosition = new Vector3(0f, -300f, -700f);
		this.m_Angle = 60f;
		TCoreTools.LocalPositionTo(base.transform, this.m_SourcePos, 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
		TCoreTools.BlendingToZero(this, "m_Angle", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0.25f, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.Finish), null, false, false);
	}

	public void Initial(TPlayerData.TGachaData iGachaData)
	{
		TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(iGachaData.m_ID);
		this.m_RoleData = data;
		if (data == null)
		{
			return;
		}
		this.m_PressRole = base.gameObject.GetComponent<TPressHeadShowRole>();
		if (this.m_PressRole != null)
		{
			this.m_PressRole.RoleInitial(data,TPressHeadShowRole.STATUS_TYPE.GACHA,1,1,false,false);
		}
		// Until the tutorial is finished every role counts as new, so Finish always opens the info
		// screen.
		if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			this.m_IsNew = iGachaData.m_IsNew;
		}
		else
		{
			this.m_IsNew = true;
		}
		this.m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(data.Property1);
		UIAtlas headAtlas = TGameInitial.GetHeadAtlas(data.Rare);
		if (headAtlas != null)
		{
			this.m_HeadPic.atlas = headAtlas;
		}
		this.m_HeadPic.spriteName = data.DataID;
		base.gameObject.SetActive(true);
		this.m_HeadFrame.alpha = 0f;
		this.m_Effect.transform.localPosition = base.transform.localPosition;
		this.m_Effect.Play();
		this.m_HeadFrame.alpha = 0f;
		TCoreTools.BlendingToOne(this.m_HeadFrame, "alpha", 0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01012.ToString(), 1);
	}

	public void ShowHead(TPlayerData.TGachaData iGachaData)
	{
		// Disabling Update stops a later-finishing effect from calling Finish; a head that is
		// already active keeps its current look.
		base.enabled = false;
		this.m_Effect.Stop();
		if (this.gameObject.activeSelf)
		{
			return;
		}
		TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(iGachaData.m_ID);
		if (data == null)
		{
			return;
		}
		this.m_PressRole = base.gameObject.GetComponent<TPressHeadShowRole>();
		if (this.m_PressRole != null)
		{
			this.m_PressRole.RoleInitial(data, TPressHeadShowRole.STATUS_TYPE.GACHA, 1, 1, false, false);
		}
		this.m_RoleData = data;
		if (data == null)
		{
			return;
		}
		this.m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(data.Property1);
		UIAtlas headAtlas = TGameInitial.GetHeadAtlas(data.Rare);
		if (headAtlas != null)
		{
			this.m_HeadPic.atlas = headAtlas;
		}
		this.m_HeadPic.spriteName = data.DataID;
		base.gameObject.SetActive(true);
	}

	protected void Finish()
	{
		if (this.m_IsNew)
		{
			TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, new TPrefabLoader.AsyncLoadingPrefabComplete(this.LoadFinish), "Load Prefab", true);
		}
		else
		{
			TGachaEffect2.Instance.PlayShiny();
		}
	}

	/// <summary>
	/// Parents the loaded info screen under the game UI, hides the gacha effect, disables the
	/// shared super collider and passes this head's viewport position as the target point; a loaded
	/// object without TRoleInfoUI is destroyed instead.
	/// </summary>
	protected void LoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		TRoleInfoUI component = iObj.GetComponent<TRoleInfoUI>();
		if (component != null)
		{
			if (TPlayer.s_SuperColliderCollider != null)
			{
				TPlayer.s_SuperColliderCollider.enabled = false;
			}
			TGachaEffect2.Instance.Hide();
			TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
			component.e_BackType = TRoleInfoUI.BACK_TYPE.GACHA;
			Vector3 iTarget = TSystem.Instance.m_GameUICamera.WorldToViewportPoint(base.transform.position);
			component.Initial(this.m_RoleData, iTarget, 1, 1, true, false, false);
		}
		else
		{
			UnityEngine.Object.Destroy(iObj);
		}
	}
}
