// Attack path of a fire trail: rises straight up through the target from half a grid below it, with a random sideways shift.
using UnityEngine;

public class TFireEffectRoute : TIEffectRoute
{
    private const float OFFSET_PERCENTAGE = 0.5f;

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

        m_CenterVP.x += m_GridSize * Random.Range(-OFFSET_PERCENTAGE, OFFSET_PERCENTAGE);

        Vector3 _FromVP = m_CenterVP;
        _FromVP.y -= m_GridSize * 0.5f;
        Vector3 _ToVP = m_CenterVP;
        _ToVP.y += m_GridSize;

        m_FromW = m_Camera.ViewportToWorldPoint(_FromVP);
        m_ToW = m_Camera.ViewportToWorldPoint(_ToVP);
    }

    /// <param name="iT"> 0.0f ~ 1.0f </param>
    public Vector3 GetWorldPos(float iT)
    {
        return Vector3.Lerp(m_FromW, m_ToW, iT);
    }
}
