/*
 * Builds a straight vertical path for an effect near a viewport point. Initial shifts the center
 * sideways by up to half a grid, puts the start one grid above it and the end half a grid below,
 * and converts both to world space once; it must run before GetWorldPos interpolates linearly.
 */
using UnityEngine;

public class TWaterEffectRoute : TIEffectRoute
{
	
	Camera m_Camera;
	Vector3 m_CenterVP;
	float m_GridSize;
	#region
	Vector3 m_FromVP, m_ToVP;
	Vector3 m_FromW, m_ToW;
	#endregion
	
	#region
	public TWaterEffectRoute ()
	{
	
	}
	#endregion
	
	#region
	public void Initial (Camera iCam, Vector3 iCenterVP, float iGridSize)
	{
		
		m_Camera = iCam;
		m_CenterVP = iCenterVP;
		m_GridSize = iGridSize;
		
		float tOffsetPercentage = 0.5f;
		
		float tOffestX = Random.Range (-tOffsetPercentage, tOffsetPercentage);
		m_CenterVP.x = m_CenterVP.x + m_GridSize * tOffestX;
		
		m_FromVP = m_CenterVP;
		m_FromVP.y = m_FromVP.y + m_GridSize;
		
		m_ToVP = m_CenterVP;
		m_ToVP.y = m_ToVP.y - (m_GridSize * 0.5f);
		
		m_FromW = m_Camera.ViewportToWorldPoint (m_FromVP);
		m_ToW = m_Camera.ViewportToWorldPoint (m_ToVP);
	}
	#endregion
	
	#region TIEffectRoute
	
	/**
	 * Get World Position
	 * 
	 * @param iT 0.0 ~ 1.0
	 */
	public Vector3 GetWorldPos (float iT)
	{
		return Vector3.Lerp (m_FromW, m_ToW, iT);
	}
	#endregion
}
