// Stand-in for the Unity engine: coroutines (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        /// <summary>
        /// An operation made here is complete from the start, with isDone true and progress 1.
        /// Unity's load operations instead finish over later frames and also offer
        /// allowSceneActivation, priority and a completed event, which this stub lacks.
        /// </summary>
        internal static AsyncOperation Done()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    internal static class CoroutineScheduler
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine up to its next yield. A yielded IEnumerator or Coroutine runs as a nested
        // routine and its parent goes on when it ends.
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                IEnumerator e = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = e.MoveNext();
                }
                catch (Exception ex)
                {
                    EngineLoop.ReportException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return; // stopped from inside its own body
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = e.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                WaitForSeconds wfs = y as WaitForSeconds;
                if (wfs != null)
                {
                    co.m_WaitUntil = Time.time + wfs.m_Seconds;
                }
                return;
            }
            Finish(co);
            // As in Unity, a coroutine that yielded this one goes on in the same frame, right as it ends.
            foreach (Coroutine waiting in s_Running.ToArray())
            {
                if (ReferenceEquals(waiting.m_Wait, co) && !waiting.m_Done && OwnerAlive(waiting))
                {
                    Advance(waiting);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Wait = null;
            co.m_Stack.Clear();
            s_Running.Remove(co);
        }

        private static bool IsReady(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.m_WaitUntil && Time.frameCount > co.m_WaitFrame;
            }
            Coroutine other = w as Coroutine;
            if (other != null)
            {
                return other.m_Done;
            }
            WWW www = w as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            AsyncOperation op = w as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            // null or any other value: the next frame
            return Time.frameCount > co.m_WaitFrame;
        }

        private static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour mb = co.m_Owner;
            return !mb.m_Destroyed && (object)mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
        }

        internal static void RunFramePhase()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (!OwnerAlive(co))
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co))
                {
                    Advance(co);
                }
            }
        }

        internal static void RunEndOfFramePhase()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done || !(co.m_Wait is WaitForEndOfFrame))
                {
                    continue;
                }
                if (!OwnerAlive(co))
                {
                    Finish(co);
                    continue;
                }
                Advance(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner))
            {
                Finish(routine);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName)
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_Running.Count == 0)
            {
                return;
            }
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    Finish(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                co.m_Done = true;
                co.m_Stack.Clear();
            }
            s_Running.Clear();
        }
    }
}
