using System;
using System.Collections.Generic;
using UnityEngine;
using Reborn.TaskManaging;

/// <summary>
/// Runs the game's tasks. The active ones (PROGRESS or PAUSED) live in the game data, so the save
/// keeps them; each frame the ones whose time has passed complete. A task that completed while the
/// game was closed completes on the first frame.
/// </summary>
public class TaskManager<T> : MonoBehaviour
{
    public static TaskManager<T> Instance;

    public event Action<Task<T>> OnTaskAdded;
    public event Action<Task<T>> OnTaskComplete;
    public event Action<Task<T>> OnTaskCancel;
    /// <summary>
    /// A task the player finished (QUICK_COMPLETED). OnTaskComplete is raised for it too.
    /// </summary>
    public event Action<Task<T>> OnManualTask;

    /// <summary>
    /// Types whose tasks are not completed when their time is up: they wait at full progress (a
    /// full production building) until cancelled, and the save keeps them.
    /// </summary>
    public List<T> keptWhenDone = new List<T>();

    private List<Task<T>> Tasks
    {
        get { return GameFSM.gameData.tasks as List<Task<T>>; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Task<T>[] tasks = Tasks.ToArray();
        for (int i = 0; i < tasks.Length; i++)
        {
            if (tasks[i].status == Status.PROGRESS && tasks[i].GetRemainingSeconds() <= 0.0 && !keptWhenDone.Contains(tasks[i].type))
            {
                tasks[i].ChangeStatus(Status.COMPLETED, true);
            }
        }
    }

    /// <summary>
    /// Starts a task of _time seconds on the target. Returns null when the target already runs
    /// GetMaxActivesTasks() tasks. _localNotification (a phone notification when done) and
    /// _startPaused are not used: no caller sets the second, and notifications are not sent here.
    /// </summary>
    public Task<T> CreateTask(AbstractEntity _target, double _time, T _type, bool _localNotification, TaskProperty _property, bool _startPaused, AbstractEntity _source)
    {
        if (GetActiveTasks(_target).Count >= _target.GetMaxActivesTasks())
        {
            Debug.LogWarning("TaskManager: " + _target.GetId() + " already runs its maximum of tasks.");
            return null;
        }
        Task<T> task = new Task<T>(_target, _time, _type, _source);
        Tasks.Add(task);
        if (OnTaskAdded != null)
            OnTaskAdded(task);
        return task;
    }

    /// <summary>
    /// Called by Task.ChangeStatus when a task ends: it leaves the active list and, with _notify,
    /// its event is raised.
    /// </summary>
    public void EndTask(Task<T> _task, bool _notify)
    {
        Tasks.Remove(_task);
        if (!_notify)
            return;
        if (_task.status == Status.CANCELLED)
        {
            if (OnTaskCancel != null)
                OnTaskCancel(_task);
            return;
        }
        if (OnTaskComplete != null)
            OnTaskComplete(_task);
        if (_task.status == Status.QUICK_COMPLETED && OnManualTask != null)
            OnManualTask(_task);
    }

    /// <summary>
    /// The active task with this id, or null.
    /// </summary>
    public Task<T> GetTask(string _id)
    {
        foreach (Task<T> task in Tasks)
        {
            if (task.GetId() == _id)
                return task;
        }
        return null;
    }

    public List<Task<T>> GetActiveTasks(AbstractEntity _target)
    {
        return Tasks.FindAll(t => t.targetId == _target.GetId());
    }

    public List<Task<T>> GetActiveTasks(T _type)
    {
        return Tasks.FindAll(t => t.type.Equals(_type));
    }

    public List<Task<T>> GetActiveTasks(AbstractEntity _target, T _type)
    {
        return Tasks.FindAll(t => t.targetId == _target.GetId() && t.type.Equals(_type));
    }

    public List<Task<T>> GetActiveTasksFromSource(AbstractEntity _source, T _type)
    {
        return Tasks.FindAll(t => t.sourceId == _source.GetId() && t.type.Equals(_type));
    }

    public int CountActiveTasksFromSource(AbstractEntity _source, T _type)
    {
        return GetActiveTasksFromSource(_source, _type).Count;
    }

    public bool HasTaskType(AbstractEntity _target, T _type)
    {
        return GetActiveTasks(_target, _type).Count > 0;
    }
}
