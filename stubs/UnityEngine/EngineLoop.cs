// Stand-in for the Unity engine's player loop: EngineLoop (the frame loop a host or test drives), Time, and the scene registry behind the MonoBehaviour life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float DefaultDeltaTime = 1f / 60f;

        private static bool s_InFrame;

        // Exceptions thrown by game callbacks and coroutines; they are logged and the frame goes on,
        // as in Unity. Set RethrowExceptions to make Step throw the first one at the end of the frame.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool RethrowExceptions { get; set; }
        public static event Action<Exception> ExceptionThrown;

        // Set by Application.Quit().
        public static bool QuitRequested { get; internal set; }

        // One frame: time advances; FixedUpdate, Start for new behaviours, Update, coroutines,
        // LateUpdate, WaitForEndOfFrame, then the destroys that are due and PlayerPrefs written.
        public static void Step(float deltaTime = DefaultDeltaTime)
        {
            if (s_InFrame)
            {
                throw new InvalidOperationException("EngineLoop.Step called from inside a frame");
            }
            s_InFrame = true;
            int errorsBefore = Exceptions.Count;
            try
            {
                Time.BeginFrame(deltaTime);
                Scene.RunFixedUpdates();
                Scene.RunStarts();
                Scene.RunMessage(Scene.Message.Update);
                CoroutineScheduler.RunFramePhase();
                Scene.RunMessage(Scene.Message.LateUpdate);
                CoroutineScheduler.RunEndOfFramePhase();
                Scene.RunDueDestroys();
                if (QuitRequested)
                {
                    Scene.DeliverQuit();
                }
                // Unity writes PlayerPrefs to disk only when PlayerPrefs.Save is called or the
                // application quits, while this loop calls SaveIfDirty at the end of every frame.
                PlayerPrefs.SaveIfDirty();
            }
            finally
            {
                s_InFrame = false;
            }
            if (RethrowExceptions && Exceptions.Count > errorsBefore)
            {
                Exception first = Exceptions[errorsBefore];
                throw new Exception("Exception in a game callback: " + first.Message, first);
            }
        }

        // Runs frames until `until` returns true (checked before every frame), Application.Quit is
        // called, or maxFrames frames have run. realTime: each frame lasts at least deltaTime of wall
        // clock time, so the game's timers keep pace with real sockets and HTTP. Returns true when
        // `until` became true.
        public static bool Run(Func<bool> until, float deltaTime = DefaultDeltaTime, int maxFrames = 100000, bool realTime = false)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < maxFrames; i++)
            {
                if (until != null && until())
                {
                    return true;
                }
                if (QuitRequested)
                {
                    Scene.DeliverQuit();
                    return false;
                }
                Step(deltaTime);
                if (realTime)
                {
                    double target = (i + 1) * (double)deltaTime * 1000.0;
                    double wait = target - watch.Elapsed.TotalMilliseconds;
                    if (wait > 0)
                    {
                        System.Threading.Thread.Sleep((int)Math.Ceiling(wait));
                    }
                }
            }
            return until != null && until();
        }

        // Runs frames for the given stretch of game time.
        public static void RunFor(float seconds, float deltaTime = DefaultDeltaTime, bool realTime = false)
        {
            if (deltaTime <= 0f)
            {
                throw new ArgumentException("deltaTime must be above 0", "deltaTime");
            }
            float end = Time.unscaledTime + seconds;
            Run(() => Time.unscaledTime >= end - deltaTime * 0.001f, deltaTime, int.MaxValue, realTime);
        }

        // Destroys every object (OnDisable/OnDestroy run), stops coroutines, and sets time,
        // frame count, the quit flag and the exception list back to the start.
        public static void Reset()
        {
            Scene.DestroyAll();
            CoroutineScheduler.Clear();
            Scene.ClearQueues();
            Time.Reset();
            QuitRequested = false;
            Scene.s_QuitDelivered = false;
            Exceptions.Clear();
        }

        internal static void ReportException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Exceptions.Add(e);
            Debug.LogException(e);
            Action<Exception> handler = ExceptionThrown;
            if (handler != null)
            {
                handler(e);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This value advances by the frame's deltaTime, not by wall-clock time as in Unity, so it
        /// stays in step with simulated frames even when Run is not in realTime mode.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        private static float s_FrameDeltaTime;

        internal static void BeginFrame(float dt)
        {
            if (dt < 0f)
            {
                dt = 0f;
            }
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            // This stub has no timeScale, so scaled time differs from unscaled time only by the
            // cap at maximumDeltaTime; in Unity, deltaTime and time are also multiplied by
            // Time.timeScale.
            float scaled = Math.Min(dt, maximumDeltaTime);
            deltaTime = scaled;
            s_FrameDeltaTime = scaled;
            time += scaled;
            timeSinceLevelLoad += scaled;
            smoothDeltaTime = smoothDeltaTime == 0f ? scaled : smoothDeltaTime * 0.8f + scaled * 0.2f;
        }

        // During FixedUpdate deltaTime reads fixedDeltaTime, as in Unity.
        internal static void EnterFixed(float fixedTimeNow)
        {
            fixedTime = fixedTimeNow;
            deltaTime = fixedDeltaTime;
        }

        internal static void LeaveFixed()
        {
            deltaTime = s_FrameDeltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            smoothDeltaTime = 0f;
            fixedTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
            s_FrameDeltaTime = 0f;
        }
    }

    // Every live GameObject and MonoBehaviour, the life cycle calls and the destroy queue.
    internal static class Scene
    {
        internal enum Message
        {
            Update,
            LateUpdate,
            FixedUpdate
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static int s_Batch;
        private static float s_FixedAccumulator;
        internal static bool s_QuitDelivered;

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        internal static GameObject[] AllGameObjects()
        {
            return s_Objects.ToArray();
        }

        internal static void BeginBatch()
        {
            s_Batch++;
        }

        internal static void EndBatch()
        {
            s_Batch--;
        }

        internal static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                CollectTree(child.m_GameObject, list);
            }
        }

        // ---- life cycle ----

        internal static void HierarchyActivationChanged(GameObject root)
        {
            if (s_Batch > 0)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        Sync(mb);
                    }
                }
                if (!go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour)
                        {
                            CoroutineScheduler.StopAll((MonoBehaviour)c);
                        }
                    }
                }
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's state.
        internal static void Sync(MonoBehaviour mb)
        {
            if (s_Batch > 0 || mb.m_Destroyed || (object)mb.m_GameObject == null)
            {
                return;
            }
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awoken && go.activeInHierarchy)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.m_Destroyed)
            {
                return;
            }
            bool want = go.activeInHierarchy && mb.m_Enabled;
            if (want && !mb.m_Live)
            {
                mb.m_Live = true;
                if (!mb.m_Started && !mb.m_StartPending)
                {
                    mb.m_StartPending = true;
                    s_StartQueue.Add(mb);
                }
                CallMessage(mb, "OnEnable");
            }
            else if (!want && mb.m_Live)
            {
                mb.m_Live = false;
                CallMessage(mb, "OnDisable");
            }
        }

        internal static void RunStarts()
        {
            for (int guard = 0; guard < 100 && s_StartQueue.Count > 0; guard++)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartPending = false;
                    if (mb.m_Started || mb.m_Destroyed)
                    {
                        continue;
                    }
                    if (!mb.m_Live)
                    {
                        continue; // queued again by Sync when it becomes live
                    }
                    mb.m_Started = true;
                    object result = CallMessage(mb, "Start");
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && !mb.m_Destroyed)
                    {
                        mb.StartCoroutineInternal(routine, null);
                    }
                }
            }
        }

        internal static void RunMessage(Message message)
        {
            string name = message.ToString();
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed)
                {
                    MethodInfo m = FindMessage(mb.GetType(), name, 0);
                    if (m != null)
                    {
                        Call(mb, m, null);
                    }
                }
            }
        }

        internal static void RunFixedUpdates()
        {
            float step = Time.fixedDeltaTime;
            if (step <= 0f)
            {
                return;
            }
            s_FixedAccumulator += Time.deltaTime;
            int count = 0;
            while (s_FixedAccumulator >= step && count < 20)
            {
                s_FixedAccumulator -= step;
                count++;
                Time.EnterFixed(Time.time - s_FixedAccumulator);
                try
                {
                    RunMessage(Message.FixedUpdate);
                }
                finally
                {
                    Time.LeaveFixed();
                }
            }
            if (count == 20)
            {
                s_FixedAccumulator = 0f;
            }
        }

        internal static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Destroyed)
                {
                    object ignored;
                    TryInvokeByName(mb, methodName, value, out ignored);
                }
            }
        }

        internal static void DeliverQuit()
        {
            if (s_QuitDelivered)
            {
                return;
            }
            s_QuitDelivered = true;
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        // ---- messages by reflection ----

        private static readonly Dictionary<ValueTuple<Type, string, int>, MethodInfo> s_MethodCache = new Dictionary<ValueTuple<Type, string, int>, MethodInfo>();

        // A method of that name declared on the type or a base (private ones too), taking `parameters`
        // parameters, or any count when parameters is -1 (0 preferred).
        internal static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            ValueTuple<Type, string, int> key = new ValueTuple<Type, string, int>(type, name, parameters);
            MethodInfo found;
            if (s_MethodCache.TryGetValue(key, out found))
            {
                return found;
            }
            found = null;
            MethodInfo oneParam = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (parameters >= 0 ? count == parameters : count == 0)
                    {
                        found = m;
                        break;
                    }
                    if (parameters < 0 && count == 1 && oneParam == null)
                    {
                        oneParam = m;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                found = oneParam;
            }
            s_MethodCache[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.ReportException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                EngineLoop.ReportException(e);
            }
            return null;
        }

        internal static object CallMessage(Object target, string name)
        {
            MethodInfo m = FindMessage(target.GetType(), name, 0);
            return m == null ? null : Call(target, m, null);
        }

        // Calls the method of that name: with the value when it takes one parameter of a fitting
        // type, else without arguments (a receiver may ignore the value). False when there is none.
        internal static bool TryInvokeByName(MonoBehaviour target, string name, object value, out object result)
        {
            result = null;
            Type type = target.GetType();
            MethodInfo m = null;
            if (value != null)
            {
                MethodInfo one = FindMessage(type, name, 1);
                if (one != null && one.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                {
                    m = one;
                }
                else
                {
                    m = FindMessage(type, name, 0);
                    if (m == null && one != null)
                    {
                        Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": the value does not fit its parameter");
                        return true;
                    }
                }
            }
            else
            {
                m = FindMessage(type, name, -1);
            }
            if (m == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object arg = value;
                if (arg == null && ps[0].ParameterType.IsValueType)
                {
                    arg = Activator.CreateInstance(ps[0].ParameterType);
                }
                args = new object[] { arg };
            }
            result = Call(target, m, args);
            return true;
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                object result;
                if (TryInvokeByName(mb, name, value, out result))
                {
                    any = true;
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && go.activeInHierarchy && !mb.m_Destroyed)
                    {
                        mb.StartCoroutineInternal(routine, null);
                    }
                }
            }
            return any;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.m_DestroyPending)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            obj.m_DestroyPending = true;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void RunDueDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<Object> due = new List<Object>();
                for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
                {
                    if (s_DestroyQueue[i].Value <= Time.time)
                    {
                        due.Add(s_DestroyQueue[i].Key);
                        s_DestroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                due.Reverse();
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    if (mb.m_Live)
                    {
                        mb.m_Live = false;
                        CallMessage(mb, "OnDisable");
                    }
                    if (mb.m_Awoken)
                    {
                        CallMessage(mb, "OnDestroy");
                    }
                    ForgetBehaviour(mb);
                }
                c.m_Destroyed = true;
                if ((object)c.m_GameObject != null)
                {
                    c.m_GameObject.m_Components.Remove(c);
                }
                return;
            }
            if (obj is ScriptableObject)
            {
                CallMessage(obj, "OnDisable");
                CallMessage(obj, "OnDestroy");
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                go.m_DestroyPending = true;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_Live && !mb.m_Destroyed)
                    {
                        mb.m_Live = false;
                        CallMessage(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        CallMessage(mb, "OnDestroy");
                    }
                }
            }
            if ((object)root.m_Transform != null)
            {
                root.m_Transform.AttachTo(null);
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        ForgetBehaviour(mb);
                    }
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
        }

        private static void ForgetBehaviour(MonoBehaviour mb)
        {
            CoroutineScheduler.StopAll(mb);
            s_Behaviours.Remove(mb);
            s_StartQueue.Remove(mb);
        }

        internal static void DestroyAll()
        {
            for (int guard = 0; guard < 10 && s_Objects.Count > 0; guard++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && (object)go.transform.m_Parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
        }

        internal static void ClearQueues()
        {
            s_DestroyQueue.Clear();
            s_FixedAccumulator = 0f;
        }
    }
}
