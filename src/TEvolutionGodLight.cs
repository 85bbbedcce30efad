/*
 * Makes a light sprite pulse. Initial sets its alpha to 1 and loops a 2 s tween toward 0.25 with
 * no end, and OnDestroy kills that sprite's tweens.
 */
using UnityEngine;

public class TEvolutionGodLight : MonoBehaviour
{
	public UISprite m_GodLight;

	void Start()
	{
	}
	
	void Update()
	{
	}

	void OnDestroy()
	{
		Holoville.HOTween.HOTween.Kill(m_GodLight);
	}

	public void Initial()
	{
		m_GodLight.alpha = 1.0f;
		TCoreTools.BlendingTo(m_GodLight, "alpha", 0.25f, 2.0f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, -1, true);
	}

	public void Play()
	{
	}

	protected void FadeInFinish()
	{
	}
}
