/*
 * Runs a boss warning banner: Play fades the widget in over 0.5 seconds while the boss icon
 * shrinks from twenty times to normal scale, and Stop reverses both and then hides the object.
 * After the fade-in, FadeInFinish keeps a shadow sprite blinking until its tweens are killed.
 */
using UnityEngine;
using Holoville.HOTween;

public class TBossWarning : MonoBehaviour
{
	public UIWidget m_Widget;
	public UISprite m_BossIcon;
	public UISprite m_BossIconShadow;
	public UISprite m_BossIconShadow2;
	public TJump m_LeftShine;
	public TJump m_RightShine;

	void Awake()
	{
		// Starts hidden until Play is called.
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
	}

	public void Play()
	{
		gameObject.SetActive(true);
		
		//切到outline的效果會有字距變近的問題，因此另外處理
		m_BossIconShadow2.gameObject.SetActive(false);
		// Ends any shadow blink loop left over from an earlier Play before a new one starts.
		HOTween.Kill(m_BossIconShadow2);
		HOTween.Kill(m_BossIconShadow2.transform);
		
		//初始化模糊效果的數值
		m_Widget.alpha = 0f;
		
		//初始化BossIcon的數值
		m_BossIcon.transform.localScale = Vector3.one * 20f;
		

		//利用HOtween來做指定秒數內alpha值的調整
		TCoreTools.BlendingToOne(m_Widget, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish, null);
		
		//利用Hotween來實現語法式的做大小的調整
		TCoreTools.LocalScaleTo(m_BossIcon.transform, Vector3.one, 0.5f, EaseType.EaseOutSine, 0f, 1, true, null, null);

		//左邊的提示
		if (m_LeftShine != null)
		{
			m_LeftShine.JumpStart();
		}

		//右邊的提示
		if (m_RightShine != null)
		{
			m_RightShine.JumpStart();
		}
	}

	public void Stop()
	{
		HOTween.Kill(m_BossIconShadow2);
		HOTween.Kill(m_BossIconShadow2.transform);

		TCoreTools.BlendingToZero(m_Widget, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, FadeOutFinish, null);

		TCoreTools.LocalScaleTo(m_BossIcon.transform, Vector3.one * 20f, 0.5f, EaseType.EaseOutSine, 0f, 1, true, null, null);
	}

	protected void FadeInFinish()
	{
		// Flips the shadow's active state and queues a 0.2 second alpha tween with this same
		// method as its callback, so the blinking repeats until Play or Stop kills it.
		m_BossIconShadow2.gameObject.SetActive(!m_BossIconShadow2.gameObject.activeSelf);
		
		if (m_BossIconShadow2.gameObject.activeSelf)
		{
			m_BossIconShadow2.alpha = 1f;
			TCoreTools.BlendingToZero(m_BossIconShadow2, "alpha", 0.2f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish, null);
		}
		else
		{
			m_BossIconShadow2.alpha = 0f;
			TCoreTools.BlendingToOne(m_BossIconShadow2, "alpha", 0.2f, EaseType.EaseOutSine, 0f, 1, true, FadeInFinish, null);
		}
	}

	protected void FadeOutFinish()
	{
		// Handed to the Stop fade-out, so the banner is hidden once it has faded.
		gameObject.SetActive(false);
	}
}
