// Attack path of a light trail: a straight beam from above left of the target to below right of it, each end jittered.
using UnityEngine;

public class TLightEffectRoute : TIEffectRoute
{
    private const float OFFSET_PERCENTAGE = 0.2f;

    private Camera m_Camera;
    private Vector3 m_CenterVP;
    private float m_GridSize;
    private Vector3 m_FromW;
    private Vector3 m_ToW;

    public void Initial(Camera iCam, Vector3 iCenterVP, float iGridSize)
    {
        m_Camera = iCam;
        m_CenterVP = iCenterVP;
        m_GridSize = iGridSize;

        Vector3 _FromVP = m_CenterVP;
        _FromVP.x -= m_GridSize;
        _FromVP.y += m_GridSize;
        _FromVP.x += m_GridSize * Random.Range(-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);
        _FromVP.y += m_GridSize * Random.Range(-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);

        Vector3 _ToVP = m_CenterVP;
        _ToVP.x += m_GridSize * 0.5f;
        _ToVP.y -= m_GridSize * 0.5f;
        _ToVP.x += m_GridSize * Random.Range(-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);
        _ToVP.y += m_GridSize * Random.Range(-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);

        m_FromW = m_Camera.ViewportToWorldPoint(_FromVP);
        m_ToW = m_Camera.ViewportToWorldPoint(_ToVP);
    }

    /// <param name="iT"> 0.0f ~ 1.0f </param>
    public Vector3 GetWorldPos(float iT)
    {
        return Vector3.Lerp(m_FromW, m_ToW, iT);
    }
}
