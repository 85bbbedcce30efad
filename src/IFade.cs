/*
 * Base fade component whose FadeIn and FadeOut do nothing; subclasses run the fade and call
 * FadeInFinish or FadeOutFinish to invoke every handler on the matching event.
 */
using UnityEngine;
using System;

public class IFade : MonoBehaviour
{
	#region Custom Event
	public event System.Action m_FadeInFinish;
	public event System.Action m_FadeOutFinish;
	#endregion

	public virtual void FadeIn(float iTime, Action iCallback) {}
	public virtual void FadeOut(float iTime, Action iCallback) {}

	public virtual void FadeInFinish()
	{
		if(this.m_FadeInFinish != null)
		{
			this.m_FadeInFinish();
		}
	}

	public virtual void FadeOutFinish()
	{
		if(this.m_FadeOutFinish != null)
		{
			this.m_FadeOutFinish();
		}
	}
}
