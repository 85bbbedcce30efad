/// <summary>
/// Runs a pooled 2D particle emitter and a small positional shake component. TParticleEmitter
/// clones m_ObjectBase m_MaxPartides times as children in Start and builds a triangle or rectangle
/// outline centred on the emitter. It then schedules bursts: the first one at start, and after that
/// one as it enters Run past m_DelayTime and again every m_Duration. Each burst takes up to
/// m_Bursts cells from m_HideList, places them at a point, border or area position and calls
/// SetToReady with a jittered start time. ReadyParticle emits nothing while that list is empty, so
/// cells must report themselves through OnParticleHide before they can be reused. TShakeEffect
/// jitters its local position around a saved origin for a set time, then restores it and fires a
/// callback.
/// </summary>
public class TParticleEmitter : UnityEngine.MonoBehaviour {
    public UnityEngine.Texture[] m_Texture;
    public int m_TextureIndex;
    private State m_State;
    public UnityEngine.GameObject m_ObjectBase;
    /// <summary>
    /// Pool size, used once in Start; no cells are created when m_ObjectBase is null.
    /// </summary>
    public int m_MaxPartides = 10;
    /// <summary>
    /// Most cells taken per burst; iterations beyond the number of idle cells do nothing.
    /// </summary>
    public int m_Bursts = 1;
    public float m_DelayTime = 1f;
    /// <summary>
    /// Half-width of the random jitter on each cell's start time; with m_Duration 1 and m_Residuals
    /// 0.5, bursts after the first get start times between 0.5 and 1.5.
    /// </summary>
    public float m_Residuals = 0.5f;
    public float m_Duration = 1f;
    public BronRange m_BronRange;
    public FrameShap m_FrameShap;
    /// <summary>
    /// Idle cells, taken from the front and appended at the back, so the longest-idle cell is
    /// reused first.
    /// </summary>
    private System.Collections.Generic.List<TParticleCell> m_HideList = new System.Collections.Generic.List<TParticleCell>();
    /// <summary>
    /// Time spent in the current phase; the phase length is subtracted rather than reset, so frame
    /// overshoot carries into the next cycle.
    /// </summary>
    private float m_NowCycleTime = 0f;
    /// <summary>
    /// Full size of the shape centred on the emitter; the circle uses only m_BorderWidth, as its
    /// diameter.
    /// </summary>
    public float m_BorderWidth = 100f;
    public float m_BorderHeight = 100f;
    /// <summary>
    /// Built in Start; for Circle its vertex list stays null, and every branch that reads vertices
    /// is limited to Triangle and Rectangle.
    /// </summary>
    public TPolygon m_Polygon;
    public enum FrameShap : int {
        Circle = 0,
        Rectangle = 1,
        Triangle = 2,
    }
    public enum State : int {
        Delay = 0,
        Run = 1,
    }
    public enum BronRange : int {
        Point = 0,
        Border = 1,
        Area = 2,
    }
    /// <summary>
    /// Closed outline where edge i runs from vertex i to vertex i + 1, with the last edge wrapping
    /// back to vertex 0.
    /// </summary>
    public class TPolygon {
        public UnityEngine.Vector3[] m_VertexList;
        public UnityEngine.Vector3 GetMinusVertex(int iIndex) {
            return this.m_VertexList[iIndex];
        }
        /// <summary>
        /// Wraps at the end: with 4 vertices, index 3 returns vertex 0.
        /// </summary>
        public UnityEngine.Vector3 GetPlusVertex(int iIndex) {
            if (iIndex >= this.m_VertexList.Length - 1) {
                return this.m_VertexList[0];
            }
            return this.m_VertexList[iIndex + 1];
        }
        /// <summary>
        /// Percent 0 gives vertex i and 1 gives the next vertex; for the rectangle, index 0 at 0.5
        /// is the right-edge midpoint (w/2, 0).
        /// </summary>
        public UnityEngine.Vector3 GetBorderPos(int iIndex, float iPercent) {
            UnityEngine.Vector3 _Vertex0 = this.GetMinusVertex(iIndex);
            UnityEngine.Vector3 _Vertex1 = this.GetPlusVertex(iIndex);
            return UnityEngine.Vector3.Lerp(_Vertex0, _Vertex1, iPercent);
        }
        public int GetLinePlusIndex(int iIndex) {
            int _Index = iIndex + 1;
            if (_Index > this.m_VertexList.Length - 1) {
                return 0;
            }
            return _Index;
        }
        public int GetLineMinusIndex(int iIndex) {
            return iIndex;
        }
        public int GetNextPlusIndex(int iIndex) {
            int _Index = iIndex + 1;
            if (_Index > this.m_VertexList.Length - 1) {
                return 0;
            }
            return _Index;
        }
        /// <summary>
        /// Wraps backwards: index 0 returns the last vertex index.
        /// </summary>
        public int GetNextMinusIndex(int iIndex) {
            int _Index = iIndex - 1;
            if (_Index < 0) {
                return this.m_VertexList.Length - 1;
            }
            return _Index;
        }
    }
    /// <summary>
    /// The polygon must be built before the first ReadyParticle call, because point and border
    /// placement read its vertices.
    /// </summary>
    private void Start() {
        if (this.m_ObjectBase != null) {
            // Each clone is parented to the emitter and reset to the local origin, identity
            // rotation and unit scale, so later positions are emitter-local; it must carry a
            // TParticleCell component.
            for (int _Count = 0; _Count < this.m_MaxPartides; ++_Count) {
                UnityEngine.GameObject _Object = (UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.m_ObjectBase));
                _Object.transform.parent = this.transform;
                _Object.transform.localPosition = UnityEngine.Vector3.zero;
                _Object.transform.localRotation = UnityEngine.Quaternion.identity;
                _Object.transform.localScale = UnityEngine.Vector3.one;
                TParticleCell _Cell = _Object.GetComponent<TParticleCell>();
                _Cell.Init(this);
            }
        }
        this.m_Polygon = new TPolygon();
        if (this.m_FrameShap == FrameShap.Triangle) {
            this.m_Polygon.m_VertexList = new UnityEngine.Vector3[3];
            this.m_Polygon.m_VertexList[0] = new UnityEngine.Vector3(0, this.m_BorderHeight / 2.0f, 0);
            this.m_Polygon.m_VertexList[1] = new UnityEngine.Vector3(this.m_BorderWidth / 2.0f, -1 * this.m_BorderHeight / 2.0f, 0);
            this.m_Polygon.m_VertexList[2] = new UnityEngine.Vector3(-1 * (this.m_BorderWidth / 2.0f), -1 * this.m_BorderHeight / 2.0f, 0);
        } else if (this.m_FrameShap == FrameShap.Rectangle) {
            this.m_Polygon.m_VertexList = new UnityEngine.Vector3[4];
            this.m_Polygon.m_VertexList[0] = new UnityEngine.Vector3(this.m_BorderWidth / 2.0f, this.m_BorderHeight / 2.0f, 0);
            this.m_Polygon.m_VertexList[1] = new UnityEngine.Vector3(this.m_BorderWidth / 2.0f, -1 * (this.m_BorderHeight / 2.0f), 0);
            this.m_Polygon.m_VertexList[2] = new UnityEngine.Vector3(-1 * (this.m_BorderWidth / 2.0f), -1 * (this.m_BorderHeight / 2.0f), 0);
            this.m_Polygon.m_VertexList[3] = new UnityEngine.Vector3(-1 * (this.m_BorderWidth / 2.0f), this.m_BorderHeight / 2.0f, 0);
        }
        // First burst: start times fall between m_DelayTime and m_DelayTime + m_Residuals, since
        // the jitter range here is 0 to m_Residuals.
        this.ReadyParticle(this.m_DelayTime, 0.0f, this.m_Residuals);
    }
    /// <summary>
    /// Delay moves to Run once; Run then repeats every m_Duration. With m_DelayTime 1, a frame
    /// ending at 1.02 fires and keeps 0.02 toward the next cycle.
    /// </summary>
    private void Update() {
        this.m_NowCycleTime += UnityEngine.Time.deltaTime;
        if (this.m_State == State.Delay) {
            if (this.m_NowCycleTime > this.m_DelayTime) {
                this.m_NowCycleTime -= this.m_DelayTime;
                this.ReadyParticle(this.m_Duration, -1.0f * this.m_Residuals, this.m_Residuals);
                this.m_State = State.Run;
            }
            return;
        } else if (this.m_State == State.Run) {
            if (this.m_NowCycleTime > this.m_Duration) {
                this.m_NowCycleTime -= this.m_Duration;
                // At most one burst fires per frame; if the accumulated time covers several
                // durations, the remainder still exceeds m_Duration and the following frames catch
                // up.
                this.ReadyParticle(this.m_Duration, -1.0f * this.m_Residuals, this.m_Residuals);
            }
            return;
        }
        return;
    }
    private void ReadyParticle(float iStartTime, float iMinResiduals, float iMaxResiduals) {
        for (int _Count = 0; _Count < this.m_Bursts; ++_Count) {
            if (this.m_HideList.Count > 0) {
                TParticleCell _Cell = this.m_HideList[0];
                this.m_HideList.Remove(_Cell);
                if (this.m_BronRange == BronRange.Point) {
                    _Cell.transform.localPosition = this.RandomVertexPosition(_Cell);
                } else if (this.m_BronRange == BronRange.Area) {
                    _Cell.transform.localPosition = this.RandomAreaPosition(_Cell);
                } else if (this.m_BronRange == BronRange.Border) {
                    _Cell.transform.localPosition = this.RandomBorderPosition(_Cell);
                }
                // Start time is the base plus a uniform value in [iMinResiduals, iMaxResiduals].
                _Cell.SetToReady(iStartTime + UnityEngine.Random.Range(iMinResiduals, iMaxResiduals));
            }
        }
    }
    public void OnParticleHide(TParticleCell iCell) {
        this.m_HideList.Add(iCell);
    }
    /// <summary>
    /// For polygons, picks a random vertex and records its index on the cell; Circle returns the
    /// emitter origin and sets no index.
    /// </summary>
    private UnityEngine.Vector3 RandomVertexPosition(TParticleCell iCell) {
        UnityEngine.Vector3 _Pos = UnityEngine.Vector3.zero;
        if (this.m_FrameShap == FrameShap.Circle) {
            _Pos = UnityEngine.Vector3.zero;
        } else if (this.m_FrameShap == FrameShap.Triangle) {
            int _Index = UnityEngine.Random.Range(0, 3);
            _Pos = this.m_Polygon.m_VertexList[_Index];
            iCell.SetStartIndex(_Index);
        } else if (this.m_FrameShap == FrameShap.Rectangle) {
            int _Index = UnityEngine.Random.Range(0, 4);
            _Pos = this.m_Polygon.m_VertexList[_Index];
            iCell.SetStartIndex(_Index);
        }
        return _Pos;
    }
    /// <summary>
    /// The circle angle is measured from +y because x uses sine: an angle of π/2 gives (w/2, 0).
    /// Polygons pick a random edge and a random fraction along it.
    /// </summary>
    private UnityEngine.Vector3 RandomBorderPosition(TParticleCell iCell) {
        UnityEngine.Vector3 _Pos = UnityEngine.Vector3.zero;
        if (this.m_FrameShap == FrameShap.Circle) {
            float _Radian = UnityEngine.Random.Range(0, UnityEngine.Mathf.PI * 2.0f);
            _Pos.x = (this.m_BorderWidth / 2.0f) * UnityEngine.Mathf.Sin(_Radian);
            _Pos.y = (this.m_BorderWidth / 2.0f) * UnityEngine.Mathf.Cos(_Radian);
        } else if (this.m_FrameShap == FrameShap.Triangle) {
            int _Index = UnityEngine.Random.Range(0, 3);
            float _Presnet = UnityEngine.Random.Range(0, 1.0f);
            _Pos = this.m_Polygon.GetBorderPos(_Index, _Presnet);
            iCell.SetStartIndex(_Index);
        } else if (this.m_FrameShap == FrameShap.Rectangle) {
            int _Index = UnityEngine.Random.Range(0, 4);
            float _Presnet = UnityEngine.Random.Range(0, 1.0f);
            _Pos = this.m_Polygon.GetBorderPos(_Index, _Presnet);
            iCell.SetStartIndex(_Index);
        }
        return _Pos;
    }
    /// <summary>
    /// _X and _Y are drawn over the full width and height and then shifted or scaled to be centred
    /// on the emitter; the circle uses only _X, as a radius from 0 to w/2.
    /// </summary>
    private UnityEngine.Vector3 RandomAreaPosition(TParticleCell iCell) {
        UnityEngine.Vector3 _Pos = UnityEngine.Vector3.zero;
        float _X = UnityEngine.Random.Range(0, this.m_BorderWidth);
        float _Y = UnityEngine.Random.Range(0, this.m_BorderHeight);
        if (this.m_FrameShap == FrameShap.Circle) {
            float _Radian = UnityEngine.Random.Range(0, UnityEngine.Mathf.PI * 2.0f);
            _Pos.x = (_X / 2.0f) * UnityEngine.Mathf.Sin(_Radian);
            _Pos.y = (_X / 2.0f) * UnityEngine.Mathf.Cos(_Radian);
        } else if (this.m_FrameShap == FrameShap.Triangle) {
            // Width shrinks linearly toward the apex: with w = h = 100, _X = 100 and _Y = 50, this
            // gives x = 50 * 0.5 = 25 and y = 0, while at _Y = h, x is 0.
            _Pos.x = (_X - this.m_BorderWidth / 2.0f) * ((this.m_BorderHeight - _Y) / this.m_BorderHeight);
            _Pos.y = _Y - this.m_BorderHeight / 2.0f;
            int _Index = UnityEngine.Random.Range(0, 4);
            iCell.SetStartIndex(_Index);
        } else if (this.m_FrameShap == FrameShap.Rectangle) {
            _Pos.x = _X - this.m_BorderWidth / 2.0f;
            _Pos.y = _Y - this.m_BorderHeight / 2.0f;
            int _Index = UnityEngine.Random.Range(0, 4);
            iCell.SetStartIndex(_Index);
        }
        return _Pos;
    }
}
/// <summary>
/// The component's enabled flag doubles as the "shaking" state: Update runs only during a shake.
/// </summary>
public class TShakeEffect : UnityEngine.MonoBehaviour {
    protected event System.Action m_Callback;
    public float m_Intensity = 1.0f;
    public float m_Time = 1.0f;
    public bool m_IsPlayOnAwake;
    protected UnityEngine.Vector3 m_SourcePos;
    protected float m_Timer;
    /// <summary>
    /// Ignored while a shake is running; otherwise it saves the current local position as the
    /// origin and records the start time.
    /// </summary>
    public void Shake(float iIntensity, float iTime, System.Action iAction) {
        if (this.enabled) {
            return;
        }
        this.m_SourcePos = this.transform.localPosition;
        this.m_Intensity = iIntensity;
        this.m_Time = iTime;
        this.m_Timer = UnityEngine.Time.time;
        // Each shake carries only its own action; an earlier shake's action does not run again.
        this.m_Callback = iAction;
        this.enabled = true;
    }
    private void OnDestroy() {
        this.m_Callback = null;
    }
    /// <summary>
    /// Starts disabled so that Update does nothing until Shake; play-on-awake disables first
    /// because Shake returns early when enabled.
    /// </summary>
    private void Start() {
        if (this.m_IsPlayOnAwake) {
            this.enabled = false;
            this.Shake(this.m_Intensity, this.m_Time, null);
        } else {
            this.enabled = false;
        }
    }
    private void Update() {
        // Disabling before the callback runs lets the callback start a new shake, since Shake
        // refuses to run while enabled.
        if (UnityEngine.Time.time - this.m_Timer >= this.m_Time) {
            this.transform.localPosition = this.m_SourcePos;
            this.enabled = false;
            if (this.m_Callback != null) {
                this.m_Callback();
            }
            return;
        } else {
            // Each frame draws a fresh offset per axis in [-m_Intensity, m_Intensity] from the
            // saved origin, so offsets never accumulate.
            float _X = UnityEngine.Random.Range(-this.m_Intensity, this.m_Intensity);
            float _Y = UnityEngine.Random.Range(-this.m_Intensity, this.m_Intensity);
            float _Z = UnityEngine.Random.Range(-this.m_Intensity, this.m_Intensity);
            this.transform.localPosition = this.m_SourcePos + new UnityEngine.Vector3(_X, _Y, _Z);
        }
    }
}
