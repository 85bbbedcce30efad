/*
 * Builds a ribbon mesh behind a moving object. Each LateUpdate splits the frame into small
 * substeps, moves the transform along the path between last and current pose, and records a point
 * per substep through Itterate. UpdateTrail then drops points older than m_Time, rebuilds two
 * vertices per point and fades colour and UV with age. m_Time eases toward m_DesiredTime, which
 * StartTrail, SetTime and FadeOut set to grow, resize or shrink the trail; when m_Time is not
 * positive the trail is cleared. The colour methods only change the material tint.
 */
using System.Collections.Generic;
using UnityEngine;

// Summary:
//      軌跡渲染器
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class TMeshTrail : MonoBehaviour
{
    private class TrailElement
    {
        public Vector3 m_Point;
        public Vector3 m_UpDir;
        public float m_Time;

        public TrailElement() { }
        public TrailElement(Vector3 p, float t)
        {
            m_Point = p;
            m_Time = t;
        }
    }

    public float m_Height = 2.0f;                            // 拖尾高度
    public float m_Time = 2.0f;                              // 拖尾時間
    public float m_MinDistance = 0.1f;                       // 點與點之間最小距離
    public bool m_AlwaysUp = false;                          // 總是向上
    /// <summary>
    /// Newest point first at index 0, oldest last; UpdateTrail trims from the end.
    /// </summary>
    List<TrailElement> m_ElementList = new List<TrailElement>();

    public float m_TimeTransitionSpeed = 1.0f;               // 淡出速度
    public float m_DesiredTime = 2.0f;                       // 期望拖尾時間

    public Color m_StartColor = Color.white;
    public Color m_EndColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);


    Vector3 m_Position;
    float m_Now;

    TrailElement m_CurrentSection;
    Matrix4x4 m_LocalSpaceTransform;

    Mesh m_Mesh;                                             // Mesh網格
    Vector3[] m_Vertices;                                    // 頂點
    Color[] m_Colors;                                        // 顏色
    Vector2[] m_UV;                                          // UV信息

    MeshRenderer m_MeshRenderer;
    Material m_TrailMaterial;

    // 物件運動平滑度剛好達到幀率形成的最低約束程度
    protected float m_TimeStep = 0.033f;
    protected float m_TimeRate;
    protected Vector3 m_LastEulerAngles = Vector3.zero;
    /// <summary>
    /// Pose from the previous frame, where each frame's interpolation starts; it begins at the
    /// origin unless SetStartPosition sets it.
    /// </summary>
    protected Vector3 m_LastPosition = Vector3.zero;
    protected Vector3 m_NowEulerAngles = Vector3.zero;
    protected Vector3 m_NowPosition = Vector3.zero;
    public bool m_IsGatherDeltaTimeAutomatically = true;
    protected float m_AnimationIncrement = 0.003f;
    /// <summary>
    /// Leftover substep time carried between frames so substeps keep a steady spacing.
    /// </summary>
    float m_TempTime;

    // 運行時繫結元件
    private void Awake()
    {
        MeshFilter mesh_filter = (MeshFilter)GetComponent(typeof(MeshFilter));
        m_Mesh = mesh_filter.mesh;
        m_MeshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        // Reading material gives this renderer its own material instance, so tint changes affect
        // only this trail.
        m_TrailMaterial = m_MeshRenderer.material;
        m_InitColor = m_TrailMaterial.GetColor("_TintColor");
        // The original tint is kept for SetInitColor, then the trail starts tinted with
        // m_EndColor.
        m_TrailMaterial.SetColor("_TintColor", m_EndColor);
    }

    // 每幀執行
    void LateUpdate()
    {
        if (m_IsGatherDeltaTimeAutomatically)
        {
            // Long frames are capped at 0.066 s; with automatic gathering off, m_TimeStep keeps
            // whatever value it was given.
            m_TimeStep = Mathf.Clamp(Time.deltaTime, 0, 0.066f);
        }

        // 只有物件在移動的時候才執行
        if (m_TimeStep > 0.0f)
        {
            // 物件運動平滑計算
            m_NowEulerAngles = transform.eulerAngles;
            m_NowPosition = transform.position;

            // 自動細分執行時間
            while (m_TempTime < m_TimeStep)
            {
                m_TempTime += m_AnimationIncrement;
                m_TimeRate = m_TempTime / m_TimeStep;
                transform.eulerAngles = new Vector3(Mathf.LerpAngle(m_LastEulerAngles.x, m_NowEulerAngles.x, m_TimeRate),
                                                   Mathf.LerpAngle(m_LastEulerAngles.y, m_NowEulerAngles.y, m_TimeRate),
                                                   Mathf.LerpAngle(m_LastEulerAngles.z, m_NowEulerAngles.z, m_TimeRate));
                transform.position = Vector3.Lerp(m_LastPosition, m_NowPosition, m_TimeRate);

                if (m_Time > 0.0f)
                {
                    // Each point is stamped with the time of its substep inside the frame, not the
                    // frame time.
                    Itterate(Time.time - m_TimeStep + m_TempTime);
                }
                else
                {
                    // Clear the trail if there is no time (Clear trail):
                    ClearTrail();
                }
            }

            m_TempTime -= m_TimeStep;
            // Restores the real pose after the substeps moved the transform.
            transform.position = m_NowPosition;
            transform.eulerAngles = m_NowEulerAngles;

            m_LastPosition = m_NowPosition;
            m_LastEulerAngles = m_NowEulerAngles;

            UpdateTrail(Time.time, m_TimeStep);
        }
    }

    // 開始拖尾
    public void StartTrail(float timeToTweenTo, float fadeInTime)
    {
        // 設置期望拖尾時間
        m_DesiredTime = timeToTweenTo;

        // 漸變時間
        if (m_Time != m_DesiredTime)
        {
            // Example: m_Time 0, desired 2 and fadeInTime 0.5 give a speed of 4 per second.
            m_TimeTransitionSpeed = Mathf.Abs(m_DesiredTime - m_Time) / fadeInTime;
        }

        // 設置為實際拖尾時間
        if (m_Time <= 0)
        {
            // A small positive time lets LateUpdate record points instead of clearing the trail.
            m_Time = 0.01f;
        }
    }

    // 設置時間
    public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
    {
        m_Time = trailTime;                  // 當前時間
        m_DesiredTime = timeToTweenTo;       // 期望時間
        m_TimeTransitionSpeed = tweenSpeed;  // 速度

        if (m_Time <= 0)
        {
            // ClearTrail also sets m_Time and the speed to 0, overriding tweenSpeed.
            ClearTrail();
        }
    }

    // 淡出拖尾
    public void FadeOut(float fadeTime)
    {
        m_DesiredTime = 0;

        if (m_Time > 0)
        {
            // The speed is chosen so m_Time reaches 0 in fadeTime seconds; once it does, the next
            // LateUpdate clears the trail.
            m_TimeTransitionSpeed = m_Time / fadeTime;
        }
    }

    // 設置顏色
    public void SetTrailColor(Color color)
    {
        if (m_MeshRenderer == null)
        {
            m_MeshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        }

        if (m_TrailMaterial == null)
        {
            m_TrailMaterial = m_MeshRenderer.material;
        }

        m_TrailMaterial.SetColor("_TintColor", color);
    }

    Color m_InitColor;

    // 重置顏色
    public void SetInitColor()
    {
        if (m_MeshRenderer == null)
        {
            m_MeshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        }

        if (m_TrailMaterial == null)
        {
            m_TrailMaterial = m_MeshRenderer.material;
        }

        m_TrailMaterial.SetColor("_TintColor", m_InitColor);
    }

    // 隱藏顏色
    public void SetHideColor()
    {
        if (m_MeshRenderer == null)
        {
            m_MeshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        }

        if (m_TrailMaterial == null)
        {
            m_TrailMaterial = m_MeshRenderer.material;
        }

        m_TrailMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, 0.0f));
    }

    // 添加一個新的點
    public void Itterate(float itterateTime)
    {
        m_Position = transform.position;
        m_Now = itterateTime;

        // A point is added only when the object has moved more than m_MinDistance from the newest
        // point; squared lengths avoid a square root, so 0.1 compares against 0.01.
        if (m_ElementList.Count == 0 ||
            (m_ElementList[0].m_Point - m_Position).sqrMagnitude > m_MinDistance * m_MinDistance)
        {
            TrailElement element = new TrailElement();
            element.m_Point = m_Position;

            // If we always up, we need to update the trail as well. Otherwise it will cause weirdness
            if (m_AlwaysUp)
            {
                element.m_UpDir = Vector3.up;
            }
            else
            {
                // Otherwise the ribbon follows the object's own up axis at this moment.
                element.m_UpDir = transform.TransformDirection(Vector3.up);
            }

            element.m_Time = m_Now;

            m_ElementList.Insert(0, element);
        }
    }

    // 每一幀更新軌跡形狀
    public void UpdateTrail(float currentTime, float deltaTime)
    {
        m_Mesh.Clear();

        // 移除過期點
        while (m_ElementList.Count > 0 &&
               currentTime > m_ElementList[m_ElementList.Count - 1].m_Time + m_Time)
        {
            m_ElementList.RemoveAt(m_ElementList.Count - 1);
        }

        // A strip needs two points; with fewer the mesh stays empty, but the time still eases.
        if (m_ElementList.Count < 2)
        {
            UpdateTimeTransition(deltaTime);
            return;
        }

        m_Vertices = new Vector3[m_ElementList.Count * 2];
        m_Colors = new Color[m_ElementList.Count * 2];
        m_UV = new Vector2[m_ElementList.Count * 2];

        m_CurrentSection = m_ElementList[0];

        // Points are stored in world space while the mesh is drawn in this object's local space,
        // so each vertex is converted.
        m_LocalSpaceTransform = transform.worldToLocalMatrix;

        for (int i = 0; i < m_ElementList.Count; i++)
        {
            m_CurrentSection = m_ElementList[i];
            float lerp = 0.0f;
            // The newest point keeps age 0; the others map age over m_Time into 0 to 1, which sets
            // both the U coordinate and the start-to-end colour blend.
            if (i != 0)
            {
                // 計算過期(1.0f)程度
                lerp = Mathf.Clamp01((currentTime - m_CurrentSection.m_Time) / m_Time);
            }

            Vector3 up = m_CurrentSection.m_UpDir;
            m_Vertices[i * 2] = m_LocalSpaceTransform.MultiplyPoint(m_CurrentSection.m_Point);
            // Each point yields a lower vertex at an even index and an upper one, m_Height along
            // its up direction, at the next odd index.
            m_Vertices[i * 2 + 1] = m_LocalSpaceTransform.MultiplyPoint(m_CurrentSection.m_Point + up * m_Height);
            m_UV[i * 2] = new Vector2(lerp, 0.0f);
            m_UV[i * 2 + 1] = new Vector2(lerp, 1.0f);

            Color interpolatedColor = Color.Lerp(m_StartColor, m_EndColor, lerp);
            m_Colors[i * 2] = interpolatedColor;
            m_Colors[i * 2 + 1] = interpolatedColor;
        }

        int[] triangles = new int[(m_ElementList.Count - 1) * 2 * 3];
        // Two triangles per pair of neighbouring points. Example with three points: indices 0,1,2,
        // 2,1,3, 2,3,4, 4,3,5.
        for (int i = 0; i < triangles.Length / 6; i++)
        {
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = i * 2 + 2;

            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = i * 2 + 3;
        }

        m_Mesh.vertices = m_Vertices;
        m_Mesh.colors = m_Colors;
        m_Mesh.uv = m_UV;
        m_Mesh.triangles = triangles;

        // 讓拖尾時間逐漸趨近期望值
        UpdateTimeTransition(deltaTime);
    }

    private void UpdateTimeTransition(float deltaTime)
    {
        // Moves m_Time toward m_DesiredTime by speed times deltaTime and snaps when it would
        // overshoot; for example 2, target 0, speed 1 and delta 0.5 give 1.5.
        if (m_Time > m_DesiredTime)
        {
            m_Time -= deltaTime * m_TimeTransitionSpeed;

            if (m_Time <= m_DesiredTime)
            {
                m_Time = m_DesiredTime;
            }
        }
        else if (m_Time < m_DesiredTime)
        {
            m_Time += deltaTime * m_TimeTransitionSpeed;

            if (m_Time >= m_DesiredTime)
            {
                m_Time = m_DesiredTime;
            }
        }
    }

    // 清除所有拖尾
    public void ClearTrail()
    {
        m_TimeTransitionSpeed = 0.0f;
        m_Time = 0.0f;

        if (m_Mesh != null)
        {
            m_Mesh.Clear();
            m_ElementList.Clear();
        }
    }

    // 清除軌跡
    public void ClearMesh()
    {
        // Unlike ClearTrail, this keeps m_Time and the transition speed, so the trail starts again
        // on the next frame.
        if (m_Mesh != null)
        {
            m_Mesh.Clear();
            m_ElementList.Clear();
        }
    }

    // 設置初始位置
    public void SetStartPosition(Vector3 Position)
    {
        // Sets the pose the first frame interpolates from, so the first substeps start here
        // instead of at the origin or an old position.
        m_LastPosition = Position;
    }
}
