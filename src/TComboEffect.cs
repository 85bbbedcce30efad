/*
 * Shows the battle combo counter as a single overlay. Awake builds six paused tweens once, for the
 * count label, the combo text and the bonus-percent label. ComboStart and ComboEnd restart these
 * tweens to slide and fade the overlay in and out, and FadeOutFinish then deactivates it. While
 * the overlay is active, Update polls TBattleParameter.s_ComboCount and replays the count pop-in
 * on each change. It also tweens ComboPlus toward TFormula.ComboPlus and writes that value into
 * the percent label every frame. OnDestroy kills the stored tweens.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core.Enums;

public class TComboEffect : MonoBehaviour {

	public static TComboEffect Instance {
		get {
			return s_Instance;
		}
	}

	/// <summary>
	/// The public setter lets the tween helper animate this value by the property name "ComboPlus".
	/// </summary>
	public int ComboPlus {
		get {
			return m_ComboPlus;
		}

		set {
			m_ComboPlus = value;
		}
	}

	#region Enum
	public enum FADE_TYPE
	{
		NONE,
		FADE_IN,
		FADE_OUT,
		MAX
	}
	#endregion

	#region Variable
	protected static TComboEffect s_Instance;
	public UILabel m_ComboCountText;
	public UILabel m_CombeText;
	public UILabel m_PlusPercent;
	public TShakeEffect m_ShakeScript;
	protected FADE_TYPE m_FadeType;
	protected int m_Combo;
	protected int m_ComboPlus;
	protected float m_FadeTime=0.1f;
	protected float m_ChangeTime=0.1f;
	protected Holoville.HOTween.Tweener m_ComboTextFadeIn;
	protected Holoville.HOTween.Tweener m_ComboTextFadeOut;
	protected Holoville.HOTween.Tweener m_ComboCountFadeOut;
	protected Holoville.HOTween.Tweener m_ComboCountFadeIn;
	protected Holoville.HOTween.Tweener m_ComboPlusFadeIn;
	protected Holoville.HOTween.Tweener m_ComboPlusFadeOut;
	protected bool m_IsComboPlus;
	#endregion

	#region MonoBehaviour function
	void Awake()
	{	
		// A second instance removes only its own component, leaving the existing singleton in
		// charge.
		if (s_Instance == null) {
			s_Instance = this;
			// The overlay starts hidden, and Update does not run on an inactive object until
			// ComboStart activates it.
			this.gameObject.SetActive(false);
			m_ComboCountText.text=string.Empty;
			m_PlusPercent.text=string.Empty;
			m_ComboCountFadeOut=TCoreTools.BlendingTo(m_ComboCountText,"alpha",0.0f,m_FadeTime,EaseType.EaseOutSine,0,1,false);
			m_ComboCountFadeIn=TCoreTools.LocalScaleTo(m_ComboCountText.transform,Vector3.one,m_FadeTime,EaseType.EaseOutSine,0,1,false,ComboShowFinish);
			m_ComboTextFadeIn=TCoreTools.LocalPositionTo(m_CombeText.transform,Vector3.zero,m_FadeTime,EaseType.EaseOutSine,0,1,false);
			// The text slides out to x = 250, and FadeOutFinish then hides the whole overlay.
			m_ComboTextFadeOut=TCoreTools.LocalPositionTo(m_CombeText.transform,new Vector3(250f,0f,0f),m_FadeTime,EaseType.EaseOutSine,0,1,false,FadeOutFinish);
			m_ComboPlusFadeIn=TCoreTools.BlendingTo(m_PlusPercent,"alpha",1.0f,m_FadeTime,EaseType.EaseOutSine,0,1,false);
			m_ComboPlusFadeOut=TCoreTools.BlendingTo(m_PlusPercent,"alpha",0.0f,m_FadeTime,EaseType.EaseOutSine,0,1,false);
			// The tweens are created paused so that they play only when one of the methods below
			// restarts them.
			m_ComboTextFadeIn.Pause();
			m_ComboTextFadeOut.Pause();
			m_ComboCountFadeIn.Pause();		
			m_ComboCountFadeOut.Pause();
			m_ComboPlusFadeIn.Pause();
			m_ComboPlusFadeOut.Pause();
		} else {
			Destroy(this);
		}
	}

	void OnDestroy()
	{
		if(s_Instance==this)
		{
			s_Instance=null;
			Holoville.HOTween.HOTween.Kill(m_ComboCountFadeIn);
			Holoville.HOTween.HOTween.Kill(m_ComboPlusFadeIn);
			Holoville.HOTween.HOTween.Kill(m_ComboTextFadeIn);
			Holoville.HOTween.HOTween.Kill(m_ComboTextFadeOut);
			Holoville.HOTween.HOTween.Kill(m_ComboCountFadeOut);
			Holoville.HOTween.HOTween.Kill(m_ComboPlusFadeOut);
		}
	}

	void Update()
	{
		if(m_Combo!=TBattleParameter.s_ComboCount)
		{
			// When the count reaches 2, the percent label is revealed first; any other change only
			// re-animates the count and the bonus value.
			if(TBattleParameter.s_ComboCount==2)
			{
				ComboPlusShow();
				ComboPlusAnimate();
				ComboShow();
			}else
			{
				ComboShow();
				ComboPlusAnimate();
			}
		}

		// The label is rewritten every frame so that the intermediate values of the ComboPlus
		// tween show.
		m_PlusPercent.text="+"+m_ComboPlus.ToString()+"%";
	}
	#endregion

	#region Function
	public void ComboStart()
	{
		FadeIn();
	}

	public void ComboEnd()
	{
		FadeOut();
	}

	private void FadeIn()
	{
		m_ComboPlus=0;
		this.gameObject.SetActive(true);
		// The percent label stays hidden until the count reaches 2.
		m_PlusPercent.gameObject.SetActive(false);
		m_ComboTextFadeIn.Restart();			
		ComboShow();
	}

	
	private void FadeInFinish()
	{

	}
	
	private void FadeOut()
	{
		m_ComboTextFadeOut.Restart();
		m_ComboCountFadeOut.Restart();
		m_ComboPlusFadeOut.Restart();
  	}
	
	private void FadeOutFinish()
	{
		this.gameObject.SetActive(false);
	}
	
	protected void ComboShow()
	{
		m_ComboCountText.alpha=1.0f;
		m_Combo=TBattleParameter.s_ComboCount;
		m_ComboCountText.text=TBattleParameter.s_ComboCount.ToString();
		// The count starts at 3x scale so that the fade-in tween shrinks it to unit size;
		// ComboShowFinish then shakes it.
		m_ComboCountText.transform.localScale=Vector3.one*3.0f;
		m_ComboCountFadeIn.Restart();
	}

	protected void ComboPlusShow()
	{
		m_PlusPercent.gameObject.SetActive(true);
		m_PlusPercent.alpha=0.0f;
		m_ComboPlusFadeIn.Restart();
	}

	protected void ComboPlusAnimate()
	{
		// Killing tweens that target this component stops any earlier ComboPlus tween, so only one
		// tween drives the value.
		Holoville.HOTween.HOTween.Kill(this);
		TCoreTools.BlendingTo(this,"ComboPlus",TFormula.ComboPlus(TBattleParameter.s_ComboCount),m_FadeTime,EaseType.EaseOutSine,0,1,true);
	}

	protected void ComboShowFinish()
	{
		// The shake is optional; without a shake script, the pop-in just ends.
		if(m_ShakeScript==null)
		{
			return;
		}
		m_ShakeScript.Shake(3f,0.1f,null);
	}
	#endregion
}
