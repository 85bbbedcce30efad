using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// UI特效
/// </summary>
public class TBlinBlinEffect : MonoBehaviour
{
	/// <summary>
	/// UI元件
	/// </summary>
	public UIWidget m_Widget;
	/// <summary>
	/// 是否顏色改變,否則為半透明
	/// </summary>
	public bool m_IsColor;
	/// <summary>
	/// 顏色變色種類
	/// </summary>
	public Color m_BlinColor = new Color(0.5f,0.5f,0,0.5f);
	/// <summary>
	/// 延遲播放時間
	/// </summary>
	public float m_Delay = 1.0f;
	/// <summary>
	/// On Awake 執行
	/// </summary>
	public bool m_IsPlayOnAwake;

	/// <summary>
	/// 初始顏色值
	/// </summary>
	protected Color m_OriginalColor;
	/// <summary>
	/// 透明漸變器
	/// </summary>
	protected Tweener m_BlinBlinTweener;

	private void Awake()
	{
		// m_Widget must be assigned before Awake. There is no null check here.
		m_OriginalColor = m_Widget.color;
	}
	// Use this for initialization
	private void Start () 
	{
		if (m_IsPlayOnAwake)
		{
			// Despite the field name, the blink starts in Start, after every Awake has run.
			BlinBlin();
		}

	}
	private void OnDestroy()
	{
		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Kill();
			m_BlinBlinTweener = null;
		}
	}

	// Update is called once per frame
	private void Update () 
	{
	}


	/// <summary>
	/// 控制閃動
	/// </summary>
	public void BlinBlin() 
	{

		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Kill();
			m_BlinBlinTweener = null;
		}
		TweenParms iTweenParms = new TweenParms();
		// Not auto-killed, so BlinBlinFinish can Restart it and the blink repeats until it is
		// killed.
		iTweenParms.AutoKill(false);
		
		if (m_IsColor)
		{
			iTweenParms.Prop("color", m_BlinColor);
		}
		else
		{
			iTweenParms.Prop("alpha", 0.5f);
		}
		
		iTweenParms.Delay(m_Delay);
		iTweenParms.Ease(EaseType.EaseOutSine);
		iTweenParms.Loops(2, LoopType.Yoyo);
		iTweenParms.OnComplete(BlinBlinFinish);
		
		// Each half of the blink lasts a fixed 0.1 seconds.
		m_BlinBlinTweener = HOTween.To(m_Widget,0.1f,iTweenParms);


	}
	/// <summary>
	/// 當恢復至原本狀態後
	/// </summary>
	private void StopBlinBlin()
	{
		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Kill();
			m_BlinBlinTweener = null;
		}
		// Goes back to the color captured in Awake, not the color when the blink began.
		m_Widget.color = m_OriginalColor;
	}

	/// <summary>
	/// Blins the blin finish.
	/// </summary>
	private void BlinBlinFinish()
	{
		if (m_BlinBlinTweener != null)
		{
			m_BlinBlinTweener.Restart();
		}
	}
}
