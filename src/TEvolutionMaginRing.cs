/*
 * Colors, sizes and animates one spawned magic ring, then destroys it when its rise ends.
 */
using UnityEngine;

public class TEvolutionMaginRing : MonoBehaviour
{
	public UITexture m_MagicRingBack;
	public UITexture m_MagicRingFront;

	public void Play(int iWidth, TGlobalEnum.ATTRIBUTE_TYPE ieType)
	{
		// Uses the same attribute tints as the evolution effect's main ring; other attribute
		// values keep the current colors.
		if(ieType == TGlobalEnum.ATTRIBUTE_TYPE.FIRE)
		{
			m_MagicRingBack.color = new Color(193.0f/255.0f, 39.0f/255.0f, 39.0f/255.0f);//fire
			m_MagicRingFront.color = new Color(193.0f/255.0f, 39.0f/255.0f, 39.0f/255.0f);//fire
		}
		else if(ieType == TGlobalEnum.ATTRIBUTE_TYPE.WATER)
		{
			m_MagicRingBack.color = new Color(42.0f/255.0f, 208.0f/255.0f, 238.0f/255.0f);//water
			m_MagicRingFront.color = new Color(42.0f/255.0f, 208.0f/255.0f, 238.0f/255.0f);//water
		}
		else if(ieType == TGlobalEnum.ATTRIBUTE_TYPE.WOOD)
		{
			m_MagicRingBack.color = new Color(64.0f/255.0f, 235.0f/255.0f, 55.0f/255.0f);//wood
			m_MagicRingFront.color = new Color(64.0f/255.0f, 235.0f/255.0f, 55.0f/255.0f);//wood
		}
		else if(ieType == TGlobalEnum.ATTRIBUTE_TYPE.DARK)
		{
			m_MagicRingBack.color = new Color(178.0f/255.0f, 78.0f/255.0f, 241.0f/255.0f);//dark
			m_MagicRingFront.color = new Color(178.0f/255.0f, 78.0f/255.0f, 241.0f/255.0f);//dark
		}
		else if(ieType == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)
		{
			m_MagicRingBack.color = new Color(255.0f/255.0f, 238.0f/255.0f, 96.0f/255.0f);//light
			m_MagicRingFront.color = new Color(255.0f/255.0f, 238.0f/255.0f, 96.0f/255.0f);//light
		}

		// Size follows the role texture. A width of 200 gives a height of 240, so the scale is
		// 240/256, about 0.94, and the ring rises to y 240 in 0.5 s while both layers fade out.
		int height = (int)((float)iWidth * 1.2f);
		transform.localScale = new Vector3((float)height / 256.0f, (float)height / 256.0f, (float)height / 256.0f);
		TCoreTools.LocalPositionTo(transform, new Vector3(0.0f, (float)height, 0.0f), 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, Finish);
		TCoreTools.BlendingToZero(m_MagicRingBack, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
		TCoreTools.BlendingToZero(m_MagicRingFront, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
	}

	/// <summary>
	/// Runs when the rise tween ends.
	/// </summary>
	protected void Finish()
	{
		Destroy(gameObject);
	}
}
