/*
 * Shows the main role's texture with a shadow under it. Awake hides both. Initial sets the
 * texture, sizes the shadow to the role's width and 60 high, and fades both in over 0.1 s. Play
 * lifts the role to y 300 over 1 s.
 */
using UnityEngine;

public class TEvolutionRole : MonoBehaviour
{
	public UITexture m_RoleSprite;
	public UITexture m_ShadowSprite;

	void Awake()
	{
		m_RoleSprite.alpha = 0.0f;
		m_ShadowSprite.alpha = 0.0f;
	}

	public void Initial(Texture iTexture)
	{
		if(null == iTexture)
		{
			return;
		}
		TCoreTools.BlendingToOne(m_RoleSprite, "alpha", 0.1f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true);
		m_RoleSprite.mainTexture = iTexture;
		m_RoleSprite.MakePixelPerfect();
		TCoreTools.BlendingToOne(m_ShadowSprite, "alpha", 0.1f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true);
		m_ShadowSprite.width = m_RoleSprite.width;
		m_ShadowSprite.height = 60;
		transform.localPosition = Vector3.zero;
	}

	public void Play()
	{
		TCoreTools.LocalPositionTo(transform, new Vector3(0.0f, 300.0f, 0.0f), 1.0f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, UpFinish);
	}

	protected void UpFinish()
	{
	}
}
