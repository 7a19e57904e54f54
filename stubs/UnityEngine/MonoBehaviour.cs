// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions.
// Not Unity: Engine runs the messages and coroutines in Unity's order (see README, stubs/).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// Starts the routine at once, up to its first yield, whether or not the object is active;
        /// Unity refuses to start a coroutine on an inactive object and logs an error instead.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step(Phase.Update);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Runs(routine)) StopCoroutine(c);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }

    internal enum Phase { Update, FixedUpdate, EndOfFrame }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float resumeAt = -1f;
        Phase waitPhase = Phase.Update;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        // Resumes the routine if what it waits for has come in this phase of the frame.
        internal void Step(Phase phase)
        {
            if (done || phase != waitPhase) return;
            if (resumeAt >= 0f && Time.time < resumeAt) return;
            if (waitFor != null && !waitFor.done) return;
            resumeAt = -1f;
            waitFor = null;
            waitPhase = Phase.Update;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Finish();
                    Debug.LogException(e);
                    return;
                }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (cur is CustomYieldInstruction custom) { stack.Push(custom); return; }
                // Timed waits of one behaviour that end in the same frame resume in the order they began, as in Unity.
                if (cur is WaitForSeconds w) { resumeAt = Time.time + w.seconds; owner.coroutines.Remove(this); owner.coroutines.Add(this); }
                else if (cur is WaitForEndOfFrame) waitPhase = Phase.EndOfFrame;
                else if (cur is WaitForFixedUpdate) waitPhase = Phase.FixedUpdate;
                else if (cur is Coroutine c) waitFor = c;
                return;
            }
            Finish();
        }

        void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
