/*
 * Builds a curved effect path: Initial puts the start one grid above a viewport center and the end
 * one grid to its right, jitters each by up to 0.2 grid on both axes and converts them to world
 * space. GetWorldPos feeds these two points and two control points to TCoreTools.BezierCurve.
 */
using UnityEngine;

public class TWoodEffectRoute : TIEffectRoute {
	
	const float OFFSET_PERCENTAGE = 0.2f;
	
	Camera m_Camera;
	Vector3 m_CenterVP;
	float m_GridSize;
	#region
	Vector3 m_FromVP, m_ToVP;
	Vector3 m_FromW, m_ToW;
	#endregion
	
	#region Bezier
	Vector3 m_ControlPoint1;
	Vector3 m_ControlPoint2;
	#endregion
	
	#region
	public TWoodEffectRoute() {
		
	}
	#endregion
	
	#region
	public void Initial(Camera iCam, Vector3 iCenterVP, float iGridSize) {
		m_Camera = iCam;
		m_CenterVP = iCenterVP;
		m_GridSize = iGridSize;
		
		m_FromVP = m_CenterVP;
		m_FromVP.y += m_GridSize;
		float tOffestX = Random.Range (-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);
		float tOffsetY = Random.Range (-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);;
		m_FromVP.x += m_GridSize * tOffestX;
		m_FromVP.y += m_GridSize * tOffsetY;
		
		m_ToVP = m_CenterVP;
		m_ToVP.x += m_GridSize;
		tOffestX = Random.Range (-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);
		tOffsetY = Random.Range (-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);;
		m_ToVP.x += m_GridSize * tOffestX;
		m_ToVP.y += m_GridSize * tOffsetY;
		
		m_FromW = m_Camera.ViewportToWorldPoint (m_FromVP);
		m_ToW = m_Camera.ViewportToWorldPoint (m_ToVP);
		
		//Pre top left point
		Vector3 tL = m_ToW - m_FromW;
		// Both control points share one offset: the first is a chord length from the start toward
		// (-1,-0.2), and the second is the first plus the chord, the same offset from the end.
		Vector3 tDir = new Vector3 (-1f, -0.2f, 0f);
		m_ControlPoint1 = m_FromW + (tDir.normalized * tL.magnitude);
		m_ControlPoint2 = m_ControlPoint1 + (tL.normalized * tL.magnitude);
	}
	#endregion
	
	#region TIEffectRoute
	
	/**
	 * Get World Position
	 * 
	 * @param iT 0.0 ~ 1.0
	 */
	public Vector3 GetWorldPos (float iT) {
		return TCoreTools.BezierCurve(m_FromW, m_ControlPoint1, m_ControlPoint2, m_ToW, iT);
	}
	#endregion
}
