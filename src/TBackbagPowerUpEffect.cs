/*
 * Drives one power-up animation for a material slot. Play shows the shine particle and tweens the
 * power particle from its parent's origin toward a target, starting that particle in OnStart.
 * OnFinish hides everything and decrements the shared static TBackbagPowerUp.s_EatCount. Only the
 * call that brings the count to zero or below refreshes the power-up UI, plays the shiny effect
 * and may pop in the big-success sprite. StopAllEffect kills the tweens so that OnFinish never
 * runs for them.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;

public class TBackbagPowerUpEffect : MonoBehaviour
{
	public UIPanel m_Panel;
	public ParticleSystem m_ShineParticle;
	public ParticleSystem m_PowerParticle;
	public UISprite m_BigSuccess;
	public ParticleSystem m_ShinyParticle;

	protected bool m_IsShinyPlay;


	// Use this for initialization
	void Awake()
	{
		m_ShinyParticle.gameObject.SetActive(false);
		m_ShinyParticle.Stop();
		m_ShineParticle.Stop();
		m_PowerParticle.Stop();
		gameObject.SetActive(false);
		m_BigSuccess.gameObject.SetActive(false);

		// Gives each particle hierarchy the panel's starting render queue, so the particles sort
		// with this UIPanel's widgets.
		TCoreTools.RecursiveDownSetRenderQueue(m_ShineParticle.transform, m_Panel.startingRenderQueue);
		TCoreTools.RecursiveDownSetRenderQueue(m_PowerParticle.transform, m_Panel.startingRenderQueue);
		TCoreTools.RecursiveDownSetRenderQueue(m_ShinyParticle.transform, m_Panel.startingRenderQueue);
	}
	void OnDestroy()
	{
		StopAllCoroutines();
	}

	public void Play(Transform iTarget)
	{
		if (iTarget == null)
		{
			return;
		}

		gameObject.SetActive(true);
		m_BigSuccess.gameObject.SetActive(false);
		m_ShinyParticle.Stop();
		m_ShineParticle.Stop();
		m_ShineParticle.Play();
		m_PowerParticle.Stop();
		m_PowerParticle.transform.localPosition = Vector3.zero;

		// Subtracting the parent's local position expresses the target in the parent's space. This
		// holds only when the target and that parent share a parent: a target at (100,0,0) and a
		// parent at (20,0,0) make the particle end at (80,0,0).
		TCoreTools.LocalPositionTo(m_PowerParticle.transform, iTarget.localPosition - m_PowerParticle.transform.parent.localPosition,
			0.25f, EaseType.EaseOutSine, 0.75f, 1, true, OnFinish, OnStart, false, false);
			
		TAudioManager.Instance.PlaySound("SE01012", 1);
	}

	protected void OnStart()
	{
		m_PowerParticle.Play();
	}

	protected void OnFinish()
	{
		m_ShineParticle.Stop();
		m_PowerParticle.Stop();
		gameObject.SetActive(false);

		TAudioManager.Instance.PlaySound("SE02005", 1);

		// The counter is shared by every slot's effect. With three materials eaten, it starts at
		// 3, and only the third finish runs the block below.
		TBackbagPowerUp.s_EatCount--;
		if (TBackbagPowerUp.s_EatCount <= 0)
		{
			// The big-success sprite fades and scales in only for a BIG_BANG result while the
			// selected member is below its MaxLV.
			if (
				TBackbagUI.s_SelectMember.m_Level <
				TBackbagUI.s_SelectMember.RoleData.MaxLV
				&& TBackbagAgent.se_ResultType == TGlobalEnum.POWERUP_RESULT_TYPE.BIG_BANG)
			{
				m_BigSuccess.gameObject.SetActive(true);
				m_BigSuccess.alpha = 0;
				m_BigSuccess.transform.localScale = Vector3.zero;
				TCoreTools.BlendingToOne(m_BigSuccess, "alpha", 0.5f, EaseType.Linear, 0f, 1, true, null, null, false, false);
				TCoreTools.LocalScaleTo(m_BigSuccess.transform, Vector3.one, 0.5f, EaseType.EaseOutBounce, 0f, 1, true, null, null, false, false);
			}

			TBackbagUI.Instance.UpdatePowerUpUI();

			TBackbagUI.Instance.PlayPowerUpShiny();

			TAudioManager.Instance.PlaySound("SE01006", 1);
		}

	}

	/// <summary>
	/// Waits 0.3 seconds only if the shiny particle is still playing, then hides it.
	/// </summary>
	IEnumerator CheckShinyPlay()
	{
		if (m_ShinyParticle.isPlaying)
		{
			yield return new WaitForSeconds(0.3f);
		}
		m_ShinyParticle.gameObject.SetActive(false);
	}


	/// <summary>
	/// Killing the tweens means OnFinish and its counter decrement are skipped. The sprite is only
	/// activated, so its alpha and scale stay wherever the killed tweens left them.
	/// </summary>
	public void StopAllEffect()
	{
		HOTween.Kill(m_PowerParticle.transform);
		HOTween.Kill(m_BigSuccess);

		if (
			TBackbagUI.s_SelectMember.m_Level <
			TBackbagUI.s_SelectMember.RoleData.MaxLV
			&& TBackbagAgent.se_ResultType == TGlobalEnum.POWERUP_RESULT_TYPE.BIG_BANG)
		{
			m_BigSuccess.gameObject.SetActive(true);
		}
		m_ShineParticle.Stop();
		m_PowerParticle.Stop();
	}
}
