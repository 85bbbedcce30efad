/*
 * Steers an object onto a target. Awake disables the component, and Fly picks a speed and a start
 * heading roughly opposite the target, then enables it. Each Update then blends the heading toward
 * the target over time, moves along it, turns one chosen local axis to face the heading and may
 * destroy the object on arrival or once it passes the target. All positions are compared as
 * localPosition values of both transforms.
 */
using UnityEngine;

public class TFlyToTarget : MonoBehaviour
{
    public enum ORIENT_TYPE
    {
        UP = 0,
        RIGHT = 1,
        FORWARD = 2,
        DOWN = 3,
        LEFT = 4,
        BACK = 5,
        MAX = 6,
    }

    public GameObject m_Target;                     //目标
    public ORIENT_TYPE e_OrientType;
    public float m_FlySpeed = 30.0f;
    public float m_RotateSpeed = 1.0f;
    public bool m_IsOrientDir = true;
    public bool m_IsAutoDestroy = true;
    public float m_DestroyMinDistance = 5.0f;

    /// <summary>
    /// Heading for this frame; mid-turn it is a lerp of two unit vectors, so it can be shorter than
    /// one.
    /// </summary>
    protected Vector3 m_Dir;                             //当前运行方向
    protected Vector3 m_InitialDir;                      //初始方向
    protected float m_CurrentFlySpeed;
    /// <summary>
    /// Turn progress from 0 to 1, used as the lerp factor between m_InitialDir and the current
    /// target direction.
    /// </summary>
    protected float m_CurrentRoateSpeed;
    protected Vector3 m_LastPosition;
    protected Transform m_MyTransform;
    protected Transform m_TargetTransform;

    
    void Awake()
    {
        m_MyTransform = this.transform;

        if (m_Target != null)
        {
            m_TargetTransform = m_Target.transform;
        }              
        // Stays off so Update does nothing until Fly has set the speed and start heading.
        this.enabled = false;
    }

    void Update()
    {
        if (m_Target == null)
        {
            return;
        }

        // Kept so AutoDestroy can tell whether this frame's step carried the object past the
        // target.
        m_LastPosition = m_MyTransform.localPosition;

        Vector3 targetDir = m_TargetTransform.localPosition - m_MyTransform.localPosition;
       
        // Progress ramps linearly, so the turn takes 1 / m_RotateSpeed seconds; the default 1.0
        // gives one second.
        m_CurrentRoateSpeed += m_RotateSpeed * Time.deltaTime;        
        m_CurrentRoateSpeed = Mathf.Min(m_CurrentRoateSpeed, 1.0f);

        //转向
        m_Dir = Vector3.Lerp(m_InitialDir, targetDir.normalized, m_CurrentRoateSpeed);

        //没有方向靠拢的时候 根据距离加速
        if (m_CurrentRoateSpeed >= 1.0f)
        {            
            // Once fully turned, the remaining distance is added to the speed, so a target 20
            // units away with speed 30 moves at 50 units per second.
            m_MyTransform.localPosition += m_Dir * Time.deltaTime * (m_CurrentFlySpeed + targetDir.magnitude);
        }
        else
        {
            m_MyTransform.localPosition += m_Dir * Time.deltaTime * m_CurrentFlySpeed;
        }
   

        Orient();
        AutoDestroy();
    }

    public void SetTarget(GameObject iTarget)
    {
        if (iTarget == null)
        {
            return;
        }
        m_Target = iTarget;
        m_TargetTransform = iTarget.transform;
    }

    //开始向目标飞去
    public void Fly()
    {
        if (m_Target == null)
        {
            return;
        }

        //运行速度
        float range = m_FlySpeed * 0.05f;
        // Speed varies by up to 5 percent; the default 30 gives a range of 1.5, so a value from
        // 28.5 to 31.5.
        m_CurrentFlySpeed = Random.Range(m_FlySpeed - range, m_FlySpeed + range);

        m_CurrentRoateSpeed = 0.0f;

        // The start heading is this target direction rotated 120 to 240 degrees about z, so the
        // object first flies away, then curves back.
        Vector3 dir =  m_TargetTransform.localPosition - m_MyTransform.localPosition;
        dir.Normalize();

        //直接反向运行
        m_InitialDir = Quaternion.Euler(0, 0, Random.Range(120.0f, 240.0f)) * dir;

        this.enabled = true;
    }

    //朝向
    protected void Orient()
    {
        if (!m_IsOrientDir)
        {
            return;
        }

        // DOWN, LEFT and BACK point the named axis against the heading by assigning the negated
        // heading to its opposite axis.
        switch (e_OrientType)
        {
            case ORIENT_TYPE.UP:
                this.transform.up = m_Dir;
                break;
            case ORIENT_TYPE.RIGHT:
                this.transform.right = m_Dir;
                break;
            case ORIENT_TYPE.FORWARD:
                this.transform.forward = m_Dir;
                break;
            case ORIENT_TYPE.DOWN:
                this.transform.up = -m_Dir;
                break;
            case ORIENT_TYPE.LEFT:
                this.transform.right = -m_Dir;
                break;
            case ORIENT_TYPE.BACK:
                this.transform.forward = -m_Dir;
                break;
        }
    }

    //飞到目标自动销毁
    protected void AutoDestroy()
    {
        if (!m_IsAutoDestroy)
        {
            return;
        }

        // Offset from the target after this frame's move; reaching m_DestroyMinDistance destroys
        // the object.
        Vector3 toTarget = m_MyTransform.localPosition - m_TargetTransform.localPosition;
        if (toTarget.magnitude <= m_DestroyMinDistance)
        {
            Destroy(this.gameObject);            
        }
        else
        {
            //点积判断
            Vector3 toTarget2 = m_LastPosition - m_TargetTransform.localPosition;

            // A dot product of zero or less means the offsets before and after the move point away
            // from each other, so the object stepped past the target in one frame.
            if (Vector3.Dot(toTarget.normalized, toTarget2.normalized) <= 0.0f)
            {
                Destroy(this.gameObject); 
            }
        }
    }
}
