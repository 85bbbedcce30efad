/*
 * Represents one flying role effect. Initial resets its state, hides the transfer object by zero
 * scale and loads the role's monster prefab asynchronously. LoadFinish copies the sprite texture
 * onto m_RolePic and destroys the loaded object. Fly shows the animator object and, for the last
 * role, sets the flag that lets TGachaAnimationController open the light. Stop hides the animator
 * object and clears that flag.
 */
using System;
using UnityEngine;

public class TGachaEffectRoleInfo : MonoBehaviour
{
	public void Initial(string iFile)
	{
		this.e_Type = TGachaEffectRoleInfo.STATUS_TYPE.STOP;
		this.m_IsFly = false;
		this.m_IsLast = false;
		this.m_TransferObj.localScale = Vector3.zero;
		TPrefabLoader.LoadPrefabWithInstance(iFile, "Monster", new TPrefabLoader.AsyncLoadingPrefabComplete(this.LoadFinish), "load monster", false);
	}

	protected void LoadFinish(GameObject iObj)
	{
		// A failed load leaves the picture's texture and scale unchanged.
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
				this.m_RolePic.material.mainTexture = component.texture;
				// Widens the picture by the texture's aspect ratio on top of its current x scale;
				// a 512x256 texture doubles x while y stays.
				float num = (float)component.texture.width / (float)component.texture.height;
				this.m_RolePic.transform.localScale = new Vector3(this.m_RolePic.transform.localScale.x * num, this.m_RolePic.transform.localScale.y, this.m_RolePic.transform.localScale.z);
			}
		}
		UnityEngine.Object.Destroy(iObj);
		Resources.UnloadUnusedAssets();
	}

	public void Fly(bool iIsLast = false)
	{
		this.m_IsLast = iIsLast;
		this.m_Animator.SetActive(true);
		if (this.m_IsLast)
		{
			TGachaAnimationController.s_IsLightOpen = true;
		}
	}

	public void Stop()
	{
		this.e_Type = TGachaEffectRoleInfo.STATUS_TYPE.STOP;
		this.m_Time = 0f;
		this.m_IsFly = false;
		this.m_Animator.SetActive(false);
		TGachaAnimationController.s_IsLightOpen = false;
	}

	public GameObject m_Animator;

	public MeshRenderer m_RolePic;

	public Transform m_TransferObj;

	protected float m_Time;

	protected bool m_IsFly;

	protected bool m_IsLast;

	protected TGachaEffectRoleInfo.STATUS_TYPE e_Type;

	public enum STATUS_TYPE
	{
		NONE,
		FLYING,
		STOP,
		FLY_FINISH,
		MAX
	}
}
