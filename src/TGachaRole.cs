/*
 * Shows a summoned monster's picture that scales up while its alpha tweens toward zero during the
 * gacha sequence. LoadRolePic instantiates a prefab asynchronously, and LoadFinish copies the
 * texture of its RoleSprite child into m_RolePic and then destroys the instance. Fly staggers each
 * role by half a second per index. The role whose index is last in the player's gacha list reports
 * completion to TGachaEffect.
 */
using System;
using UnityEngine;

public class TGachaRole : MonoBehaviour
{
	public UITexture m_RolePic;

	private void Awake()
	{
		this.gameObject.SetActive(false);
	}

	public void LoadRolePic(string iFile)
	{
		TPrefabLoader.LoadPrefabWithInstance(iFile,"Monster", new TPrefabLoader.AsyncLoadingPrefabComplete(this.LoadFinish),"load monster",false);
	}

	protected void LoadFinish(GameObject iObj)
	{
		if (iObj == null)
		{
			return;
		}
		Transform childByEquals = TCoreTools.GetChildByEquals(iObj.transform, "RoleSprite");
		if (childByEquals != null)
		{
			tk2dSpriteFromTexture component = childByEquals.GetComponent<tk2dSpriteFromTexture>();
			if (component != null)
			{
				this.m_RolePic.mainTexture = component.texture;
				this.m_RolePic.MakePixelPerfect();
			}
		}
		// The instance serves only as a texture source, so it is destroyed and unused assets are
		// released once the texture has been taken.
		UnityEngine.Object.Destroy(iObj);
		Resources.UnloadUnusedAssets();
	}

	public void Fly(int iIndex)
	{
		// Starts at zero scale so the role stays invisible until its delayed tween; index 2 waits
		// 1 second before scaling to 5.
		base.transform.localScale = Vector3.zero;
		if (iIndex == (TPlayer.Instance.PlayerData.m_GachaList.Count - 1))
		{
			TCoreTools.LocalScaleTo(this.transform, Vector3.one * 5f, 1f, Holoville.HOTween.EaseType.EaseOutSine, (float)(iIndex * 0.5f), 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(RoleFlyFinish), new Holoville.HOTween.Core.TweenDelegate.TweenCallback(RoleFlyStart), false, false);
		}
		else
		{
			TCoreTools.LocalScaleTo(this.transform, Vector3.one * 5f, 1f, Holoville.HOTween.EaseType.EaseOutSine, (float)(iIndex * 0.5f), 1, true, null, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(RoleFlyStart), false, false);
		}
		TCoreTools.BlendingToZero(m_RolePic, "alpha", 1f, Holoville.HOTween.EaseType.EaseOutSine, (float)(iIndex * 0.5f), 1, true, null, null, false, false);
	}

	/// <summary>
	/// Activated only when the tween starts, since Awake deactivated the object.
	/// </summary>
	protected void RoleFlyStart()
	{
		this.gameObject.SetActive(true);
	}

	protected void RoleFlyFinish()
	{
		TGachaEffect.Instance.RoleFlyFinish();
	}
}
