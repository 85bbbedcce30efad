// Stand-in for HOTween: HOTween.To/From/Kill, TweenParms and Tweener, which move named properties or fields of a target over the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Core.Enums;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        YoyoInverse,
        Incremental
    }

    public static class HOTween
    {
        public static EaseType defEaseType = EaseType.EaseOutQuart;
        public static LoopType defLoopType = LoopType.Restart;

        private static readonly List<Tweener> s_Tweens = new List<Tweener>();
        private static HOTweenComponent s_Component;

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            return Create(p_target, p_duration, p_parms, false);
        }

        // Like To, but the properties jump to the given values and tween back to where they were.
        public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
        {
            return Create(p_target, p_duration, p_parms, true);
        }

        public static int Kill(Tweener p_tweener)
        {
            if (p_tweener == null || p_tweener.destroyed)
            {
                return 0;
            }
            p_tweener.Kill();
            return 1;
        }

        // Stops every tween of the target where it is, without completing it.
        public static int Kill(object p_target)
        {
            if (p_target is Tweener tweener)
            {
                return Kill(tweener);
            }
            int count = 0;
            foreach (Tweener tween in TweensOf(p_target))
            {
                tween.Kill();
                count++;
            }
            return count;
        }

        private static Tweener Create(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
        {
            if (p_target == null)
            {
                throw new ArgumentNullException("p_target");
            }
            EnsureComponent();
            Tweener tween = new Tweener(p_target, p_duration, p_parms ?? new TweenParms(), p_isFrom);
            s_Tweens.Add(tween);
            tween.OnCreated();
            return tween;
        }

        private static List<Tweener> TweensOf(object p_target)
        {
            List<Tweener> result = new List<Tweener>();
            if (p_target == null)
            {
                return result;
            }
            foreach (Tweener tween in s_Tweens)
            {
                if (!tween.destroyed && ReferenceEquals(tween.target, p_target))
                {
                    result.Add(tween);
                }
            }
            return result;
        }

        // The tweens advance on a hidden object's Update; it is made again if the engine destroyed it.
        private static void EnsureComponent()
        {
            if (s_Component == null)
            {
                if (!ReferenceEquals(s_Component, null))
                {
                    OnComponentDestroyed(s_Component);
                }
                GameObject host = new GameObject("HOTween");
                s_Component = host.AddComponent<HOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(host);
            }
        }

        internal static void Remove(Tweener p_tween)
        {
            s_Tweens.Remove(p_tween);
        }

        internal static void OnComponentDestroyed(HOTweenComponent p_component)
        {
            // The engine was reset (or the host destroyed): nothing drives the running tweens any more.
            if (ReferenceEquals(s_Component, p_component))
            {
                s_Component = null;
                foreach (Tweener tween in s_Tweens.ToArray())
                {
                    tween.Kill();
                }
            }
        }

        internal static void Step()
        {
            foreach (Tweener tween in s_Tweens.ToArray())
            {
                if (tween.destroyed)
                {
                    continue;
                }
                // This stub always advances every tween by the scaled Time.deltaTime from one
                // Update loop, whereas HOTween also lets a tween run on LateUpdate, on FixedUpdate
                // or independently of the time scale.
                tween.Update(Time.deltaTime);
            }
        }
    }

    public class TweenParms
    {
        internal struct PropSpec
        {
            public string name;
            public object endValue;
            public bool isRelative;
        }

        internal struct Callback
        {
            public TweenDelegate.TweenCallback plain;

            public void Invoke()
            {
                if (plain != null)
                {
                    plain();
                }
            }
        }

        internal readonly List<PropSpec> props = new List<PropSpec>();
        internal EaseType easeType = HOTween.defEaseType;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = HOTween.defLoopType;
        internal bool autoKill = true;
        internal Callback onStart;
        internal Callback onComplete;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            return Prop(p_propName, p_endVal, false);
        }

        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Add(new PropSpec { name = p_propName, endValue = p_endVal, isRelative = p_isRelative });
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            easeType = p_easeType;
            return this;
        }

        public TweenParms Delay(float p_delay)
        {
            delay = p_delay;
            return this;
        }

        public TweenParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }

        public TweenParms AutoKill(bool p_active)
        {
            autoKill = p_active;
            return this;
        }

        public TweenParms OnStart(TweenDelegate.TweenCallback p_function)
        {
            onStart = new Callback { plain = p_function };
            return this;
        }

        /// <summary>
        /// Only a callback without arguments is accepted here, whereas HOTween also accepts a
        /// callback that receives a TweenEvent and extra parameters.
        /// </summary>
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = new Callback { plain = p_function };
            return this;
        }
    }

    public class Tweener
    {
        private readonly object m_Target;
        private readonly float m_Duration;
        private readonly bool m_IsFrom;
        private readonly EaseType m_EaseType;
        private readonly float m_Delay;
        private readonly int m_Loops;
        private readonly LoopType m_LoopType;
        private readonly bool m_AutoKill;
        private readonly TweenParms.Callback m_OnStart;
        private readonly TweenParms.Callback m_OnComplete;
        private readonly List<ABSTweenPlugin> m_Plugins = new List<ABSTweenPlugin>();

        private TweenPhase m_Phase = TweenPhase.Waiting;
        private bool m_ValuesCaptured;
        private bool m_Paused;
        private bool m_Destroyed;
        private float m_DelayLeft;
        private float m_Elapsed;
        private int m_CompletedLoops;

        internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
        {
            m_Target = p_target;
            m_Duration = p_duration;
            m_IsFrom = p_isFrom;
            m_EaseType = p_parms.easeType;
            m_Delay = p_parms.delay;
            m_DelayLeft = p_parms.delay;
            m_Loops = p_parms.loops;
            m_LoopType = p_parms.loopType;
            m_AutoKill = p_parms.autoKill;
            m_OnStart = p_parms.onStart;
            m_OnComplete = p_parms.onComplete;
            foreach (TweenParms.PropSpec spec in p_parms.props)
            {
                ABSTweenPlugin plugin = ABSTweenPlugin.Create(p_target, spec.name, spec.endValue, spec.isRelative);
                if (plugin != null)
                {
                    m_Plugins.Add(plugin);
                }
            }
        }

        public object target
        {
            get { return m_Target; }
        }

        public bool destroyed
        {
            get { return m_Destroyed; }
        }

        public void Play()
        {
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        // Back to the start (delay included) and paused.
        public void Rewind()
        {
            if (m_Destroyed)
            {
                return;
            }
            m_Paused = true;
            m_Phase = TweenPhase.Waiting;
            m_DelayLeft = m_Delay;
            m_Elapsed = 0f;
            m_CompletedLoops = 0;
            if (m_ValuesCaptured)
            {
                Apply(0, 0f);
            }
        }

        public void Restart()
        {
            if (m_Destroyed)
            {
                return;
            }
            Rewind();
            m_Paused = false;
        }

        // Stops where it is, without completing.
        public void Kill()
        {
            if (m_Destroyed)
            {
                return;
            }
            m_Destroyed = true;
            HOTween.Remove(this);
        }

        internal void OnCreated()
        {
            if (m_IsFrom)
            {
                CaptureValues();
                Apply(0, 0f);
            }
            if (m_Duration <= 0f && m_Delay <= 0f)
            {
                Update(0f);
            }
        }

        internal void Update(float p_deltaTime)
        {
            if (m_Destroyed || m_Paused || m_Phase == TweenPhase.Complete)
            {
                return;
            }
            if (m_Target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                Kill();
                return;
            }
            float deltaTime = p_deltaTime;
            if (m_Phase == TweenPhase.Waiting)
            {
                m_DelayLeft -= deltaTime;
                if (m_DelayLeft > 0f)
                {
                    return;
                }
                deltaTime = -m_DelayLeft;
                m_DelayLeft = 0f;
                m_Phase = TweenPhase.Playing;
                CaptureValues();
                m_OnStart.Invoke();
                if (m_Destroyed || m_Paused || m_Phase != TweenPhase.Playing)
                {
                    return;
                }
            }
            m_Elapsed += deltaTime;
            if (m_Duration <= 0f)
            {
                Finish();
                return;
            }
            while (m_Elapsed >= (m_CompletedLoops + 1) * m_Duration)
            {
                m_CompletedLoops++;
                if (m_Loops >= 0 && m_CompletedLoops >= Math.Max(1, m_Loops))
                {
                    Finish();
                    return;
                }
                Apply(m_CompletedLoops - 1, 1f);
                if (m_Destroyed || m_Phase != TweenPhase.Playing)
                {
                    return;
                }
            }
            Apply(m_CompletedLoops, (m_Elapsed - m_CompletedLoops * m_Duration) / m_Duration);
        }

        private void CaptureValues()
        {
            if (m_ValuesCaptured)
            {
                return;
            }
            m_ValuesCaptured = true;
            foreach (ABSTweenPlugin plugin in m_Plugins)
            {
                plugin.Startup(m_IsFrom);
            }
        }

        private void Finish()
        {
            int lastLoop = m_Loops < 0 ? m_CompletedLoops : Math.Max(1, m_Loops) - 1;
            m_CompletedLoops = lastLoop + 1;
            m_Elapsed = m_CompletedLoops * m_Duration;
            m_Phase = TweenPhase.Complete;
            Apply(lastLoop, 1f);
            m_OnComplete.Invoke();
            if (m_AutoKill && m_Phase == TweenPhase.Complete)
            {
                Kill();
            }
        }

        // Sets every property for a time fraction (0..1) of the given loop.
        private void Apply(int p_loop, float p_fraction)
        {
            float position;
            bool backwards = p_loop % 2 == 1 && (m_LoopType == LoopType.Yoyo || m_LoopType == LoopType.YoyoInverse);
            if (!backwards)
            {
                position = EaseCurves.Evaluate(m_EaseType, p_fraction);
            }
            else if (m_LoopType == LoopType.Yoyo)
            {
                position = EaseCurves.Evaluate(m_EaseType, 1f - p_fraction);
            }
            else
            {
                position = 1f - EaseCurves.Evaluate(m_EaseType, p_fraction);
            }
            int offset = m_LoopType == LoopType.Incremental ? p_loop : 0;
            foreach (ABSTweenPlugin plugin in m_Plugins)
            {
                if (!(m_Target is UnityEngine.Object unityTarget) || unityTarget != null)
                {
                    plugin.Apply(position, offset);
                }
            }
        }
    }
}

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    // The hidden engine object whose Update advances the tweens.
    public class HOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Step();
        }

        private void OnDestroy()
        {
            HOTween.OnComponentDestroyed(this);
        }
    }
}

namespace Holoville.HOTween.Core.Enums
{
    public enum TweenPhase
    {
        Waiting,
        Playing,
        Complete
    }
}

namespace Holoville.HOTween.Plugins.Core
{
    // Tweens one property or field of a target: the value is handled as an array of floats.
    public abstract class ABSTweenPlugin
    {
        private readonly object m_EndValue;
        private readonly bool m_IsRelative;
        private object m_Target;
        private PropertyInfo m_Property;
        private FieldInfo m_Field;
        private float[] m_Start;
        private float[] m_Change;

        protected ABSTweenPlugin(object p_endVal, bool p_isRelative)
        {
            m_EndValue = p_endVal;
            m_IsRelative = p_isRelative;
        }

        public string propName { get; private set; }

        protected Type valueType { get; private set; }

        protected abstract int size { get; }

        protected abstract object FromArray(float[] p_values);

        protected virtual float[] ToArray(object p_value)
        {
            return Components(p_value, size);
        }

        protected virtual void AdjustEnd(float[] p_start, float[] p_end)
        {
        }

        // Finds the member on the target (property or field, any visibility) and the plugin for its type.
        internal static ABSTweenPlugin Create(object p_target, string p_name, object p_endVal, bool p_isRelative)
        {
            PropertyInfo property = null;
            FieldInfo field = null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = p_target.GetType(); type != null && property == null && field == null; type = type.BaseType)
            {
                property = type.GetProperty(p_name, flags);
                if (property != null && (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0))
                {
                    property = null;
                }
                if (property == null)
                {
                    field = type.GetField(p_name, flags);
                }
            }
            if (property == null && field == null)
            {
                UnityEngine.Debug.LogWarning("HOTween: " + p_target.GetType().Name + " has no property or field \"" + p_name + "\" to tween.");
                return null;
            }
            Type memberType = property != null ? property.PropertyType : field.FieldType;
            ABSTweenPlugin plugin;
            if (memberType == typeof(float) || memberType == typeof(double))
            {
                plugin = new PlugFloat(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(int) || memberType == typeof(long) || memberType == typeof(short))
            {
                plugin = new PlugInt(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(Vector2))
            {
                plugin = new PlugVector2(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(Vector3))
            {
                plugin = new PlugVector3(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(Vector4))
            {
                plugin = new PlugVector4(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(Quaternion))
            {
                plugin = new PlugQuaternion(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(Color))
            {
                plugin = new PlugColor(p_endVal, p_isRelative);
            }
            else if (memberType == typeof(Rect))
            {
                plugin = new PlugRect(p_endVal, p_isRelative);
            }
            else
            {
                // A string member lands here and is skipped with a warning, whereas HOTween tweens
                // strings with its PlugString plugin.
                UnityEngine.Debug.LogWarning("HOTween: \"" + p_name + "\" is a " + memberType.Name + ", which cannot be tweened.");
                return null;
            }
            plugin.m_Target = p_target;
            plugin.m_Property = property;
            plugin.m_Field = field;
            plugin.propName = p_name;
            plugin.valueType = memberType;
            return plugin;
        }

        // Takes the current value as the start; a From tween swaps start and end.
        internal void Startup(bool p_isFrom)
        {
            float[] current = ToArray(GetValue());
            float[] end = ToArray(m_EndValue);
            if (m_IsRelative)
            {
                for (int i = 0; i < end.Length; i++)
                {
                    end[i] += current[i];
                }
            }
            float[] start = current;
            if (p_isFrom)
            {
                start = end;
                end = current;
            }
            AdjustEnd(start, end);
            m_Start = start;
            m_Change = new float[start.Length];
            for (int i = 0; i < start.Length; i++)
            {
                m_Change[i] = end[i] - start[i];
            }
        }

        // p_position: 0 = start, 1 = end (may overshoot); p_loopOffset adds whole changes (incremental loops).
        internal void Apply(float p_position, int p_loopOffset)
        {
            float[] value = new float[m_Start.Length];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = m_Start[i] + m_Change[i] * (p_position + p_loopOffset);
            }
            object boxed = FromArray(value);
            if (m_Property != null)
            {
                m_Property.SetValue(m_Target, boxed);
            }
            else
            {
                m_Field.SetValue(m_Target, boxed);
            }
        }

        private object GetValue()
        {
            return m_Property != null ? m_Property.GetValue(m_Target) : m_Field.GetValue(m_Target);
        }

        // The components of a number or engine value, padded with zeros (or cut) to the given size.
        protected static float[] Components(object p_value, int p_size)
        {
            float[] source;
            switch (p_value)
            {
                case Vector2 v: source = new[] { v.x, v.y }; break;
                case Vector3 v: source = new[] { v.x, v.y, v.z }; break;
                case Vector4 v: source = new[] { v.x, v.y, v.z, v.w }; break;
                case Quaternion q: source = new[] { q.x, q.y, q.z, q.w }; break;
                case Color c: source = new[] { c.r, c.g, c.b, c.a }; break;
                case Rect r: source = new[] { r.x, r.y, r.width, r.height }; break;
                case null: source = new float[0]; break;
                default: source = new[] { Convert.ToSingle(p_value) }; break;
            }
            float[] result = new float[p_size];
            Array.Copy(source, result, Math.Min(source.Length, p_size));
            return result;
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    public sealed class PlugFloat : ABSTweenPlugin
    {
        public PlugFloat(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 1; }
        }

        protected override object FromArray(float[] p_values)
        {
            return valueType == typeof(double) ? (object)(double)p_values[0] : p_values[0];
        }
    }

    public sealed class PlugInt : ABSTweenPlugin
    {
        public PlugInt(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 1; }
        }

        protected override object FromArray(float[] p_values)
        {
            return Convert.ChangeType(Math.Round(p_values[0], MidpointRounding.AwayFromZero), valueType ?? typeof(int));
        }
    }

    public sealed class PlugVector2 : ABSTweenPlugin
    {
        public PlugVector2(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 2; }
        }

        protected override object FromArray(float[] p_values)
        {
            return new Vector2(p_values[0], p_values[1]);
        }
    }

    public sealed class PlugVector3 : ABSTweenPlugin
    {
        public PlugVector3(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 3; }
        }

        protected override object FromArray(float[] p_values)
        {
            return new Vector3(p_values[0], p_values[1], p_values[2]);
        }
    }

    public sealed class PlugVector4 : ABSTweenPlugin
    {
        public PlugVector4(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 4; }
        }

        protected override object FromArray(float[] p_values)
        {
            return new Vector4(p_values[0], p_values[1], p_values[2], p_values[3]);
        }
    }

    // A Vector3 end value tweens the euler angles (so turns past 360 degrees keep spinning).
    public sealed class PlugQuaternion : ABSTweenPlugin
    {
        private readonly bool m_Euler;

        public PlugQuaternion(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
            m_Euler = p_endVal is Vector3;
        }

        protected override int size
        {
            get { return m_Euler ? 3 : 4; }
        }

        protected override float[] ToArray(object p_value)
        {
            if (m_Euler && p_value is Quaternion q)
            {
                return Components(q.eulerAngles, 3);
            }
            return Components(p_value, size);
        }

        protected override void AdjustEnd(float[] p_start, float[] p_end)
        {
            if (m_Euler)
            {
                return;
            }
            float dot = 0f;
            for (int i = 0; i < 4; i++)
            {
                dot += p_start[i] * p_end[i];
            }
            if (dot < 0f)
            {
                for (int i = 0; i < 4; i++)
                {
                    p_end[i] = -p_end[i];
                }
            }
        }

        protected override object FromArray(float[] p_values)
        {
            if (m_Euler)
            {
                return Quaternion.Euler(p_values[0], p_values[1], p_values[2]);
            }
            float length = (float)Math.Sqrt(p_values[0] * p_values[0] + p_values[1] * p_values[1] + p_values[2] * p_values[2] + p_values[3] * p_values[3]);
            if (length <= 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(p_values[0] / length, p_values[1] / length, p_values[2] / length, p_values[3] / length);
        }
    }

    public sealed class PlugColor : ABSTweenPlugin
    {
        public PlugColor(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 4; }
        }

        protected override object FromArray(float[] p_values)
        {
            return new Color(p_values[0], p_values[1], p_values[2], p_values[3]);
        }
    }

    public sealed class PlugRect : ABSTweenPlugin
    {
        public PlugRect(object p_endVal, bool p_isRelative = false) : base(p_endVal, p_isRelative)
        {
        }

        protected override int size
        {
            get { return 4; }
        }

        protected override object FromArray(float[] p_values)
        {
            return new Rect(p_values[0], p_values[1], p_values[2], p_values[3]);
        }
    }
}
