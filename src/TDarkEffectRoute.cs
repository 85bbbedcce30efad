/*
 * Defines a three-segment polyline for an effect. Corner points are laid out in viewport
 * coordinates around a centre and converted to world space with the camera. The start is one grid
 * up-right of the centre, and the end is one grid left and half a grid down, each jittered by up
 * to 20% of the grid size. The two middle points are one grid along (-1,-0.5) normalized from the
 * start, then one grid to the right. GetWorldPos maps a fraction onto distance along the whole
 * path, so motion has constant speed across segments. Initial must run before GetWorldPos.
 */
using UnityEngine;

public class TDarkEffectRoute : TIEffectRoute
{
    private const float OFFSET_PERCENTAGE = 0.2f;
    private Camera m_Camera;
    private Vector3 m_CenterVP;
    private float m_GridSize;
    
    private Vector3 m_FromVP;
    private Vector3 m_ToVP;
    private Vector3 m_FromW;
    private Vector3 m_ToW;
    private Vector3 m_MidPoint1;
    private Vector3 m_MidPoint2;
    private float m_TotalDistance;
    private float m_Distance1;
    private float m_Distance2;
    private float m_Distance3;
    private Vector3 m_V1;
    private Vector3 m_V2;
    private Vector3 m_V3;

    /// <summary>
    /// 設定動畫所需要的數據
    /// </summary>
    /// <param name="iCam"> 攝影機物件 </param>
    /// <param name="iCenterVP"> 出發點的Viewport 座標 </param>
    /// <param name="iGridSize"> 格子的大小 </param>
    public void Initial( Camera iCam, Vector3 iCenterVP, float iGridSize )
    {
        m_Camera = iCam;
        m_CenterVP = iCenterVP;
        m_GridSize = iGridSize;

        m_FromVP = m_CenterVP;
        m_FromVP.x += m_GridSize;
        m_FromVP.y += m_GridSize;

        // The float Random.Range gives a value from -0.2 to 0.2, which is scaled by the grid size.
        float iXOffset = Random.Range( -OFFSET_PERCENTAGE, OFFSET_PERCENTAGE ); 
        float iYOffset = Random.Range( -OFFSET_PERCENTAGE, OFFSET_PERCENTAGE ); 
        m_FromVP.x += (m_GridSize * iXOffset);
        m_FromVP.y += (m_GridSize * iYOffset);

        
        m_ToVP = m_CenterVP;
        m_ToVP.x -= m_GridSize;
        m_ToVP.y -= (m_GridSize * 0.5f);
     
        iXOffset = Random.Range( -OFFSET_PERCENTAGE, OFFSET_PERCENTAGE ); 
        iYOffset = Random.Range( -OFFSET_PERCENTAGE, OFFSET_PERCENTAGE ); 
        m_ToVP.x += (m_GridSize * iXOffset);
        m_ToVP.y += (m_GridSize * iYOffset);

        m_FromW = m_Camera.ViewportToWorldPoint(m_FromVP);
        m_ToW = m_Camera.ViewportToWorldPoint(m_ToVP);

        // Middle points are stepped in viewport space and then converted. The segment lengths
        // below are measured in world space.
        m_V1 = new Vector3(-1, -0.5f, 0);
        m_V1.Normalize();
        Vector3 iMid1VP = m_FromVP + m_V1 * m_GridSize;
        m_MidPoint1 = m_Camera.ViewportToWorldPoint(iMid1VP);

        m_V2 = Vector3.right;
        Vector3 iMid2VP = iMid1VP + m_V2 * m_GridSize;
        m_MidPoint2 = m_Camera.ViewportToWorldPoint(iMid2VP);
        m_V3 = m_ToW - m_MidPoint2; 
        m_Distance3 = m_V3.magnitude;
        // Segment three's length is stored before its direction is normalized, so GetWorldPos can
        // walk m_V3 by distance.
        m_V3.Normalize();

        m_Distance1 = (m_MidPoint1 - m_FromW).magnitude;
        m_Distance2 = (m_MidPoint2 - m_MidPoint1).magnitude;

        m_TotalDistance = m_Distance1 + m_Distance2 + m_Distance3;
    }

    /// <summary>
    /// 取得世界座標的位置
    /// </summary>
    /// <param name="iT"> 0.0f ~ 1.0f </param>
    /// <returns> 世界座標位置 </returns>
    public Vector3 GetWorldPos( float iT )
    {
        
        // Converts the fraction to a distance and finds which segment holds it. For example, with
        // lengths 2, 1 and 3 (total 6), iT 0.4 gives 2.4, which falls in segment two at 0.4 past
        // m_MidPoint1.
        float iDistance = m_TotalDistance * iT;
        Vector3 iWorldPos = Vector3.zero;
        if( iDistance <= m_Distance1 )
        {
            iWorldPos = m_FromW + (m_MidPoint1 - m_FromW).normalized * iDistance;
        }
        else if( iDistance > m_Distance1 && iDistance <= m_Distance1 + m_Distance2 )
        {
            iWorldPos = m_MidPoint1 + (m_MidPoint2 - m_MidPoint1).normalized * (iDistance - m_Distance1);
        }
        else
        {
            // The last branch also catches iT above 1, which extends past m_ToW along m_V3.
            iWorldPos = m_MidPoint2 + m_V3 * (iDistance - m_Distance1 - m_Distance2);
        }
        

        return iWorldPos;
    }
}
