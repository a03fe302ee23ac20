// Stands in for UnityEngine.MonoBehaviour, Coroutine and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines live in StandIn.coroutines while running. Step advances one to its next yield,
    /// pushing a yielded IEnumerator as a nested routine and linking a yielded Coroutine through
    /// waitFor and waiter, so Finish resumes the waiter. ready keeps a stepped routine from running
    /// again in the same frame or before its WaitForSeconds time.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.live)
            {
                Debug.LogError("StartCoroutine on inactive object " + go.name);
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            StandIn.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
                routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in StandIn.coroutines.ToArray())
            {
                if (c.owner == this && c.root == routine)
                    c.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in StandIn.coroutines.ToArray())
            {
                if (c.owner == this)
                    c.Stop();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, waitEndOfFrame;
        internal Coroutine waitFor, waiter;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool ready
        {
            get { return !done && !waitEndOfFrame && waitFor == null && frame < StandIn.frameCount && Time.time >= until; }
        }

        // Runs the routine on to its next yield and notes what it waits for.
        internal void Step()
        {
            waitEndOfFrame = false;
            waitFor = null;
            until = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Finish();
                    return;
                }
                if (done)
                    return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                frame = StandIn.frameCount;
                object y = top.Current;
                if (y is Coroutine c)
                {
                    if (c.done)
                        continue;
                    waitFor = c;
                    c.waiter = this;
                    return;
                }
                if (y is WaitForSeconds w)
                    until = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame)
                    waitEndOfFrame = true;
                else if (y is IEnumerator e)
                {
                    stack.Push(e);
                    continue;
                }
                return;
            }
        }

        internal void Stop()
        {
            done = true;
            StandIn.coroutines.Remove(this);
        }

        void Finish()
        {
            Stop();
            if (waiter != null && waiter.waitFor == this)
                waiter.Step();
        }
    }
}
