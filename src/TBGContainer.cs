/*
 * Fades the background in by activating it, resetting alpha to 0 and tweening alpha and scale to 1
 * over 0.3 seconds. Fading out tweens alpha to 0 while scaling to 1.1, then deactivates the object
 * when the alpha tween completes.
 */
using UnityEngine;

public class TBGContainer : MonoBehaviour
{
	public UIWidget m_Root;

	public GameObject[] m_Cloud;

	public void FadeIn()
	{
		base.gameObject.SetActive(true);
		this.m_Root.alpha = 0f;
		TCoreTools.BlendingToOne(this.m_Root, "alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
		TCoreTools.LocalScaleTo(base.transform, Vector3.one, 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
	}

	public void FadeOut()
	{
		TCoreTools.BlendingToZero(this.m_Root, "alpha", 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.FadeOutFinish), null, false, false);
		TCoreTools.LocalScaleTo(base.transform, Vector3.one * 1.1f, 0.3f, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
	}

	protected void FadeOutFinish()
	{
		base.gameObject.SetActive(false);
	}
}
