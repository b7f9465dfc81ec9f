/*
 * Accumulates a resource over time by treating storage as the progress of one PRODUCTION task:
 * progress 0 is empty, 1 is full at current capacity, and the task length is the time to fill it.
 * Collecting pays out the stored amount, cancels the task and starts a new one whose starting
 * progress equals what could not be added. Each frame, progress is checked against a minimum and a
 * full state, and events are raised on crossings. Upgrade tasks on this building cancel production
 * when added and restart it when complete. Statue bonuses change capacity and rate, so the task
 * length is recomputed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Reborn.TaskManaging;

public class ProductionBuilding : Building
{
    public delegate void MaxCapacity(Building _building);
    public delegate void MinResourcesReached(Building _building);
    public delegate void ResourcesCollected(Building _building);

    public event MaxCapacity OnMaxCapacity;

    public event MinResourcesReached OnMinResourcesReached;

    public event ResourcesCollected OnResourcesCollected;

	[Serializable]
	public class ProductionBuildingLevel
	{
		public int maxCapacity;
		public float ratioPerSecond;
	}

	/// <summary>
	/// Seconds per hour, used to turn the per-second rate into a whole-number hourly rate.
	/// </summary>
	private static readonly float SECONDS_HOURS_RATIO = 3600.0f;

	public ResourceTypes resource;
	public ProductionBuildingLevel[] productionLevels;
	public Vector2 harvestIconOffset = new Vector2(0.0f, 5.5f);

    /// <summary>
    /// The task whose progress stands for stored resources; null while no production runs, such as
    /// during an upgrade.
    /// </summary>
    private Task<TaskTypes> currentproductionTask;

	// Controls if minimum amount has been collected
	private bool minimumReached;
	/// <summary>
	/// Set while storage is full, so OnMaxCapacity fires once per filling rather than every frame.
	/// </summary>
	private bool maximumReached;

    /// <summary>
    /// Fraction of capacity that counts as the minimum; at 0 the minimum is instead any stored
    /// unit.
    /// </summary>
    [Range(0f, 1f)]
    public float minimumProgress = 0.05f;

	protected override void Awake()
	{
		base.Awake();
		minimumReached = false;
	}

	protected override void Start()
	{
		base.Start();
		// Spectators never start production or subscribe to task events.
		if (!GameFSM.Instance.isSpectator)
			StartToProduce(0.0f);
	}

	void OnEnable()
	{
		if (!GameFSM.Instance.isSpectator)
		{
			TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
			TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
		}
	}

	void OnDisable()
	{
		// The manager may already be gone when this is disabled, so it is checked before
		// unsubscribing.
		if (!GameFSM.Instance.isSpectator
			&& TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
			TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
		}
	}

	protected override void Update()
	{
		base.Update();

        CacheAndNotifyCapacities();
	}

    private void CacheAndNotifyCapacities()
    {
        // With no task there is nothing to check, and the flags keep their last values.
        if (currentproductionTask == null)
            return;

        float progress = currentproductionTask.GetProgress();

        // Checks min capacity
        if (minimumProgress == 0)
        {
            // At a zero threshold progress alone can't tell, so the floored stored amount is used:
            // capacity 100 at progress 0.005 stores 0 and stays unreached, while at 0.01 it stores
            // 1.
            if (!minimumReached)
            {
                minimumReached = GetStoredResources() > 0;
                if (minimumReached && OnMinResourcesReached != null)
                    this.OnMinResourcesReached(this);
            }
        }
        else if (!minimumReached && progress >= minimumProgress)
        {
            // The event fires on the rising edge only; dropping below the threshold clears the
            // flag so it can fire again.
            minimumReached = true;
            if (OnMinResourcesReached != null)
                this.OnMinResourcesReached(this);
        }
        else if (minimumReached && progress < minimumProgress)
        {
            minimumReached = false;
        }

        // Check max capacity
        if (!maximumReached && IsFilled())
        {
            maximumReached = true;
            if (OnMaxCapacity != null)
                this.OnMaxCapacity(this);
        }
        else if (maximumReached && !IsFilled())
        {
            maximumReached = false;
        }
    }

	// Only start or resume production if it is idle
    private bool StartToProduce(float _initialProgress)
	{
		// Unplaced buildings and ones being upgraded do not produce; callers treat false as no
		// task.
		if (!IsPlaced() || IsUpgradeActive())
		{
            return false;
		}

		// Any active task returned for this building, of any type, prevents creating a new one;
		// the else branch then looks only for a PRODUCTION task.
		List<Task<TaskTypes>> tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(this);

        // Create new one if not exist
		if (tasks.Count == 0)
		{
    		// The length is the time to fill capacity, so progress maps straight to the stored
    		// fraction.
    		currentproductionTask = TaskManager<TaskTypes>.Instance.CreateTask(
				this,
				TimeToFillCapacity(),
				TaskTypes.PRODUCTION,
				false,
                buildTaskProperty,
				false,
				this);
            // The starting progress carries over leftovers after a collection; 0 starts empty.
            currentproductionTask.SetProgress(_initialProgress); //Repostition task to a correct place
		}
        // Get the existing task
		else
		{
			currentproductionTask = TaskManager<TaskTypes>.Instance.GetActiveTasks(this, TaskTypes.PRODUCTION)[0];
			// A paused production task is resumed rather than replaced.
			if (currentproductionTask.status == Status.PAUSED)
			{
				currentproductionTask.ChangeStatus(Status.PROGRESS, true);
			}
		}

        return true;
	}

	public void CollectResources(string _context)
	{
		// The stored amount is floored from progress, so capacity 100 at progress 0.456 gives 45,
		// and the extra 0.006 is dropped when the task restarts.
		int resources = GetStoredResources();

		// TryAdd returns how much it actually added, which may be less than asked; when it is
		// zero, the task is left untouched.
		int resourcesAdded = FENLAREXResourcesManager.Instance.TryAdd(resource, resources, transform, true);

		if (resourcesAdded > 0)
		{
			int resourcesLeft = resources - resourcesAdded;

			// EVENT TRACKING COLLECT RESOURCES
			EventTracker.Instance.AddResource(resource, resourcesAdded, EventTracker.ResourcesEventsTypes.City, _context);

			// Recalculate normalized progress
			float normalizedSetOnProgress = 0.0f;
			if (resourcesLeft > 0.0f)
			{
				// The leftover becomes the new starting progress: 45 stored, 30 added and capacity
				// 100 leave 15, giving progress 0.15.
				normalizedSetOnProgress = resourcesLeft / (float)GetCapacity();
			}

			// Cancel
			currentproductionTask.ChangeStatus(Status.CANCELLED, true);
			// Create new one
			bool canProduce = StartToProduce(normalizedSetOnProgress);
			// Recomputed from the current task's progress, so a leftover above the threshold keeps
			// the flag set and OnMinResourcesReached is not raised again.
			minimumReached = currentproductionTask.GetProgress() > minimumProgress;

			// If production cannot restart, the reference is dropped so stored resources read as
			// zero.
			if (!canProduce)
			{
				currentproductionTask = null;
			}

            if (OnResourcesCollected != null)
                this.OnResourcesCollected(this);
		}
	}

	public int GetStoredResources()
	{
		int result = 0;
		if (currentproductionTask != null)
		{
			float part = currentproductionTask.GetProgress();
			// Floored: capacity 120 at progress 0.5 stores 60, and at 0.499 it stores 59.
			result = Mathf.FloorToInt(GetCapacity() * part);
		}

		return result;
	}

	public float GetNormalizedStorageCapacity()
	{
		return currentproductionTask == null ? 0.0f : currentproductionTask.GetProgress();
	}

	private double TimeToFillCapacity()
	{
		// Capacity divided by the per-second rate gives seconds: 1000 units at 0.5 per second take
		// 2000 seconds. A rate of 0 gives infinity through float division.
		return GetCapacity() / GetProductionRatioInSeconds();
	}

	public int GetCapacity()
	{
		return GetCapacity(GetLevel() - 1);
	}

	public int GetCapacity(int _level)
	{
		if (_level >= productionLevels.Length || _level < 0)
		{
			return 0;
		}
        // The PRODUCTION bonus is a fraction added on top: capacity 200 with a bonus of 0.25 gives
        // 250, rounded to the nearest integer.
        GetBonus(BonusTypes.PRODUCTION, true, true, out float bonus);
        return Mathf.RoundToInt( productionLevels[_level].maxCapacity + productionLevels[_level].maxCapacity * bonus);
	}

	public float GetProductionRatioInSeconds()
	{
		return GetProductionRatioInSeconds(GetLevel() - 1);
	}

	public float GetProductionRatioInSeconds(int _level)
	{
		if (_level >= productionLevels.Length || _level < 0)
		{
			return 0.0f;
		}

        GetBonus(BonusTypes.PRODUCTION, true, true, out float bonus);
        float ratio = productionLevels[_level].ratioPerSecond;
        // The same bonus scales the rate, so apart from capacity rounding the fill time is
        // unchanged by the bonus.
        return ratio + (ratio * bonus);
	}

	public int GetProductionRatioInHours()
	{
		return GetProductionRatioInHours(GetLevel() - 1);
	}

	public int GetProductionRatioInHours(int _level)
	{
		// 0.05 per second times 3600 gives 180 per hour, with any fraction floored.
		return Mathf.FloorToInt(GetProductionRatioInSeconds(_level) * ProductionBuilding.SECONDS_HOURS_RATIO);
	}

    public bool IsFilled()
    {
        bool result = false;
        // Compares the floored stored amount with capacity, so capacity 100 at progress 0.999
        // stores 99 and is not full.
        if (GetStoredResources() == GetCapacity())
        {
            result = true;
        }

        return result;
    }

    public bool IsMinimumCapacityReached()
    {
        // Refreshes the flags first so the answer is current between frames; this call may raise
        // the events itself.
        CacheAndNotifyCapacities();
        return minimumReached;
    }

	public bool AreWarehousesFilled()
	{
		float capacityDiff = GetGeneralCapacityDiff();
		float production = GetStoredResources();

		// Compares the capacity diff for adding the stored amount with the negated stored amount;
		// storing 40 counts as filled only when the diff is exactly -40.
		return capacityDiff == -production;
	}

	public float GetGeneralCapacityDiff()
	{
		return GetGeneralCapacityDiff(resource, GetStoredResources());
	}

	private float GetGeneralCapacityDiff(ResourceTypes _resource, int _quantityToAdd)
	{
		return FENLAREXResourcesManager.Instance.GetCapacityDiff(_resource, _quantityToAdd);
	}

	void HandleOnTaskAdded(Task<TaskTypes> _task)
	{
		// Cancel production
		if (_task.type == TaskTypes.UPGRADE && _task.GetTarget() == this && currentproductionTask != null)
		{
			// An upgrade of this building cancels production and clears the reference, so stored
			// resources read zero until the upgrade completes.
			currentproductionTask.ChangeStatus(Status.CANCELLED, true);
			currentproductionTask = null;
		}
	}

	void HandleOnTaskComplete(Task<TaskTypes> _task)
	{
		// Re-enable Production if is inactive
		if (_task.type == TaskTypes.UPGRADE && _task.GetTarget() == this)
		{
			// Production restarts from empty once the upgrade completes.
			StartToProduce(0.0f);
		}
	}

    public override void ClearBonus(SculptorStatue _statue)
    {
        // Bonus changes are ignored until the building is placed.
        if (!this.IsPlaced())
            return;
        base.ClearBonus(_statue);
        RefreshActions();
    }

    public override bool RegisterBonus(SculptorStatue _statue)
    {
        if (!this.IsPlaced())
            return false;
        bool result = base.RegisterBonus(_statue);

        if (result)
            RefreshActions();
        return result;
    }

    public override void RefreshActions()
    {
        base.RefreshActions();
	    if (currentproductionTask != null)
		{
            // Capacity and rate may both have changed with the bonus, so the fill time of the
            // running task is recomputed.
            currentproductionTask.ChangeLength((float)TimeToFillCapacity());
		}
    }
}
