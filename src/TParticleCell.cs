/*
 * Drives one pooled particle owned by a TParticleEmitter through Hide, Ready and Show states. Init
 * hides it and hands it back to the emitter, and SetToReady arms it with a start delay, a
 * lifetime, an initial velocity and an acceleration. While shown, Update interpolates color and
 * scale from keyframe arrays by elapsed life. It then either rotates it around the emitter's
 * circle, walks it along the emitter's polygon vertices or integrates velocity with force, gravity
 * and drag. When life runs out it deactivates itself and calls the emitter's OnParticleHide again.
 */
using UnityEngine;


public class TParticleCell : MonoBehaviour
{
    /// <summary>
    /// Hide is inactive and waiting in the pool, Ready waits out m_StartTime, and Show is moving
    /// and animating.
    /// </summary>
    public enum State
    {
        Hide = 0,
        Ready = 1,
        Show = 2,
    }

    public enum ForwardMode
    {
        UseRandom = 0,              //自定义方向
        Center = 1,                 //向中心缩减
        Scatter = 2,                //向四周散开
        Clockwise = 3,              //顺时针
        Anticlockwise = 4,          //逆时针
    }

    //加强
    public enum ForceMode
    {       
        Directional = 0,            //方向
        Point = 1,                  //力场
    }

    //关键关
    [System.Serializable]
    public class TScaleKeyFrame
    {
        /// <summary>
        /// Compared against elapsed life divided by the lifetime, so keys are expected in ascending
        /// order from 0 to 1.
        /// </summary>
        public float m_KeyFrame;
        public Vector3 m_Scale;
    }
    [System.Serializable]
    public class TColorKeyFrame
    {
        public float m_KeyFrame;
        public Color m_Color;
    }
   

    private State m_State;                                                      //状态
    public ForwardMode m_ForwardMode;                                           //向前飞散方式
    public float m_StartTime;                                                   //起始时间

    /// <summary>
    /// Nominal lifetime in seconds; each SetToReady scales it by a random 0.9 to 1.1 into
    /// m_RealMaxLiftTime.
    /// </summary>
    public float m_MaxLiftTime = 3;                                             //成长时间
    private float m_RealMaxLiftTime;                                            //真成长时间
    public float m_LifeTime;                                                    //生命
    
    public float m_Speed = 50;                                                  //速度
    /// <summary>
    /// Applied per frame in the free-motion branch; the circle and polygon modes never read it.
    /// </summary>
    private Vector3 m_Velocity = new Vector3(0, 0, 0);                          //随机方向  
    /// <summary>
    /// Multiplies the velocity once per frame, so 1 keeps it and 0.9 shrinks it by a tenth each
    /// frame.
    /// </summary>
    public float m_Drag = 1.0f;                                                 //阻力

    public bool m_UseGravity;                                                   //使用重力
    public ForceMode m_ForceMode;                                               //加速度方式;
    public Vector3 m_ForcePos = new Vector3(0, 0, 0);                           //力场位置
    public float m_ForceRandomRange = 0.0f;                                     //力场随机范围
    /// <summary>
    /// Directional mode uses it as a direction vector, and Point mode uses it as the attraction
    /// point with a random offset added.
    /// </summary>
    private Vector3 m_RealForcePos = Vector3.zero;                              //真实力场位置
    public float m_ForceValue = 9.8f;                                          //力值
    public Vector3 m_Acceler = new Vector3(0, 0, 0);                            //加速度

    public Vector3 m_StartVector = new Vector3(0, 0, 0);                        //初始方向
    public Vector3 m_VectorRange = new Vector3(0, 0, 0);                        //方向随机范围           

    /// <summary>
    /// Index of the emitter polygon vertex the particle is currently heading for in the clockwise
    /// and anticlockwise modes.
    /// </summary>
    private int m_VertexIndex;                                                  //顶点编号
    private TParticleEmitter m_Emitter;                                         //父亲发射器

    public TScaleKeyFrame[] m_ScaleKeyList;
    public TColorKeyFrame[] m_ColorKeyList;

    protected Renderer m_Renderer;


    void Awake()
    {
        m_Renderer = gameObject.GetComponent<Renderer>();
    }

    /// <summary>
    /// Must run before SetToReady or SetStartIndex, because both read m_Emitter through the polygon
    /// or the emitter list.
    /// </summary>
    public void Init(TParticleEmitter iEmitter)
    {
        m_Emitter = iEmitter;

        gameObject.SetActive(false);
        m_State = State.Hide;

        // Reports the particle as free so the emitter can queue it for reuse.
        m_Emitter.OnParticleHide(this);
    }


    void Update()
    {
        if (m_State == State.Hide)
        {
            
        }
        else if (m_State == State.Ready)
        {
            // Ready counts up to m_StartTime, then resets the counter so that Show measures life
            // from zero.
            m_LifeTime += Time.deltaTime;
            if (m_LifeTime > m_StartTime)
            {
                m_LifeTime = 0.0f;
                m_State = State.Show;
            }
        }
        else if (m_State == State.Show)        
        {
            // After expiry the counter is zero, so the rest of this frame still runs once with a
            // rate of 0.
            m_LifeTime += Time.deltaTime;
            if (m_LifeTime > m_RealMaxLiftTime)
            {
                m_LifeTime = 0;

                gameObject.SetActive(false);
                m_State = State.Hide;

                m_Emitter.OnParticleHide(this);
            }

            //设置颜色
            float rate = m_LifeTime / m_RealMaxLiftTime;
            // Finds the first key past the current rate and lerps from the key before it. With
            // keys at 0, 0.5 and 1 and a rate of 0.75, i is 2 and localRate is (0.75-0.5)/0.5 =
            // 0.5. At or past the last key nothing is set, so the last color applied stays.
            for (int i = 1; i < m_ColorKeyList.Length; i++)
            {
                if (rate < m_ColorKeyList[i].m_KeyFrame)
                {
                    float localRate = (rate - m_ColorKeyList[i - 1].m_KeyFrame) / (m_ColorKeyList[i].m_KeyFrame - m_ColorKeyList[i - 1].m_KeyFrame);
                    Color color = Color.Lerp(m_ColorKeyList[i - 1].m_Color, m_ColorKeyList[i].m_Color, localRate);
                    SetColor(color);
                    break;
                }
            }

            //设置缩放
            for (int i = 1; i < m_ScaleKeyList.Length; i++)
            {
                if (rate < m_ScaleKeyList[i].m_KeyFrame)
                {
                    float localRate = (rate - m_ScaleKeyList[i - 1].m_KeyFrame) / (m_ScaleKeyList[i].m_KeyFrame - m_ScaleKeyList[i - 1].m_KeyFrame);
                    Vector3 scale = Vector3.Lerp(m_ScaleKeyList[i - 1].m_Scale, m_ScaleKeyList[i].m_Scale, localRate);
                    SetScale(scale);
                    break;
                }
            }

            //——————向顺逆时针运动的控制————————
            if (m_ForwardMode == ForwardMode.Clockwise || m_ForwardMode == ForwardMode.Anticlockwise)
            {
                // On a circular emitter the particle orbits the local origin about z instead of
                // following the polygon.
                if (m_Emitter.m_FrameShap == TParticleEmitter.FrameShap.Circle)
                {
                    // Converts this frame's arc length into degrees on a circle of circumference
                    // BorderWidth·π. With speed 50, dt 0.02 and width 100, the result is
                    // 360·1/314.16 ≈ 1.15 degrees.
                    float value = (360 * m_Speed * Time.deltaTime) / (m_Emitter.m_BorderWidth * Mathf.PI);

                    if (m_ForwardMode == ForwardMode.Clockwise)
                    {
                        // A negative z angle gives clockwise motion in Unity's left-handed view
                        // and a positive one anticlockwise.
                        transform.localPosition = Quaternion.Euler(0, 0, -1 * value) * transform.localPosition;
                    }
                    else if (m_ForwardMode == ForwardMode.Anticlockwise)
                    {
                        transform.localPosition = Quaternion.Euler(0, 0, value) * transform.localPosition;
                    }

                    // Returning here keeps the polygon walk and the force integration below from
                    // moving it again.
                    return;
                }
            }


            //——————向正方形运动的控制————————
            if (m_ForwardMode == ForwardMode.Clockwise || m_ForwardMode == ForwardMode.Anticlockwise)
            {
                Vector3 from = transform.localPosition;
                Vector3 to = m_Emitter.m_Polygon.m_VertexList[m_VertexIndex];

                // If the pre-move distance to the vertex was under one step, the index advances
                // through the polygon's next-plus or next-minus lookup, so the next frame heads
                // for the following corner.
                transform.localPosition = Vector3.MoveTowards(from, to, m_Speed * Time.deltaTime);

                //距离
                if ((from - to).sqrMagnitude < (m_Speed * Time.deltaTime) * (m_Speed * Time.deltaTime))
                {
                    if (m_ForwardMode == ForwardMode.Clockwise)
                    {
                        m_VertexIndex = m_Emitter.m_Polygon.GetNextPlusIndex(m_VertexIndex);
                    }
                    else if (m_ForwardMode == ForwardMode.Anticlockwise)
                    {
                        m_VertexIndex = m_Emitter.m_Polygon.GetNextMinusIndex(m_VertexIndex);
                    }
                }

                return;
            }

            //加速度
            if (m_ForceMode == ForceMode.Point)
            {
                //方向
                Vector3 dir = m_RealForcePos - transform.localPosition;
                // Point force is re-aimed every frame toward the fixed m_RealForcePos with
                // magnitude m_ForceValue.
                m_Acceler = dir.normalized * m_ForceValue;
            }

            //速度
            if (m_UseGravity)
            {
                // Gravity, acceleration and drag change velocity per frame, not per second; only
                // the position step below is scaled by deltaTime.
                m_Velocity += new Vector3(0, -9.8f, 0);
            }

            m_Velocity += m_Acceler;            
            m_Velocity = m_Velocity * m_Drag;

            transform.localPosition += Time.deltaTime * m_Velocity;
        }
    }

    //向指定线方向发射
    public void SetStartIndex(int iLineIndex)
    {
        // Chooses the first target vertex for a start on line iLineIndex; other modes leave
        // m_VertexIndex unchanged.
        if (m_ForwardMode == ForwardMode.Clockwise)
        {
           m_VertexIndex = m_Emitter.m_Polygon.GetLinePlusIndex(iLineIndex);
        }
        else if (m_ForwardMode == ForwardMode.Anticlockwise)
        {
            m_VertexIndex = m_Emitter.m_Polygon.GetLineMinusIndex(iLineIndex);
        }            
    }

    //设置隐藏
    public void SetToHide()
    {
        // Unlike the expiry in Update and Init, this does not call OnParticleHide.
        m_State = State.Hide;

        gameObject.SetActive(false);
    }

    public void SetToReady(float iStartTime)
    {
        // m_ColorKeyList must hold at least one key, since index 0 is read unconditionally.
        m_StartTime = iStartTime;
        //初始颜色
        SetColor(m_ColorKeyList[0].m_Color);

        //初始速度
        m_RealMaxLiftTime = m_MaxLiftTime * Random.Range(0.9f, 1.1f);
                
        // Center and Scatter use the direction of the particle's own local position, so they
        // assume it was placed away from the origin; at the origin the normalized vector is zero
        // and the particle starts still.
        if (m_ForwardMode == ForwardMode.UseRandom)             //自由飘
        {
            m_Velocity = GetRandomVector(m_StartVector, m_VectorRange) * m_Speed;
        }
        else if (m_ForwardMode == ForwardMode.Center)           //向中心缩小
        {
            //方向
            m_Velocity = (-1.0f) * transform.localPosition.normalized * m_Speed;
        }
        else if (m_ForwardMode == ForwardMode.Scatter)          //向四周散开
        {
            //方向            
            m_Velocity = transform.localPosition.normalized * m_Speed;            
        }

        if (m_ForceMode == ForceMode.Directional)                //方向
        {
            m_RealForcePos = m_ForcePos;
            // Constant acceleration, m_ForcePos scaled by m_ForceValue, so the direction vector's
            // length also scales the force.
            m_Acceler = m_RealForcePos * m_ForceValue;                  //加速度           
        }
        else if (m_ForceMode == ForceMode.Point)                      //力场
        {          
            // The random offset lies in the XY plane within m_ForceRandomRange of m_ForcePos.
            m_RealForcePos = m_ForcePos + GetRandomCircleAreaPosition(m_ForceRandomRange);   
        }
        
        m_State = State.Ready;

        // State is set to Ready before activation, so the first Update starts the delay count.
        gameObject.SetActive(true);
    }

    //设置颜色
    private void SetColor(Color iColor)
    {
       // A UIWidget component takes priority; the renderer's material color is used only without
       // one.
       UIWidget widget = gameObject.GetComponent<UIWidget>();
       if (widget != null)
       {
           widget.color = iColor;
       }
       else if (m_Renderer != null)
       {
           m_Renderer.material.color = iColor;
       }
    }

    //设置缩放
    private void SetScale(Vector3 iScale)
    {
        transform.localScale = iScale;
    } 

    #region things for Math Method

    /// <summary>
    /// 随机得到区域内的点
    /// </summary>
    /// <param name="iVector"></param>
    /// <param name="iVectorRange"></param>
    public static Vector3 GetRandomVector(Vector3 iVector, Vector3 iVectorRange)
    {
        // Each axis gets a uniform offset within ± its range around iVector before normalizing.
        float x = Random.Range(-1.0f * iVectorRange.x, iVectorRange.x);
        float y = Random.Range(-1.0f * iVectorRange.y, iVectorRange.y);
        float z = Random.Range(-1.0f * iVectorRange.z, iVectorRange.z);

        Vector3 vector = iVector + new Vector3(x, y, z);
        // A zero sum cannot be normalized into a direction, so a random unit vector is built by
        // rotating the x axis through three random angles.
        if (vector == Vector3.zero)
        {
            Quaternion quaternion = Quaternion.Euler(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));
            return quaternion * new Vector3(1, 0, 0);
        }

        return (iVector + new Vector3(x, y, z)).normalized;
    }

    /// <summary>
    /// 随机得到圆形区域内的随机值
    /// </summary>
    /// <param name="iDistance"></param>
    /// <returns></returns>
    public static Vector3 GetRandomCircleAreaPosition(float iDistance)
    {
        // A zero or negative radius returns no offset.
        if (iDistance <= 0.0f)
        {
            return Vector3.zero;
        }
        // Rotating the up vector by a random z angle gives a unit direction in the XY plane.
        Vector3 position = new Vector3(0.0f, 1.0f, 0.0f);
        Quaternion quaternion = Quaternion.Euler(0.0f, 0.0f, Random.Range(0.0f, 360.0f));
        position = quaternion * position;

        // Length is uniform in [0, iDistance], so points cluster toward the centre rather than
        // spreading evenly over the disc.
        return position * Random.Range(0.0f, iDistance);
    }
    #endregion
}
