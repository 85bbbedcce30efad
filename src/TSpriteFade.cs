/*
 * Plays show and hide animations on this object's UIWidget with HOTween, using separate alpha,
 * rotation, scale and position tweens configured per direction in FadeParameter. FadeIn activates
 * the object and starts the enabled show tweens; FadeOut starts the hide set, and FadeOutFinish
 * deactivates the object. The finish methods run only from tweens whose m_IsFinishTarget is set,
 * and they raise the registered actions. Each tweener is built on first use, kept alive and
 * restarted on later fades.
 */
using UnityEngine;
using System;
using Holoville.HOTween.Core;

public class TSpriteFade : MonoBehaviour
{
	/// <summary>
	/// Settings for one animated property; m_Tweener caches the tween built on first use so later
	/// fades restart it instead of building another.
	/// </summary>
	[Serializable]
	public class Parameter
	{
		[HideInInspector]
		public Holoville.HOTween.Tweener m_Tweener;
		/// <summary>
		/// Only tweens with this set call the finish method on completion; if no enabled property
		/// sets it, that direction's finish actions never run.
		/// </summary>
		public bool m_IsFinishTarget;
		public bool m_IsEnable = true;
		public float m_BlendingTime = 1.0f;
		public float m_DelayTime = 1.0f;
		public Holoville.HOTween.EaseType m_EaseType = Holoville.HOTween.EaseType.EaseOutSine;
	}

	[Serializable]
	public class FloatParameter : Parameter
	{
		public float m_Begin = 1;
		public float m_End = 1;
	}

	[Serializable]
	public class VectorParameter : Parameter
	{
		public Vector3 m_Begin = Vector3.one;
		public Vector3 m_End = Vector3.one;
	}

	[Serializable]
	public class FadeParameter
	{
		public FloatParameter m_Alpha;
		public FloatParameter m_Rotate;
		public VectorParameter m_Scale;
		public VectorParameter m_Position;
	}

	public FadeParameter m_FadeIn;
	public FadeParameter m_FadeOut;
	protected UIWidget m_Widget;
	/// <summary>
	/// Rotation in degrees about z; the rotation tween animates it through the Angle property by
	/// name and Update applies it.
	/// </summary>
	protected float m_Angle;
	protected event Action m_FadeInFinishAction;
	protected event Action m_FadeOutFinishAction;

	#region Properties
	public float Angle
	{
		get { return m_Angle; }
		set { m_Angle = value; }
	}
	#endregion

	#region Unity Function
	/// <summary>
	/// Starts inactive so the object appears only through FadeIn; if no UIWidget is found, FadeIn
	/// and FadeOut return without doing anything.
	/// </summary>
	void Awake()
	{
		this.gameObject.SetActive(false);
		this.m_Widget = this.GetComponent<UIWidget>();
	}

	void Update()
	{
		// Rebuilds localRotation from m_Angle every frame, so any other rotation set on this
		// transform is overwritten while the object is active.
		this.transform.localRotation = Quaternion.Euler(0, 0, this.m_Angle);
	}
	#endregion

	/// <summary>
	/// Adds handlers that stay registered across fades until UnregisterAction removes them; null
	/// arguments are skipped so either side can be left out.
	/// </summary>
	public void RegisterAction(Action iFadeInAction, Action iFadeOutAction)
	{
		if(iFadeInAction != null)
		{
			this.m_FadeInFinishAction += iFadeInAction;
		}
		if(iFadeOutAction != null)
		{
			this.m_FadeOutFinishAction += iFadeOutAction;
		}
	}

	public void UnregisterAction(Action iFadeInAction, Action iFadeOutAction)
	{
		if(iFadeInAction != null)
		{
			this.m_FadeInFinishAction -= iFadeInAction;
		}
		if(iFadeOutAction != null)
		{
			this.m_FadeOutFinishAction -= iFadeOutAction;
		}
	}

	public void FadeIn(Action iAction)
	{
		if(this.m_Widget == null)
		{
			return;
		}
		// Activated first because Awake and FadeOutFinish leave the object inactive.
		this.gameObject.SetActive(true);
		this.Alpha(this.m_FadeIn, FadeInFinish);
		this.Scale(this.m_FadeIn, FadeInFinish);
		this.Rotate(this.m_FadeIn, FadeInFinish);
		this.Position(this.m_FadeIn, FadeInFinish);
		// Removing before adding stops repeated FadeIn calls with the same delegate from stacking
		// copies; the handler stays registered for later fade-ins.
		if(iAction != null)
		{
			this.m_FadeInFinishAction -= iAction;
			this.m_FadeInFinishAction += iAction;
		}
	}

	public void FadeOut(Action iAction)
	{
		if(this.m_Widget == null)
		{
			return;
		}
		this.Alpha(this.m_FadeOut, FadeOutFinish);
		this.Scale(this.m_FadeOut, FadeOutFinish);
		this.Rotate(this.m_FadeOut, FadeOutFinish);
		this.Position(this.m_FadeOut, FadeOutFinish);
		if(iAction != null)
		{
			this.m_FadeOutFinishAction -= iAction;
			this.m_FadeOutFinishAction += iAction;
		}
	}

	protected void FadeInFinish()
	{
		if(this.m_FadeInFinishAction != null)
		{
			this.m_FadeInFinishAction();
		}
	}

	protected void FadeOutFinish()
	{
		// The object is deactivated before the handlers run, so they already see it hidden.
		this.gameObject.SetActive(false);
		if(this.m_FadeOutFinishAction != null)
		{
			this.m_FadeOutFinishAction();
		}
	}

	/// <summary>
	/// Builds a tween of the named property of iObj toward iValue; AutoKill(false) keeps the
	/// tweener after it completes so Restart can replay it, and the completion callback is attached
	/// only for finish targets.
	/// </summary>
	protected Holoville.HOTween.Tweener CreateTweener(object iObj, string iName, object iValue, Holoville.HOTween.EaseType iType, float iDelay, float iTime, bool iIsFinishTarget, Holoville.HOTween.Core.TweenDelegate.TweenCallback iFinishCB)
	{
		Holoville.HOTween.TweenParms aParms = new Holoville.HOTween.TweenParms();
		aParms.AutoKill(false);
		aParms.Prop(iName, iValue);
		aParms.Ease(iType);
		aParms.Delay(iDelay);
		if(iIsFinishTarget) aParms.OnComplete(iFinishCB);
		return Holoville.HOTween.HOTween.To(iObj, iTime, aParms);
	}

	protected void Alpha(FadeParameter iFade, Holoville.HOTween.Core.TweenDelegate.TweenCallback iFinishCB)
	{
		// The begin value is written before the tween is created or restarted, so every run starts
		// from m_Begin.
		if(iFade == null) return;
		if(!iFade.m_Alpha.m_IsEnable) return;
		this.m_Widget.alpha = iFade.m_Alpha.m_Begin;
		// The finish callback is bound when the tweener is first built; m_FadeIn and m_FadeOut
		// hold separate tweeners, so each stays tied to its own finish method.
		if(iFade.m_Alpha.m_Tweener == null) iFade.m_Alpha.m_Tweener = CreateTweener(this.m_Widget, "alpha", iFade.m_Alpha.m_End, iFade.m_Alpha.m_EaseType, iFade.m_Alpha.m_DelayTime, iFade.m_Alpha.m_BlendingTime, iFade.m_Alpha.m_IsFinishTarget, iFinishCB);
		else iFade.m_Alpha.m_Tweener.Restart();
	}

	protected void Rotate(FadeParameter iFade, Holoville.HOTween.Core.TweenDelegate.TweenCallback iFinishCB)
	{
		if(iFade == null) return;
		if(!iFade.m_Rotate.m_IsEnable) return;
		this.m_Angle = iFade.m_Rotate.m_Begin;
		// Tweens this component's Angle property rather than the transform, because Update turns
		// Angle into the rotation.
		if(iFade.m_Rotate.m_Tweener == null) iFade.m_Rotate.m_Tweener = CreateTweener(this, "Angle", iFade.m_Rotate.m_End, iFade.m_Rotate.m_EaseType, iFade.m_Rotate.m_DelayTime, iFade.m_Rotate.m_BlendingTime, iFade.m_Rotate.m_IsFinishTarget, iFinishCB);
		else iFade.m_Rotate.m_Tweener.Restart();
	}

	protected void Scale(FadeParameter iFade, Holoville.HOTween.Core.TweenDelegate.TweenCallback iFinishCB)
	{
		if(iFade == null) return;
		if(!iFade.m_Scale.m_IsEnable) return;
		this.transform.localScale = iFade.m_Scale.m_Begin;
		if(iFade.m_Scale.m_Tweener == null) iFade.m_Scale.m_Tweener = CreateTweener(this.transform, "localScale", iFade.m_Scale.m_End, iFade.m_Scale.m_EaseType, iFade.m_Scale.m_DelayTime, iFade.m_Scale.m_BlendingTime, iFade.m_Scale.m_IsFinishTarget, iFinishCB);
		else iFade.m_Scale.m_Tweener.Restart();
	}

	protected void Position(FadeParameter iFade, Holoville.HOTween.Core.TweenDelegate.TweenCallback iFinishCB)
	{
		if(iFade == null) return;
		if(!iFade.m_Position.m_IsEnable) return;
		this.transform.localPosition = iFade.m_Position.m_Begin;
		if(iFade.m_Position.m_Tweener == null) iFade.m_Position.m_Tweener = CreateTweener(this.transform, "localPosition", iFade.m_Position.m_End, iFade.m_Position.m_EaseType, iFade.m_Position.m_DelayTime, iFade.m_Position.m_BlendingTime, iFade.m_Position.m_IsFinishTarget, iFinishCB);
		else iFade.m_Position.m_Tweener.Restart();
	}
}
