/*
 * Builds a radial shine from each configured sprite by cloning it evenly around a circle, then
 * fades and scales those sprites in with tweens and spins them every frame. Start fills each
 * sprite list once, and both Update and PlayAlpha only work on sprites already in those lists.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class TShineEffect : MonoBehaviour
{
	[System.Serializable]
	public class TShine
	{
		public UISprite m_Sprite; // 放射線スプライト。
		public int m_SplitCount; // 分割数。
		public bool m_IsRotate; // 回転するか。
		public float m_RoateSpeed; // 回転速度。
		public bool m_IsAlpha; // 透明度変更するか。
		public float m_AlphaBlendingTime; // 透明度の変更時間。
		public bool m_IsScaleUp; // 大きさを変更するか。
		public float m_ScaleUpBlendingTime; // 大きさを変更する時間。
		public List<UISprite> m_SpriteList = new List<UISprite>();
	}
	
	public TShine[] m_ShineArray;

	public bool m_IsShine;
	
	void Start()
	{
		foreach ( TShine TShine in m_ShineArray )
		{
			// The full circle is split evenly, for example 8 splits gives 45 degrees between rays.
			float Angle = 360f / TShine.m_SplitCount;

			// 分割数分スプライトを配置。
			TShine.m_SpriteList.Add( TShine.m_Sprite );
			// The original sprite is the first ray, so only SplitCount - 1 clones are made; with 8
			// splits they sit at 45, 90 … 315 degrees.
			for ( int i = 0; i < TShine.m_SplitCount - 1 ; i ++ )
			{
				GameObject Object = Instantiate( TShine.m_Sprite.gameObject, 
												 Vector3.zero, Quaternion.identity ) as GameObject;
				Object.transform.parent = gameObject.transform;
				Object.transform.localRotation = Quaternion.Euler( 0, 0, Angle * i + Angle );
				Object.transform.localPosition = TShine.m_Sprite.transform.localPosition;
				Object.transform.localScale = Vector3.one;
				TShine.m_SpriteList.Add( Object.GetComponent<UISprite>() );
			}
		}

		// 光る。
		if ( m_IsShine )
		{
			PlayAlpha();
		}
		
		// 光らないなら表示しない。
		else
		{
			gameObject.SetActive( false );
		}

		// Disabling the component stops Update from rotating rays while hidden; Shine turns it
		// back on.
		enabled = m_IsShine;
	}

	void Update()
	{
		foreach ( TShine TShine in m_ShineArray )
		{
			foreach ( UISprite Sprite in TShine.m_SpriteList )
			{ 
				// 回転。
				if ( TShine.m_IsRotate )
				{
					// Speed is in degrees per second, scaled by frame time.
					Sprite.transform.Rotate( 0, 0, TShine.m_RoateSpeed * Time.deltaTime );
				}
			}
		}
	}

	// 光らせる。
	public void Shine()
	{
		gameObject.SetActive( true );
		PlayAlpha();
		
		// 光らせる。
		m_IsShine = true;
		enabled = m_IsShine;
	}

	// 演出再生。
	protected void PlayAlpha()
	{
		foreach ( TShine TShine in m_ShineArray )
		{
			foreach ( UISprite Sprite in TShine.m_SpriteList )
			{ 
				// 透明度変更。
				if ( TShine.m_IsAlpha )
				{
					// Alpha is reset to zero on each replay so the fade always starts from
					// transparent, and the colour is forced to white.
					Sprite.color = new Color( 1f, 1f, 1f, 0f );
					TweenParms Parameter = new TweenParms();
					Parameter.AutoKill( true );
					Parameter.Prop( "color", new Color( 1f, 1f, 1f, 1f ) );
					Parameter.Ease( EaseType.EaseOutSine );
					HOTween.To( Sprite, TShine.m_AlphaBlendingTime, Parameter );
				}

				// 大きさを変更。
				if ( TShine.m_IsScaleUp )
				{
					// The scale starts from zero so each replay grows the ray back to full size.
					Sprite.transform.localScale = Vector3.zero;
					TCoreTools.LocalScaleTo( Sprite.transform, new Vector3( 1f, 1f, 1f ), TShine.m_ScaleUpBlendingTime, 
											 EaseType.EaseOutSine, 0f, 1, true, null, null, false, false );
				}
			}
		}
	}
}
