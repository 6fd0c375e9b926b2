// Stand-in for the game engine's MonoBehaviour and coroutines: the engine is not here, so the
// frame loop in Engine.cs drives them; coroutines advance once a frame after Update and wait on
// null (a frame), WaitForSeconds (scaled time), another Coroutine, or anything with isDone (WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        /// <summary>Runs the routine to its next yield unless what it waits on is not over yet.</summary>
        internal void Advance()
        {
            if (done || lastFrame == Time.frameCount) return;
            if (waitingOn is WaitForSeconds && Time.time < resumeAt) return;
            if (waitingOn is Coroutine c && !c.done) return;
            if (waitingOn != null && !(waitingOn is YieldInstruction))
            {
                var isDone = waitingOn.GetType().GetProperty("isDone");
                if (isDone != null && !(bool)isDone.GetValue(waitingOn)) return;
            }
            lastFrame = Time.frameCount;
            waitingOn = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = current;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            if (method == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)method.Invoke(this, null), methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines) if (co.methodName == methodName) co.done = true;
        }
        /// <summary>
        /// Internal here, so game scripts cannot call it, whereas Unity's
        /// MonoBehaviour.StopAllCoroutines is public.
        /// </summary>
        internal void StopAllCoroutines() { foreach (Coroutine co in coroutines) co.done = true; }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }
}
