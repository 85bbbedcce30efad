/*
 * Makes a GUITexture a screen button: each frame it tints by mouse hover and sends Callback to
 * Receiver on left click.
 */
using UnityEngine;

public class CFX_Demo_GTButton : MonoBehaviour
{
	public string Callback;
	public GameObject Receiver;

	public Color NormalColor = new Color32(128, 128, 128, 128);
	public Color HoverColor = new Color32(128, 128, 128, 128);

	private Rect CollisionRect;
	private bool Over;
	protected GUITexture m_GUITexture;

	void Awake ()
	{
		m_GUITexture = GetComponent<GUITexture>();

		if(m_GUITexture != null)
		{
			// Computed once, so the hit area won't follow later moves or resizes.
			CollisionRect = m_GUITexture.GetScreenRect(Camera.main);
		}
	}
	
	void Update ()
	{
		if(CollisionRect.Contains(Input.mousePosition))
		{
			if(m_GUITexture != null)
			{
				m_GUITexture.color = HoverColor;
			}

			if(Input.GetMouseButtonDown (0))
			{
				OnClick();
			}
		}
		
		//unhover
		else if(m_GUITexture != null)
		{
			m_GUITexture.color = NormalColor;
		}
	}
	
	void OnClick ()
	{
		// Invokes the method named Callback on Receiver's components.
		Receiver.SendMessage (Callback);
	}
}
