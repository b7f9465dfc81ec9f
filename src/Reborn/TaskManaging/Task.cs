using System;
using UnityEngine;

namespace Reborn.TaskManaging
{
    /// <summary>
    /// A timed job on a target entity, started by a source entity. It runs on server time, so it
    /// goes on while the game is closed. Saved with the game data: the target and the source are
    /// kept by id and found again through the CityManager after a load.
    /// </summary>
    [Serializable]
    public class Task<T>
    {
        public T type;
        public Status status;

        [SerializeField] private string id;
        [SerializeField] internal string targetId;
        [SerializeField] internal string sourceId;
        [SerializeField] private long startTicks;
        [SerializeField] private float length;
        [SerializeField] private double pausedSeconds;

        [NonSerialized] private AbstractEntity target;
        [NonSerialized] private AbstractEntity source;

        public Task(AbstractEntity _target, double _length, T _type, AbstractEntity _source)
        {
            id = Guid.NewGuid().ToString("N");
            type = _type;
            status = Status.PROGRESS;
            target = _target;
            targetId = _target.GetId();
            source = _source;
            sourceId = _source != null ? _source.GetId() : null;
            length = (float)_length;
            startTicks = TimeManager.Instance.GetServerTime().Ticks;
        }

        /// <summary>
        /// For JsonUtility.
        /// </summary>
        public Task()
        {
        }

        public string GetId()
        {
            return id;
        }

        public AbstractEntity GetTarget()
        {
            if (target == null)
            {
                target = CityManager.Instance.GetEntity(targetId);
            }
            return target;
        }

        public AbstractEntity GetSource()
        {
            if (source == null && sourceId != null)
            {
                source = CityManager.Instance.GetEntity(sourceId);
            }
            return source;
        }

        /// <summary>
        /// Total seconds.
        /// </summary>
        public float GetLength()
        {
            return length;
        }

        /// <summary>
        /// Sets a new total length. The seconds already run are kept, not the progress fraction.
        /// </summary>
        public void ChangeLength(float _length)
        {
            length = _length;
        }

        /// <summary>
        /// Seconds run so far. A paused task keeps the seconds it had when paused.
        /// </summary>
        private double GetElapsedSeconds()
        {
            if (status == Status.PAUSED)
            {
                return pausedSeconds;
            }
            return (TimeManager.Instance.GetServerTime() - new DateTime(startTicks, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// 0 to 1. A finished task reads 1.
        /// </summary>
        public float GetProgress()
        {
            if (status == Status.COMPLETED || status == Status.QUICK_COMPLETED)
            {
                return 1.0f;
            }
            return Mathf.Clamp01((float)(GetElapsedSeconds() / length));
        }

        /// <summary>
        /// Moves the start so the task stands at the given progress.
        /// </summary>
        public void SetProgress(float _progress)
        {
            double elapsed = _progress * length;
            if (status == Status.PAUSED)
            {
                pausedSeconds = elapsed;
            }
            else
            {
                startTicks = TimeManager.Instance.GetServerTime().AddSeconds(-elapsed).Ticks;
            }
        }

        public double GetRemainingSeconds()
        {
            return Math.Max(0.0, length - GetElapsedSeconds());
        }

        /// <summary>
        /// PAUSED freezes the progress and PROGRESS resumes it. COMPLETED, QUICK_COMPLETED and
        /// CANCELLED end the task: it leaves the TaskManager, which raises its events when _notify
        /// is set. A task that has ended keeps its status.
        /// </summary>
        public void ChangeStatus(Status _status, bool _notify)
        {
            if (status != Status.PROGRESS && status != Status.PAUSED)
            {
                return;
            }
            if (_status == Status.PAUSED && status == Status.PROGRESS)
            {
                pausedSeconds = GetElapsedSeconds();
            }
            else if (_status == Status.PROGRESS && status == Status.PAUSED)
            {
                startTicks = TimeManager.Instance.GetServerTime().AddSeconds(-pausedSeconds).Ticks;
            }
            status = _status;
            if (status != Status.PROGRESS && status != Status.PAUSED)
            {
                TaskManager<T>.Instance.EndTask(this, _notify);
            }
        }

        /// <summary>
        /// A duration for display: "2d 5h", "1h 30m", "4m 10s" or "35s".
        /// </summary>
        public static string GetFormatedDate(double _seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Ceiling(Math.Max(0.0, _seconds)));
            if (time.Days > 0)
            {
                return string.Format("{0}d {1}h", time.Days, time.Hours);
            }
            if (time.Hours > 0)
            {
                return string.Format("{0}h {1}m", time.Hours, time.Minutes);
            }
            if (time.Minutes > 0)
            {
                return string.Format("{0}m {1}s", time.Minutes, time.Seconds);
            }
            return string.Format("{0}s", time.Seconds);
        }
    }
}
