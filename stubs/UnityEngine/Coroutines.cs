// Stand-in for the Unity engine (plain, no renderer): coroutines, yield instructions and Invoke timers.

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yield it to wait until it has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
        internal CoroutineRunner.WaitKind m_wait;
        internal object m_waitTarget;
        internal float m_waitUntil;
        internal int m_waitFrame;
        internal int m_waitSerial;
        internal bool m_done;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// Waits the given seconds of scaled game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float _seconds)
        {
            m_Seconds = _seconds;
        }
    }

    /// <summary>
    /// Waits until the end of the current frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// An asynchronous operation. Everything here finishes at once.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This is always true here, whereas in Unity isDone stays false until the operation
        /// completes. A coroutine that yields an operation therefore resumes on the next frame's
        /// pass, however long the real load would take. Unity's AsyncOperation also has progress,
        /// priority, allowSceneActivation and a completed event, which this stub lacks.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }
    }

    /// <summary>
    /// The result of Resources.LoadAsync.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset
        {
            get { return m_asset; }
        }
    }

    /// <summary>
    /// Runs the coroutines: steps each one to its next yield and resumes it when what it waits for is there.
    /// </summary>
    internal static class CoroutineRunner
    {
        internal enum WaitKind
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            Coroutine,
            Async
        }

        private static readonly List<Coroutine> s_running = new List<Coroutine>();
        private static int s_endOfFrameSerial;

        internal static Coroutine Start(MonoBehaviour _owner, IEnumerator _routine)
        {
            if (_routine == null)
            {
                Debug.LogError("StartCoroutine was given a null routine.");
                return null;
            }
            if (!_owner || _owner.m_destroying || _owner.m_gameObject == null || !_owner.m_gameObject.activeInHierarchy)
            {
                string objectName = ReferenceEquals(_owner, null) || _owner.m_gameObject == null ? "" : _owner.m_gameObject.name;
                Debug.LogError("Coroutine couldn't be started because the game object '" + objectName + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_owner = _owner;
            co.m_stack.Add(_routine);
            s_running.Add(co);
            Step(co);
            return co;
        }

        /// <summary>
        /// Moves the coroutine on until it yields something to wait for, or ends.
        /// </summary>
        private static void Step(Coroutine _co)
        {
            while (!_co.m_done)
            {
                IEnumerator top = _co.m_stack[_co.m_stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, _co.m_owner);
                    Finish(_co);
                    return;
                }
                if (_co.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    _co.m_stack.RemoveAt(_co.m_stack.Count - 1);
                    if (_co.m_stack.Count == 0)
                    {
                        Finish(_co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                _co.m_waitTarget = null;
                _co.m_waitFrame = Time.frameCount;
                Coroutine other = yielded as Coroutine;
                if (other != null)
                {
                    if (other.m_done || other == _co)
                    {
                        continue;
                    }
                    _co.m_wait = WaitKind.Coroutine;
                    other.m_waiters.Add(_co);
                    return;
                }
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    _co.m_stack.Add(nested);
                    continue;
                }
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    _co.m_wait = WaitKind.Seconds;
                    _co.m_waitUntil = Time.time + seconds.m_Seconds;
                    return;
                }
                if (yielded is WaitForEndOfFrame)
                {
                    _co.m_wait = WaitKind.EndOfFrame;
                    _co.m_waitSerial = s_endOfFrameSerial;
                    return;
                }
                AsyncOperation operation = yielded as AsyncOperation;
                if (operation != null)
                {
                    _co.m_wait = WaitKind.Async;
                    _co.m_waitTarget = operation;
                    return;
                }
                _co.m_wait = WaitKind.NextFrame;
                return;
            }
        }

        private static void Finish(Coroutine _co)
        {
            _co.m_done = true;
            _co.m_stack.Clear();
            Coroutine[] waiters = _co.m_waiters.ToArray();
            _co.m_waiters.Clear();
            for (int i = 0; i < waiters.Length; i++)
            {
                Coroutine waiter = waiters[i];
                if (!waiter.m_done && waiter.m_wait == WaitKind.Coroutine)
                {
                    waiter.m_wait = WaitKind.None;
                    Step(waiter);
                }
            }
        }

        /// <summary>
        /// Resumes, once a frame after Update, the coroutines waiting for a frame, for seconds or for an operation.
        /// A coroutine never resumes in the frame it yielded in.
        /// </summary>
        internal static void ResumeWaiting()
        {
            Coroutine[] snapshot = s_running.ToArray();
            int frame = Time.frameCount;
            for (int i = 0; i < snapshot.Length; i++)
            {
                Coroutine co = snapshot[i];
                if (co.m_done || co.m_waitFrame >= frame)
                {
                    continue;
                }
                bool ready = false;
                switch (co.m_wait)
                {
                    case WaitKind.NextFrame:
                        ready = true;
                        break;
                    case WaitKind.Seconds:
                        ready = Time.time >= co.m_waitUntil;
                        break;
                    case WaitKind.Async:
                        ready = ((AsyncOperation)co.m_waitTarget).isDone;
                        break;
                }
                if (ready)
                {
                    co.m_wait = WaitKind.None;
                    Step(co);
                }
            }
        }

        /// <summary>
        /// Resumes the coroutines that yielded WaitForEndOfFrame before this point of the frame.
        /// </summary>
        internal static void ResumeEndOfFrame()
        {
            s_endOfFrameSerial++;
            Coroutine[] snapshot = s_running.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                Coroutine co = snapshot[i];
                if (!co.m_done && co.m_wait == WaitKind.EndOfFrame && co.m_waitSerial < s_endOfFrameSerial)
                {
                    co.m_wait = WaitKind.None;
                    Step(co);
                }
            }
        }

        /// <summary>
        /// Stops a coroutine; coroutines waiting for it go on.
        /// </summary>
        internal static void Stop(Coroutine _co)
        {
            if (_co == null || _co.m_done)
            {
                return;
            }
            Finish(_co);
        }

        internal static void StopAll(MonoBehaviour _owner)
        {
            Coroutine[] snapshot = s_running.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                if (ReferenceEquals(snapshot[i].m_owner, _owner))
                {
                    Stop(snapshot[i]);
                }
            }
        }

        internal static void Compact()
        {
            s_running.RemoveAll(IsDone);
        }

        internal static void Clear()
        {
            for (int i = 0; i < s_running.Count; i++)
            {
                s_running[i].m_done = true;
                s_running[i].m_stack.Clear();
                s_running[i].m_waiters.Clear();
            }
            s_running.Clear();
            s_endOfFrameSerial = 0;
        }

        private static bool IsDone(Coroutine _co)
        {
            return _co.m_done;
        }
    }

    /// <summary>
    /// The timers of MonoBehaviour.Invoke and InvokeRepeating, on scaled game time.
    /// </summary>
    internal static class InvokeRunner
    {
        private sealed class Entry
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public float repeatRate;
            public bool repeat;
            public bool cancelled;
        }

        private static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Add(MonoBehaviour _owner, string _methodName, float _time, float _repeatRate, bool _repeat)
        {
            Entry entry = new Entry();
            entry.owner = _owner;
            entry.methodName = _methodName;
            entry.due = Time.time + Math.Max(0f, _time);
            entry.repeatRate = _repeatRate;
            entry.repeat = _repeat;
            s_entries.Add(entry);
        }

        internal static void Run()
        {
            Entry[] snapshot = s_entries.ToArray();
            float now = Time.time;
            for (int i = 0; i < snapshot.Length; i++)
            {
                Entry entry = snapshot[i];
                if (entry.cancelled)
                {
                    continue;
                }
                if (!entry.owner || entry.owner.m_destroying)
                {
                    entry.cancelled = true;
                    continue;
                }
                if (now < entry.due)
                {
                    continue;
                }
                if (entry.repeat)
                {
                    entry.due += entry.repeatRate;
                }
                else
                {
                    entry.cancelled = true;
                }
                Messages.Call(entry.owner, entry.methodName);
            }
        }

        internal static void Cancel(MonoBehaviour _owner, string _methodName)
        {
            for (int i = 0; i < s_entries.Count; i++)
            {
                Entry entry = s_entries[i];
                if (ReferenceEquals(entry.owner, _owner) && (_methodName == null || entry.methodName == _methodName))
                {
                    entry.cancelled = true;
                }
            }
        }

        internal static void Compact()
        {
            s_entries.RemoveAll(IsCancelled);
        }

        internal static void Clear()
        {
            s_entries.Clear();
        }

        private static bool IsCancelled(Entry _entry)
        {
            return _entry.cancelled;
        }
    }
}
