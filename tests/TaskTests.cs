/*
 * Drives a TaskManager over TaskTypes that sits on one object with a TimeManager, on a fresh
 * GameData. Each completion, cancellation and manual event is recorded as a string, so tests can
 * compare exact order. The first three tests create tasks against throwaway entities, then move
 * time with Engine.Advance or change a task's status directly. The last two run a whole session,
 * quit and start again, to check that task time survives a restart.
 */
using System.Collections.Generic;
using System.IO;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The task system: tasks run on server time and complete, are quick-completed, cancelled, paused
/// and re-lengthened, and one whose time ran out while the game was closed completes at the start.
/// </summary>
public class TaskTests : GameTest
{
    private readonly TaskManager<TaskTypes> manager;
    /// <summary>
    /// Event log shared by the handlers below; completions carry the task status, so a timed
    /// completion and a quick one can be told apart.
    /// </summary>
    private readonly List<string> events = new List<string>();

    public TaskTests()
    {
        // Each test gets its own GameData, so tasks from an earlier test cannot leak in.
        GameFSM.gameData = new GameData();
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<TimeManager>();
        manager = managers.AddComponent<TaskManager<TaskTypes>>();
        manager.OnTaskComplete += t => events.Add("complete " + t.status);
        manager.OnTaskCancel += t => events.Add("cancel");
        manager.OnManualTask += t => events.Add("manual");
    }

    private Task<TaskTypes> Create(string _target, float _seconds)
    {
        AbstractEntity target = new GameObject(_target).AddComponent<AbstractEntity>();
        // Every test task is an UPGRADE on its own new entity, and that entity is also passed as
        // the last argument.
        return manager.CreateTask(target, _seconds, TaskTypes.UPGRADE, false, null, false, target);
    }

    [Fact]
    public void TaskCompletesWhenItsTimeHasPassed()
    {
        Task<TaskTypes> task = Create("Farm", 10f);
        // A second task on a target that already has one is refused with null, even though its
        // type differs.
        Assert.Null(manager.CreateTask(task.GetTarget(), 5f, TaskTypes.PRODUCTION, false, null, false, null));

        Engine.Advance(5f);
        // 5 of 10 seconds have run, so progress is about 0.5 and nothing has fired yet.
        Assert.InRange(task.GetProgress(), 0.49f, 0.51f);
        Assert.Empty(events);

        // The extra 0.1 s pushes past the 10-second length; the task then fires one completion and
        // leaves the active UPGRADE list.
        Engine.Advance(5.1f);
        Assert.Equal(new[] { "complete COMPLETED" }, events);
        Assert.Empty(manager.GetActiveTasks(TaskTypes.UPGRADE));
    }

    [Fact]
    public void QuickCompleteAndCancelEndAtOnceWithTheirEvents()
    {
        Task<TaskTypes> quick = Create("Farm", 100f);
        Task<TaskTypes> cancelled = Create("Mine", 100f);

        manager.GetTask(quick.GetId()).ChangeStatus(Status.QUICK_COMPLETED, true);
        cancelled.ChangeStatus(Status.CANCELLED, true);
        // Completing an already cancelled task adds no event, so the log holds a single "cancel".
        cancelled.ChangeStatus(Status.COMPLETED, true);

        // A quick completion raises the complete event first and the manual event second.
        Assert.Equal(new[] { "complete QUICK_COMPLETED", "manual", "cancel" }, events);
        Assert.Null(manager.GetTask(quick.GetId()));
        Assert.False(manager.HasTaskType(cancelled.GetTarget(), TaskTypes.UPGRADE));
    }

    [Fact]
    public void PauseFreezesAndLengthChangesKeepTheSecondsRun()
    {
        Task<TaskTypes> task = Create("Farm", 10f);
        Engine.Advance(2f);
        task.ChangeStatus(Status.PAUSED, true);
        Engine.Advance(20f);
        // 2 of 10 seconds ran before the pause; the 20 paused seconds add nothing, so progress
        // stays at 0.2.
        Assert.InRange(task.GetProgress(), 0.19f, 0.21f);

        task.ChangeStatus(Status.PROGRESS, true);
        // The 2 seconds already run are kept, so a 4-second length gives progress 2/4 = 0.5.
        task.ChangeLength(4f);
        Assert.InRange(task.GetProgress(), 0.49f, 0.51f);
        task.SetProgress(0.25f);
        // 0.25 of 4 seconds is 1 second run, leaving about 3; advancing 3.1 seconds then completes
        // the task once.
        Assert.InRange(task.GetRemainingSeconds(), 2.9, 3.1);

        Engine.Advance(3.1f);
        Assert.Equal(new[] { "complete COMPLETED" }, events);
    }

    [Fact]
    public void TaskWhoseTimeRanOutWhileClosedCompletesAtTheNextStart()
    {
        Engine.Reset();
        Session session = StartSession(new StringWriter());
        Building headquarters = (Building)CityManager.Instance.GetEntity("Headquarters");
        headquarters.UpgradeBuilding(1, false);
        // Progress is forced to 1 and the game quits at once, so the completion has to happen
        // during the next start.
        TaskManager<TaskTypes>.Instance.GetActiveTasks(headquarters)[0].SetProgress(1f);
        session.Run("quit");

        StringWriter output = new StringWriter();
        Restart(output);
        Assert.Contains("[Headquarters] Headquarters, level 2", output.ToString());
        // Once it has completed at start-up, the task must no longer be held in the saved task
        // list.
        Assert.Empty(GameFSM.gameData.tasks);
    }

    [Fact]
    public void GameTimeWaitedBeforeARestartIsNotLost()
    {
        Session session = StartSession(new StringWriter());
        Building headquarters = (Building)CityManager.Instance.GetEntity("Headquarters");
        headquarters.UpgradeBuilding(1, false);
        session.Run("wait 20");
        // The remaining time is read after 20 seconds of game time, just before quitting.
        double remaining = TaskManager<TaskTypes>.Instance.GetActiveTasks(headquarters)[0].GetRemainingSeconds();
        session.Run("quit");

        StartSession(new StringWriter());
        headquarters = (Building)CityManager.Instance.GetEntity("Headquarters");

        // After restarting, at most one second may be gone from the remaining time, so the waited
        // 20 seconds are not restored.
        Assert.InRange(TaskManager<TaskTypes>.Instance.GetActiveTasks(headquarters)[0].GetRemainingSeconds(), remaining - 1, remaining);
    }
}
