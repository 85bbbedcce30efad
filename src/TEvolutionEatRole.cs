/*
 * Shows one consumed role's head icon and flies it into the evolution scene. Initial fills the
 * icon and shows it at four times size at its stored start spot. Play moves it to (0,100) while
 * shrinking it to normal size. Finish then hides it and tells the effect to play its holy light.
 */
using UnityEngine;

public class TEvolutionEatRole : MonoBehaviour	
{
	public UISprite m_HeadFrame;
	public UISprite m_HeadPic;

	protected Vector3 m_Pos;

	void Awake()
	{
		gameObject.SetActive(false);
		m_Pos = transform.localPosition;
	}

	public void Initial(TRoleDataCenter.TRoleData iRoleData)
	{
		if(null == iRoleData)
		{
			return;
		}

		gameObject.SetActive(true);
		m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(iRoleData.Property1);

		UIAtlas atlas = TGameInitial.GetHeadAtlas(iRoleData.Rare );
		if(atlas != null)
			m_HeadPic.atlas = atlas;
		
		m_HeadPic.spriteName = iRoleData.DataID;

		transform.localScale = Vector3.one * 4.0f;
		transform.localPosition = m_Pos;
	}
	
	public void Play(float iWait)
	{
		// Slots that Initial left hidden start no tween and so never call Finish.
		if(!gameObject.activeSelf)
		{
			return;
		}
		TCoreTools.LocalPositionTo(transform, new Vector3(0.0f, 100.0f, 0.0f), 0.5f, Holoville.HOTween.EaseType.EaseOutSine, iWait, 1, true, Finish);
		TCoreTools.LocalScaleTo(transform, Vector3.one, 0.5f, Holoville.HOTween.EaseType.EaseOutSine, iWait, 1, true);

		TAudioManager.Instance.PlaySound( "SE02003", 1 );
	}

	protected void Finish()
	{
		TEvolutionEffect.Instance.PlayHolyLight();
		gameObject.SetActive(false);
	}
}
