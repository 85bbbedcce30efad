/*
 * Moves a background cloud left at a random speed between m_Speed and twice that. Once it is fully
 * past the left edge, it jumps to the right edge and picks a new speed.
 */
using System;
using UnityEngine;

public class TBGCloud : MonoBehaviour
{
	public UISprite m_Sprite;

	public float m_Speed;

	protected float m_HalfWidth;

	protected float m_CurrentSpeed;

	protected float m_MaxWidth;

	protected Transform m_Trans;

	private void Start()
	{
		if ((float)this.m_Sprite.width < (float)this.m_Sprite.height)
		{
			// Uses half of the sprite's larger side, with integer division, so a 201×100 sprite
			// gives 100.
			this.m_HalfWidth = (float)(this.m_Sprite.height / 2);
		}
		else
		{
			this.m_HalfWidth = (float)(this.m_Sprite.width / 2);
		}
		this.m_CurrentSpeed = UnityEngine.Random.Range(this.m_Speed, this.m_Speed * 2f);
		// Uses half the wider of the screen and the target resolution. A 1280-wide screen with a
		// 960 target and a half-size of 100 wraps below −740 to +740.
		this.m_MaxWidth = Mathf.Max((float)Screen.width, TSystem.Instance.m_TargetResolution.x) / 2f;
		this.m_Trans = base.transform;
	}

	private void Update()
	{
		if (this.m_Trans.localPosition.x < -(this.m_MaxWidth + this.m_HalfWidth))
		{
			this.m_Trans.localPosition = new Vector3(this.m_MaxWidth + this.m_HalfWidth, this.m_Trans.localPosition.y, this.m_Trans.localPosition.z);
			this.m_CurrentSpeed = UnityEngine.Random.Range(this.m_Speed, this.m_Speed * 2f);
		}
		this.m_Trans.localPosition += new Vector3(-this.m_CurrentSpeed * Time.deltaTime, 0f, 0f);
	}
}
