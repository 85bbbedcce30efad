/*
 * Makes a GUITexture a two-state screen toggle that tracks mouse hover, flips State and sends
 * Callback to Receiver on left click, then redraws via UpdateTexture each frame.
 */
using UnityEngine;

public class CFX_Demo_GTToggle : MonoBehaviour
{
	public Texture Normal, Hover;
	public Color NormalColor = new Color32(128, 128, 128, 128);
	public Color DisabledColor = new Color32(128, 128, 128, 48);
	public string Callback;
	public GameObject Receiver;
	public bool State = true;

	private Rect CollisionRect;
	private bool Over;
	private GUIText Label;
	protected GUITexture m_GUITexture;

	void Awake ()
	{
		m_GUITexture = GetComponent<GUITexture>();

		if(m_GUITexture != null)
		{
			CollisionRect = m_GUITexture.GetScreenRect(Camera.main);
		}

		Label = GetComponentInChildren<GUIText>();

		// Applies the starting State at once.
		UpdateTexture();
	}
	
	void Update ()
	{
		//hover
		if(CollisionRect.Contains(Input.mousePosition))
		{
			Over = true;

			if(Input.GetMouseButtonDown (0))
			{
				OnClick();
			}
		}
		//unhover
		else
		{
			Over = false;

			if(m_GUITexture != null)
			{
				// Overwritten by UpdateTexture later this frame.
				m_GUITexture.color = NormalColor;
			}
		}

		UpdateTexture();
	}

	void OnClick ()
	{
		// Flipped before sending, so a receiver reading State sees the new value.
		State = !State;
		Receiver.SendMessage (Callback);
	}

	void UpdateTexture()
	{
		Color color = State ? NormalColor : DisabledColor;

		if(m_GUITexture != null)
		{
			if(Over)
			{
				m_GUITexture.texture = Hover;
			}
			else
			{
				m_GUITexture.texture = Normal;
			}
			
			m_GUITexture.color = color;
		}

		if(Label !=  null)
		{
			// Brightens the label: 128/255 grey times 1.75 gives about 0.88 per channel.
			Label.color = color * 1.75f;
		}
	}
}
