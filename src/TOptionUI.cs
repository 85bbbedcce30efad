/*
 * Options screen that slides in from the right while fading in, and passes the music and sound
 * switches to TAudioManager as mute flags. FadeIn and FadeOut each enable the main menu mask and
 * start an alpha tween and a position tween on m_Root. When the alpha tween completes, it calls
 * FadeInFinish or FadeOutFinish, which run and clear the queued callbacks; FadeOutFinish also
 * removes the mask and destroys the object.
 */
using UnityEngine;
using System;

public class TOptionUI : TSubMenu {
	public UIPanel m_Root;

	public UISprite m_MusicSwitch;
	public UISprite m_SoundSwithc;
	public UISprite m_PushNotifySwitch;

	protected event System.Action m_FadeInCallback;
	protected event System.Action m_FadeOutCallback;
	
	void Awake() {
		Reset();
	}

	public void SwithcMusic(bool isEnable) {
		// Enabled music means not muted, so the flag is the inverse of isEnable.
		TAudioManager.Instance.IsBGMMute = !isEnable;
	}

	public void SwithcSound(bool isEnable) {
		TAudioManager.Instance.IsSEMute = !isEnable;
	}

	public void SwithcPushNotify(bool isEnable) {
	}

	protected void SwitchButton(bool isEnable, UISprite iON, UISprite iOFF) {
	}
	
	protected void Reset() {
	}
	
	public override void FadeIn(System.Action iCallback) {
		TMainMenuUI.Instance.EnableMask(null);
		m_Root.alpha = 0;
		TCoreTools.BlendingToOne(m_Root, 
	                                    "alpha", 
	                                    TGlobal.s_UISliderTime, 
	                                    Holoville.HOTween.EaseType.EaseOutSine, 
	                                    0, 
	                                    1, 
	                                    true,
	                                    FadeInFinish,
	                                    null,
	                                    false,
	                                    false);
		// The start x is the larger of the screen width and the target resolution width, which
		// places the screen just off the right edge; for example, a width of 1080 and a target of
		// 1280 give x = 1280. This moves this object's transform, while m_Root is tweened to its
		// local origin.
		transform.localPosition = new Vector3(Mathf.Max((float)Screen.width, TSystem.Instance.m_TargetResolution.x), 0, 0);
		TCoreTools.LocalPositionTo(m_Root.transform, 
                                   Vector3.zero, 
                                   TGlobal.s_UISliderTime, 
                                   Holoville.HOTween.EaseType.EaseOutSine, 
                                   0, 
                                   1, 
                                   true,
                                   null,
                                   null,
                                   false,
                                   false);
		if(iCallback != null) {
			m_FadeInCallback += iCallback;
		}
	}
	
	public override void FadeOut(System.Action iCallback) {
		TMainMenuUI.Instance.EnableMask(null);
		TCoreTools.BlendingToZero(m_Root, 
	                                    "alpha", 
	                                    TGlobal.s_UISliderTime, 
	                                    Holoville.HOTween.EaseType.EaseOutSine, 
	                                    0, 
	                                    1, 
	                                    true,
	                                    FadeOutFinish,
	                                    null,
	                                    false,
	                                    false);
		// Uses the same off-screen x as FadeIn, so fading out slides m_Root back to where it came
		// in.
		Vector3 lDesPos = new Vector3(Mathf.Max((float)Screen.width, TSystem.Instance.m_TargetResolution.x), 0, 0);
		TCoreTools.LocalPositionTo(m_Root.transform, 
	                                   lDesPos, 
	                                   TGlobal.s_UISliderTime, 
	                                   Holoville.HOTween.EaseType.EaseOutSine, 
	                                   0, 
	                                   1, 
	                                   true,
	                                   null,
	                                   null,
	                                   false,
	                                   false);
		if(iCallback != null) {
			m_FadeOutCallback += iCallback;
		}
	}
	
	protected void FadeInFinish() {
		if(m_FadeInCallback != null) {
			m_FadeInCallback();
			m_FadeInCallback = null;
		}
	}
	
	protected void FadeOutFinish() {
		TMainMenuUI.Instance.DisableMask();
		if(m_FadeOutCallback != null) {
			m_FadeOutCallback();
			m_FadeOutCallback = null;
		}
		// The object is destroyed after the callbacks run, so callers cannot reuse it after
		// FadeOut.
		Destroy(gameObject);
	}
}
