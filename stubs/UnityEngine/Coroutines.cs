// Part of the Unity engine stand-in: coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A running coroutine; yielded, it waits until the coroutine is finished.
    /// </summary>
    public sealed class Coroutine
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static Phase current = Phase.Update;

        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private MonoBehaviour owner;
        private object wait;
        private int waitFrame;
        private Phase waitPhase;
        private double until;
        internal bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            running.Add(co);
            co.Step();
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == (object)owner)
                {
                    co.done = true;
                }
            }
        }

        /// <summary>
        /// Resumes the coroutines whose wait ends in this phase of the frame.
        /// </summary>
        internal static void Run(Phase phase)
        {
            current = phase;
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && co.Ready(phase))
                {
                    co.Step();
                }
            }
            running.RemoveAll(co => co.done);
            current = Phase.Update;
        }

        private bool Ready(Phase phase)
        {
            bool later = Player.frameCount > waitFrame;
            if (wait is WaitForFixedUpdate)
            {
                return phase == Phase.Fixed && later;
            }
            if (wait is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame && (later || waitPhase != Phase.EndOfFrame);
            }
            if (phase != Phase.Update || !later)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Player.time + 1e-4 >= until;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            return true;
        }

        private void Step()
        {
            while (!done)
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
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                    continue;
                }
                wait = top.Current;
                waitFrame = Player.frameCount;
                waitPhase = current;
                if (wait is WaitForSeconds)
                {
                    until = Player.time + ((WaitForSeconds)wait).seconds;
                }
                return;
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

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitForFixedUpdate
    {
    }

    /// <summary>
    /// An operation that finishes over frames. Made by code, it is already done.
    /// </summary>
    public class AsyncOperation
    {
        internal bool done = true;
        internal float loaded = 1f;

        public bool isDone { get { return done; } }

        public float progress { get { return loaded; } }

        /// <summary>
        /// Setting this to false changes nothing here, while in Unity a scene load then holds at
        /// progress 0.9 with isDone false until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
