// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine and WaitForSeconds (scaled time).
// A routine may also yield null (next frame), a nested IEnumerator (run to its end first) or a Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        // Every coroutine still running, in start order; StandIn.Step advances them after Update.
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        // What the coroutine waits for: a later frame, a scaled time, another coroutine.
        int resumeFrame;
        double resumeTime = -1;
        Coroutine waitCoroutine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            running.Remove(this);
            owner.coroutines.Remove(this);
        }

        // True when the wait is over in the coroutine pass of this frame.
        bool Ready()
        {
            if (finished || Time.frameCount < resumeFrame)
            {
                return false;
            }
            if (resumeTime >= 0)
            {
                // A small tolerance so 60 steps of 1/60 s count as one second.
                return Time.timeAsDouble + 1e-6 >= resumeTime;
            }
            if (waitCoroutine != null)
            {
                return waitCoroutine.finished;
            }
            return true;
        }

        // Runs the routine (and nested routines) up to the next yield, then records what it waits for.
        internal void Resume()
        {
            resumeTime = -1;
            waitCoroutine = null;
            resumeFrame = Time.frameCount + 1;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    // A nested routine ended: its caller goes on at once.
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds seconds)
                {
                    resumeTime = Time.timeAsDouble + seconds.seconds;
                }
                else if (current is Coroutine other)
                {
                    if (other.finished)
                    {
                        continue;
                    }
                    waitCoroutine = other;
                    resumeFrame = Time.frameCount;
                }
                return;
            }
        }

        // The coroutine pass of a frame: resumes those whose wait is over.
        internal static void Advance()
        {
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (coroutine.finished)
                {
                    continue;
                }
                if (coroutine.owner.destroyed)
                {
                    coroutine.Stop();
                    continue;
                }
                if (coroutine.Ready())
                {
                    coroutine.Resume();
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
