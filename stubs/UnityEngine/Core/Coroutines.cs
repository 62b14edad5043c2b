// Stand-in for UnityEngine (Unity engine): coroutines and their yield instructions, run by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_End;
        public WaitForSecondsRealtime(float time) { m_End = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_End; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    // A yielded operation holds its coroutine while it is not done.
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A bare AsyncOperation here is always done, with progress 1. A real one reports the state
        /// of the load it stands for.
        /// </summary>
        public virtual bool isDone { get { return true; } }
        public virtual float progress { get { return isDone ? 1 : 0; } }
    }

    static class EngineCoroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until its next yield, and records what it waits for.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator e = co.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        // Whoever waits on this coroutine goes on at once, as in Unity.
                        Finish(co);
                        foreach (Coroutine w in s_All.ToArray()) if (w.m_Wait == co && !w.m_Done) Step(w);
                        return;
                    }
                    continue;
                }
                object y = e.Current;
                co.m_Wait = y;
                co.m_Frame = Time.frameCount;
                var ws = y as WaitForSeconds;
                if (ws != null) co.m_Until = Time.s_Time + ws.m_Seconds;
                var nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                return;
            }
        }

        static void Finish(Coroutine co) { co.m_Done = true; s_All.Remove(co); }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.m_Wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.m_Frame >= Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.s_Time >= co.m_Until;
            var c = y as Coroutine;
            if (c != null) return c.m_Done;
            var custom = y as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            var op = y as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done || !Ready(co, endOfFrame)) continue;
                Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null && co.m_Owner == owner) Finish(co); }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_All.ToArray()) if (co.m_Owner == owner && co.m_Root == routine) Finish(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All.ToArray()) if (co.m_Owner == owner) Finish(co);
        }
        internal static void Clear() { s_All.Clear(); }
    }
}
