/*
 * Flashes a texture for an evolution effect. Initial hides it at normal scale. Play tweens its
 * alpha to one and plays a sound, but only on an instance marked as the main light. A plain play
 * then fades the texture back out. The finishing play also scales it to 10x and, once alpha
 * reaches one, calls TEvolutionEffect.RoleUp.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TEvolutonHolyLight : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Initial()
	{
		this.m_HolyLight.alpha = 0f;
		this.m_HolyLight.transform.localScale = Vector3.one;
	}

	public void Play(bool iIsEvoFinish)
	{
		// Instances not flagged as the main light return here, so neither the tween nor the sound
		// runs for them.
		if (!this.m_IsMainLight)
		{
			return;
		}
		if (iIsEvoFinish)
		{
			TCoreTools.BlendingToOne(this.m_HolyLight, "alpha", 0.1f, EaseType.Linear, 0f, 1, true, new TweenDelegate.TweenCallback(this.EvoFinish), null, false, false);
			if (this.m_IsMainLight)
			{
				TCoreTools.LocalScaleTo(this.m_HolyLight.transform, new Vector3(10f, 10f, 1f), 1f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
			}
		}
		else
		{
			TCoreTools.BlendingToOne(this.m_HolyLight, "alpha", 0.1f, EaseType.Linear, 0f, 1, true, new TweenDelegate.TweenCallback(this.FadeInFinish), null, false, false);
		}
		TAudioManager.Instance.PlaySound("SE02034", 1);
	}

	protected void FadeInFinish()
	{
		TCoreTools.BlendingToZero(this.m_HolyLight, "alpha", 0.1f, EaseType.Linear, 0f, 1, true, null, null, false, false);
	}

	protected void EvoFinish()
	{
		if (this.m_IsMainLight)
		{
			TEvolutionEffect.Instance.RoleUp();
		}
	}

	public UITexture m_HolyLight;

	public bool m_IsMainLight;
}
