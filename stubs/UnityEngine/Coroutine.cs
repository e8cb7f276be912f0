// Stand-in for Unity's coroutine types: Coroutine and WaitForSeconds (scaled time).
// A routine may also yield null (next frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        // Every coroutine still running, in start order; StandIn.Step advances them after Update.
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal bool finished;
        // What the coroutine waits for: a later frame or a scaled time.
        int resumeFrame;
        double resumeTime = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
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
            return true;
        }

        // Runs the routine up to the next yield, then records what it waits for.
        internal void Resume()
        {
            resumeTime = -1;
            resumeFrame = Time.frameCount + 1;
            bool moved;
            try
            {
                moved = root.MoveNext();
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
                Stop();
                return;
            }
            if (root.Current is WaitForSeconds seconds)
            {
                resumeTime = Time.timeAsDouble + seconds.seconds;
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

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
