/*
 * Slides a role texture in with a color fade. FadeIn tints it with m_FadeInColor and moves the
 * transform to m_FadeInPos over 0.5 s, while the tint turns to (0.5, 0.5, 0) over 0.25 s. Step2
 * then moves it to the origin over 1 s. ExecuteInEditMode lets the script run in the editor as
 * well.
 */
using UnityEngine;

using Holoville.HOTween;

[ExecuteInEditMode()]
public class TSkillTriggerRole : MonoBehaviour {

	//================================================================================
	//    Variable
	//================================================================================
	public UITexture	m_Texture;
	public Material		m_Material;
	public float		m_DirectionX;
	public float		m_DirectionY;
	
	public Vector3		m_FadeInPos				= new Vector3(200, 0, 0);
	public Color		m_FadeInColor			= new Color(200f / 255, 0.5f, 000f / 255, 255f / 255);
	
	//================================================================================
	//    Unity Interface
	//================================================================================
	void Start () {
	}
	
	void Update () {
	}

	//================================================================================
	//    Interface
	//================================================================================
	public void FadeIn () {
		m_Texture.color		= m_FadeInColor;
		// Step2 starts from this tween's completion callback, not at once.
		TCoreTools.LocalPositionTo(transform, m_FadeInPos, 0.5f, EaseType.EaseOutBack, 0.0f, 1, true, Step2, null, false, false);
		TCoreTools.ColorTo(m_Texture, new Color(0.5f, 0.5f, 000f / 255, 255f / 255), 0.25f, EaseType.EaseOutSine, 0.0f, 1, true, null, null, false, false);
	}
	
	public void Step2 () {
		TCoreTools.LocalPositionTo(transform, Vector3.zero, 1.0f, EaseType.EaseOutBack, 0.0f, 1, true, Step2, null, false, false);
	}
}
