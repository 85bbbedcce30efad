/*
 * Moves a spawned copy of a prefab along a parabola from this object to a target point. Launch
 * derives horizontal and vertical launch speeds from m_Speed. It then solves for the gravity that
 * brings the arc to the target's height after the flight time. Update places the copy each frame
 * from the time elapsed since launch.
 */
using UnityEngine;

public class TProjectileMotion : MonoBehaviour
{
    public Transform m_Target;
    public GameObject m_FireBall;

    public float m_Speed = 10;

    protected float m_VX;
    protected float m_VY;
    protected float m_T;
    protected float m_G;
    protected Vector3 m_Dir;
    protected float m_Dist;
    protected bool m_IsLaunch = false;
    protected GameObject m_FireBallInstance = null;
    protected float m_Time;
    protected Vector3 m_FirePosition;

    private void Update()
    {
        if (m_IsLaunch)
        {
            float lCurrentTime = Time.time - m_Time;
            float lNewLength = m_VX * lCurrentTime;
            // Height follows VY*t + 0.5*G*t*t, reaching dY when t equals m_T.
            float lNewHeight = m_VY * lCurrentTime + 0.5f * m_G * Mathf.Pow(lCurrentTime, 2);
            m_FireBallInstance.transform.position = m_FirePosition + new Vector3(lNewLength * m_Dir.x, lNewHeight, lNewLength * m_Dir.z);
        }
    }

    // 發射
    public void Launch(Transform iTarget, TCoreEnum.SPACE_TYPE iSpaceType = TCoreEnum.SPACE_TYPE.LOCAL)
    {
        if (iTarget == null)
        {
            return;
        }

        if (iSpaceType == TCoreEnum.SPACE_TYPE.LOCAL)
        {
            // Local space uses the target's localPosition, which Launch compares with this
            // object's world position.
            Launch(iTarget.localPosition);
        }
        else if (iSpaceType == TCoreEnum.SPACE_TYPE.WORLD)
        {
            Launch(iTarget.position);
        }
    }

    // 發射
    public void Launch(Vector3 iPosition)
    {
        // 求出彈道的發射方向和射出距離
        m_Dir = iPosition - transform.position;
        m_Dist = Mathf.Sqrt(m_Dir.x * m_Dir.x + m_Dir.z * m_Dir.z);
        m_Dir.Normalize();
        // After normalizing, y is replaced by 45 degrees in radians, about 0.785, which fixes the
        // vertical share of the launch speed.
        m_Dir.y = 45 * Mathf.Deg2Rad;

        // 求出初速度的三角函數關係，並求得到正確的三方向分量
        Vector3 v0 = m_Dir * m_Speed;
        m_VX = Mathf.Sqrt(v0.x * v0.x + v0.z * v0.z);
        m_VY = v0.y;


        // 空間運行時間
        m_T = m_Dist / m_VX;
        // 推算出重力
        float dY = iPosition.y - transform.position.y;
        // Solved from dY = VY*T + 0.5*G*T*T. Example: speed 10 and a target 10 units away at equal
        // height give VX 10, VY 7.85, T 1 and G -15.7.
        m_G = 2 * (dY - m_VY * m_T) / (m_T * m_T);

        if (m_FireBall != null)
        {
            m_FireBallInstance = Instantiate(m_FireBall, Vector3.zero, Quaternion.identity) as GameObject;
            m_FireBallInstance.transform.position = transform.position;
        }


        m_FirePosition = transform.position;
        m_Time = Time.time;
        m_IsLaunch = true;
    }
}
