/*
 * Fades a UIPanel's alpha through TCoreTools tweens, passing the inherited finish methods to each
 * tween call so subscribers of the base events are notified.
 */
using UnityEngine;
using System;
using Holoville.HOTween.Core; 

public class TFadePanel : IFade
{
	#region Variable
	public UIPanel m_Panel;
	#endregion
	
	#region Function
	public override void FadeOut(float iTime, Action iCallback)
	{
		// Stops any tween already on the panel, so a new fade replaces one that is still running.
		Holoville.HOTween.HOTween.Kill(this.m_Panel);
		TCoreTools.BlendingToOne(this.m_Panel, "alpha", iTime,
			Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, FadeOutFinish, null, false, false);
		// The callback is never unsubscribed in this class, so it also runs on every later
		// fade-out.
		if(iCallback != null) m_FadeOutFinish += iCallback;
	}

	public override void FadeIn(float iTime, Action iCallback)
	{
		Holoville.HOTween.HOTween.Kill(this.m_Panel);
		TCoreTools.BlendingToZero(this.m_Panel, "alpha", iTime,
		  Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, FadeInFinish, null, false, false);
		if(iCallback != null) m_FadeInFinish += iCallback;
	}

	public override void FadeInFinish()
	{
		base.FadeInFinish();
	}

	public override void FadeOutFinish()
	{
		base.FadeOutFinish();
	}
	#endregion
}
