/*
 * Places a highlight frame and four box-collider strips around it, so input is open only inside
 * the frame's rectangle. Both Resize overloads show the object, move it and size the frame. They
 * then widen the top and bottom strips to the frame width and push all four strips out by half the
 * frame's height or width. One overload takes an explicit position and size; the other copies a
 * tagged sprite's size and summed position.
 */
using UnityEngine;
using Holoville.HOTween;

public class TTutorialButtonFrame : MonoBehaviour
{
	public UIWidget			m_Frame					= null;
	public BoxCollider		m_CollideTop			= null;
	public BoxCollider		m_CollideDown			= null;
	public BoxCollider		m_CollideLeft			= null;
	public BoxCollider		m_CollideRight			= null;

	private void Awake()
	{
		gameObject.SetActive(false);
	}

	public void Resize( Vector3 iPosition, Vector2 iSize )
	{
		gameObject.SetActive(true);
		transform.localPosition = iPosition;
		m_Frame.width = (int)iSize.x;
		m_Frame.height = (int)iSize.y;

		//크기를 변경하려는 값과 Collider 값들을 맞춘다.
		UIWidget iWidget = m_CollideTop.GetComponent<UIWidget>();
		if( iWidget != null )
		{
			// Only the strip's widget gets the extra pixel; the collider itself is set to exactly
			// the frame width.
			iWidget.width = (int)iSize.x + 1;
		}
		m_CollideTop.size = new Vector3( iSize.x, m_CollideTop.size.y, m_CollideTop.size.z );
		// Example for 150 by 150: top strip at y 715, bottom at y -715, left at x -435, right at x
		// 435.
		m_CollideTop.transform.localPosition = new Vector3( 0.0f, 640.0f + (iSize.y / 2.0f), 0.0f );

		iWidget = m_CollideDown.GetComponent<UIWidget>();
		if( iWidget != null )
		{
			iWidget.width = (int)iSize.x + 1;
		}
		m_CollideDown.size = new Vector3( iSize.x, m_CollideDown.size.y, m_CollideDown.size.z );
		m_CollideDown.transform.localPosition = new Vector3( 0.0f, -640.0f - (iSize.y / 2.0f), 0.0f );

		// The side strips keep their collider size; only their positions follow the frame width.
		m_CollideLeft.transform.localPosition = new Vector3( -360.0f - (iSize.x / 2.0f),  0.0f, 0.0f );
		m_CollideRight.transform.localPosition = new Vector3( 360.0f + (iSize.x / 2.0f), 0.0f, 0.0f );
	}

	public void Resize( string iTagName )
	{
		GameObject iGameObject = GameObject.FindGameObjectWithTag( iTagName );
		if( iGameObject == null )
		{
			// With no tagged object or no sprite, the frame keeps its previous placement and
			// visibility.
			return;
		}

		UISprite iSprite = iGameObject.GetComponent<UISprite>();
		if( iSprite == null )
		{
			return;
		}

		gameObject.SetActive(true);
		transform.localPosition = Position( iGameObject.transform );
		m_Frame.width = iSprite.width;
		m_Frame.height = iSprite.height;

		//크기를 변경하려는 값과 Collider 값들을 맞춘다.
		UIWidget iWidget = m_CollideTop.GetComponent<UIWidget>();
		if( iWidget != null )
		{
			iWidget.width = iSprite.width + 1;
		}
		m_CollideTop.size = new Vector3( iSprite.width, m_CollideTop.size.y, m_CollideTop.size.z );
		// Integer division: an odd height such as 121 gives 60, unlike the float halves in the
		// other overload.
		m_CollideTop.transform.localPosition = new Vector3( 0.0f, 640.0f + (iSprite.height / 2), 0.0f );

		iWidget = m_CollideDown.GetComponent<UIWidget>();
		if( iWidget != null )
		{
			iWidget.width = iSprite.width + 1;
		}
		m_CollideDown.size = new Vector3( iSprite.width, m_CollideDown.size.y, m_CollideDown.size.z );
		m_CollideDown.transform.localPosition = new Vector3( 0.0f, -640.0f - (iSprite.height / 2), 0.0f );

		m_CollideLeft.transform.localPosition = new Vector3( -360.0f - (iSprite.width / 2),  0.0f, 0.0f );
		m_CollideRight.transform.localPosition = new Vector3( 360.0f + (iSprite.width / 2), 0.0f, 0.0f );
	}

	/// <summary>
	/// Adds local positions up the parent chain and ignores rotation and scale. Example: (10,0,0)
	/// under a parent at (5,5,0) under a root at the origin gives (15,5,0).
	/// </summary>
	protected Vector3 Position( Transform iObj )
	{
		if( iObj == null )
		{
			return Vector3.zero;
		}

		Vector3 iPos = iObj.transform.localPosition + Position( iObj.parent );
		return iPos;
	}
}
