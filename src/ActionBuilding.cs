using System;
using UnityEngine;
using Reborn.TaskManaging;
using UnityEngine.UI;

/// <summary>
/// Base for buildings that run timed tasks on a gladiator. Task completion and cancellation arrive
/// through TaskManager events.
/// </summary>
public abstract class ActionBuilding : Building
{
    public FENLAREXTaskProperty taskProperty;
    protected CityFighter currentGladiator = null;

    public abstract int GetMaxGladiatorsHealing();
    public abstract int GetMaxGladiatorsHealing(int _level);

    public abstract void StartAction(CityFighter _gladiator, float _time, FENLAREXResourcesCollection _cost,
        Slider _taskBar, bool _paidWithHardCoins, int _hardCoins, string _context, bool consumable = false);

    /// <summary>
    /// Check if gladiator can do the action of this building.
    /// </summary>
    /// <param name="_showErrors">Toggles information messages</param>
    /// <param name="_gladiator">the gladiator that will do the action</param>
    /// <returns>True if can do the action, false otherwise.</returns>
    public abstract ActionError CanDoAction(CityFighter _gladiator, string _context, bool _showErrors = true);

    /// <summary>
    /// Do de action to gladiator.
    /// </summary>
    /// <param name="_gladiator">The gladiator that will do an action.</param>
    /// <param name="_taskBar">The task bar ui element.</param>
    public abstract void DoAction(CityFighter _gladiator, string _context, Slider _taskBar = null);

    protected override void Start()
    {
        base.Start();
    }

    public virtual void OnEnable()
    {
        // Subscribed on every enable and removed in OnDisable.
        TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
        TaskManager<TaskTypes>.Instance.OnTaskCancel += HandleOnTaskCancel;
    }

    public virtual void OnDisable()
    {
        // The task manager may already be destroyed during teardown, so removal is guarded.
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnTaskCancel -= HandleOnTaskCancel;
        }
    }

    /// <summary>
    /// Passes only tasks sourced from this building whose type is neither PRODUCTION nor NONE.
    /// Overrides decide what to do with them.
    /// </summary>
    protected virtual void HandleOnTaskCancel(Task<TaskTypes> _task)
    {
        if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.NONE && _task.GetSource() == this)
        {
        }
    }

    protected virtual void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.NONE && _task.GetSource() == this)
        {
        }
    }

    /// <summary>
    /// Does nothing when the manager, the gladiator or its current task is missing. Otherwise the
    /// task is marked QUICK_COMPLETED.
    /// </summary>
    public void QuickCompleteAction(CityFighter _gladiator)
    {
        if (TaskManager<TaskTypes>.Instance == null)
            return;

        if (_gladiator == null)
            return;

        if (_gladiator.GetCurrentTask() == null)
            return;

        // Looks the task up again in the manager by id. The result of GetTask is used without a
        // null check.
        TaskManager<TaskTypes>.Instance.GetTask(_gladiator.GetCurrentTask().GetId()).ChangeStatus(Status.QUICK_COMPLETED, true);
    }

    public int GetActiveActionsInThisBuilding(TaskTypes _taskType)
    {
        return TaskManager<TaskTypes>.Instance.CountActiveTasksFromSource(this, _taskType);
    }

    /// <summary>
    /// Same value as GetTimeBonusReduction, so an override changes both.
    /// </summary>
    public float GetTotalBonus(BonusTypes _bonusType)
    {
        return GetTimeBonusReduction(_bonusType);
    }

    /// <summary>
    /// Returns the value GetBonus reports, or 1 when it reports none. Example: a reported 0.8
    /// returns 0.8.
    /// </summary>
    protected virtual float GetTimeBonusReduction(BonusTypes _bonusType)
    {
        float time = 1;
        if (GetBonus(_bonusType, true, false, out float reduce))
        {
            time = reduce;
        }

        return time;
    }

    #region SUBCLASS

    #region CLASS ActionError

    /// <summary>
    /// Subclass witch contains data referent to a failure to do the action of this building.
    /// </summary>
    public class ActionError
    {
        /// <summary>
        /// False when the gladiator cannot do the action. errorKey and errorMsg carry the reason.
        /// </summary>
        public bool canDoAction;
        public string errorMsg;
        public string errorKey;
    }

    #endregion CLASS ActionError

    #endregion SUBCLASS
}
