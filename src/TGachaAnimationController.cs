/*
 * Forwards each call to the TGachaEffect2 singleton or plays a fixed sound effect. Every relay
 * except OnAnimatio first checks that the singleton exists. The static s_IsLightOpen is set by
 * TGachaEffectRoleInfo.Fly on the last role, and it lets OnLightOpen pass only once per arming.
 */
using UnityEngine;

public class TGachaAnimationController : MonoBehaviour
{
	public void OnAnimatio()
	{
		TGachaEffect2.Instance.OnStartAnimation();
	}

	public void OnShipFly()
	{
		if (TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnShipFly();
		}
	}

	public void OnShipClose()
	{
		if (TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnShipClose();
		}
	}

	public void OnRoleFly()
	{
		if (TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnRoleFly();
		}
	}

	public void OnLightOpen()
	{
		// Consumes the flag so the light opens once after the last role flies;
		// TGachaEffectRoleInfo.Stop also clears it during a skip.
		if (TGachaAnimationController.s_IsLightOpen && TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnLightOpen();
			TGachaAnimationController.s_IsLightOpen = false;
		}
	}

	public void OnLightClose()
	{
		if (TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnLightClose();
		}
	}

	public void OnChangeToHead()
	{
		if (TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnChangeToHead();
		}
	}

	public void OnRoleFlyNext()
	{
		if (TGachaEffect2.Instance != null)
		{
			TGachaEffect2.Instance.OnRoleFlyNext();
		}
	}

	public void SoundShipFly()
	{
		TAudioManager.Instance.PlaySound("SE02009", 1);
	}

	public void SoundMainSymbolDisappear()
	{
		TAudioManager.Instance.PlaySound("SE01008", 1);
	}

	public void SoundMianSymbolRotate()
	{
		TAudioManager.Instance.PlaySound("SE02001", 1);
	}

	public void SoundFly()
	{
		TAudioManager.Instance.PlaySound("SE02031", 1);
	}

	public static bool s_IsLightOpen = false;
}
