/*
 * Runs an infirmary's healing action, with per-level arrays giving how many gladiators can heal at
 * once and a time factor. DoAction checks gladiator and slot limits through CanDoAction and works
 * out time and cost from the gladiator's meta level and normalized health. It then either starts
 * the task directly or opens a hard-currency purchase window whose callback starts it. StartAction
 * tries to subtract the cost, creates a HEALING task through the task manager and logs analytics
 * events. When statue bonuses are added or cleared, running healing tasks are stretched to the new
 * duration while keeping their progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public class Infirmary : ActionBuilding
{
	/// <summary>
	/// Indexed by building level minus one; gives how many HEALING tasks this infirmary may run at
	/// once.
	/// </summary>
	public int[] maxGladiatorsHealing;
	/// <summary>
	/// Per-level multiplier passed into the task time formula; GetHealingTime reads it directly by
	/// level minus one.
	/// </summary>
	public float[] timeFactor;
	public ParticleSystem healParticles;

	public override int GetMaxGladiatorsHealing()
	{
		// Levels start at 1, so level 1 reads entry 0; a level of 0 gives index -1 and thus zero
		// slots.
		return GetMaxGladiatorsHealing(GetLevel() - 1);
	}

	public override int GetMaxGladiatorsHealing(int _level)
	{
		if (_level >= maxGladiatorsHealing.Length || _level < 0)
		{
			return 0;
		}

		return maxGladiatorsHealing[_level];
	}

	public float GetTimeFactor()
	{
		return GetTimeFactor(GetLevel() - 1);
	}

	public float GetTimeFactor(int _level)
	{
		if (_level >= timeFactor.Length || _level < 0)
		{
			return 0.0f;
		}

		return timeFactor[_level];
	}

	public override ActionError CanDoAction(CityFighter _gladiator, string _context, bool _showErrors = true)
	{
		ActionError actionError = new ActionError();

		// Counts healing tasks already running here; with 2 active and a limit of 2, no slot is
		// free.
		bool enoughInfirmariesSlots = GetActiveActionsInThisBuilding(TaskTypes.HEALING) < GetMaxGladiatorsHealing();
		// A gladiator that is already healing still passes, so only other actions mark it as busy.
		bool gladiatorActionAvailable = _gladiator.GetCurrentAction() == TaskTypes.NONE || _gladiator.GetCurrentAction() == TaskTypes.HEALING;
		actionError.canDoAction = enoughInfirmariesSlots && gladiatorActionAvailable;
		
        // The busy message wins when both checks fail, since only one message is kept.
        if (!gladiatorActionAvailable)
		{
			actionError.errorMsg = RebornLocalization.Get("GLADIATOR_BUSY");
		}
		else if (!enoughInfirmariesSlots)
		{
			actionError.errorMsg = RebornLocalization.Get("_UPGRADE_INFIRMARY_TO_HEAL_MORE_GLADIATORS");
		}

		if (_showErrors && !actionError.canDoAction)
		{
			ErrorMessageManager.Instance.ShowError(actionError.errorMsg, true);
		}

		return actionError;
	}

	public override void DoAction(CityFighter _gladiator, string _context, Slider _taskBar = null)
	{
		// Fully healed gladiators are skipped silently, with no error shown.
		if (_gladiator.IsHealed())
		{
            return;
		}

		if (_gladiator.IsIdle())
		{
            // CanDoAction shows its own error here, since _showErrors defaults to true.
            if (!CanDoAction(_gladiator, _context).canDoAction)
                return;

            float time = GetHealingTime(_gladiator);
			FENLAREXResourcesCollection cost = GetHealingCost(_gladiator);

			ResourcesCollection<ResourceTypes> notEnoughResources = FENLAREXResourcesManager.Instance.GetResourcesDiff(cost);
			int paidWithHardCoins = 0;

			// Starts at once only when the diff is all positive; otherwise the diff is handed to
			// the purchase window.
			if (ResourcesCollection<ResourceTypes>.AllPositives(notEnoughResources))
			{
				StartAction(_gladiator, time, cost, _taskBar, false, 0, _context);
			}
			else
			{
				// We don't have enough resources show buy hard window
				string windowTitle = RebornLocalization.GetAndReplace("NO_MONEY_TO_HEAL_MSG", "[VALUE]", _gladiator.GetGladiatorName());
                // The task starts only inside this callback and only if the player paid; time,
                // cost and task bar are captured by the closure.
                FENLAREXBuyHardWindow.Instance.Open(windowTitle, delegate(bool _paid) 
                {
                    if(_paid)
                        StartAction(_gladiator, time, cost, _taskBar, true, FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost, _context);
                }, null, new ResourcesCollection<ResourceTypes>[] { notEnoughResources });

				// Read right after opening the window, so the OPEN event below logs the total the
				// window shows before the player decides.
				paidWithHardCoins = FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost;
			}

            // EVENT DDNA HEAL GLADIATOR
            EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorHeal", EventTracker.ProcessStatus.OPEN, time, this, paidWithHardCoins, null, new FENLAREXResourcesCollection[] { cost });
		}
		else
		{
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GLADIATOR_BUSY"), true);
		}
	}

	protected override void HandleOnTaskComplete(Task<TaskTypes> _task)
	{
		base.HandleOnTaskComplete(_task);

        if (_task.type == TaskTypes.HEALING)
		{
			// Healing particles play at the building only for completed HEALING tasks, after the
			// base handling.
			ParticleSystemManager.Instance.Emit(healParticles.gameObject, transform.position, true);
		}
	}

	public override void StartAction(CityFighter _gladiator, float _time, FENLAREXResourcesCollection _cost, Slider _taskBar, bool _paidWithHardCoins, int _hardCoins, string _context, bool consumable=false)
	{
		// Resources are taken when the task starts, on the direct path and after a hard-coin
		// purchase alike.
		FENLAREXResourcesManager.Instance.TrySubstract(_cost, transform);
		EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Gladiator, "Heal");

		// The gladiator is the target and this building the source, which lets RefreshActions find
		// the task later and recompute its length.
		currentGladiator = _gladiator;
        Task<TaskTypes> task = TaskManager<TaskTypes>.Instance.CreateTask(
                    _gladiator,
                    _time,
                    TaskTypes.HEALING,
                    true,
                    taskProperty as HealingTaskProperty,
                    false,
                    this);

        if (_taskBar != null)
            _taskBar.GetComponent<FENLAREXProgressBar>().InitBar(this, task);

        // EVENT DDNA HEAL GLADIATOR
        EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorHeal", EventTracker.ProcessStatus.START, _time, this, _hardCoins, null, new FENLAREXResourcesCollection[] { new FENLAREXResourcesCollection(ResourceTypes.GOLD, _cost.quantity) });

		if (_paidWithHardCoins)
		{
			// Hard coins spent are logged as a separate removal, with the total read from the
			// purchase window again.
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.Gladiator, "Heal");
		}
	}

	public float GetHealingTime(CityFighter _fighter)
    {
        int fighterLevel = _fighter.Data.GetMetaLevel();
        int infirmaryLevel = GetLevel() - 1;
        float normalizedHealth = _fighter.Data.normalizedHealth;
        // A NaN health value is replaced by 0.2 so time and cost stay defined.
        if(float.IsNaN(normalizedHealth)) normalizedHealth = 0.2f;
		// The fighter's meta level picks the requirement row and the infirmary level picks the
		// time factor; both are used as array indexes.
		float time = (taskProperty as HealingTaskProperty).requirements[fighterLevel].GetTaskTime(normalizedHealth, timeFactor[infirmaryLevel]);

		// Get health bonus
		float healthBonus = GetTimeBonusReduction(BonusTypes.HEALING_TRAINING_TIME);

		// The bonus is a multiplier: a base time of 100 seconds with a factor of 0.8 becomes 80.
		return time * healthBonus;
	}

	public FENLAREXResourcesCollection GetHealingCost(CityFighter _gladiator)
	{
		float normalizedHealth = _gladiator.Data.normalizedHealth;
        if(float.IsNaN(normalizedHealth)) normalizedHealth = 0.2f;
        // Cost depends only on meta level and health, not on the infirmary level.
        return (taskProperty as HealingTaskProperty).requirements[_gladiator.Data.GetMetaLevel()].GetTaskCost(normalizedHealth);
	}

    public override void ClearBonus(SculptorStatue _statue)
    {
        base.ClearBonus(_statue);
        // Removing a statue bonus changes healing time, so running tasks are rescaled.
        RefreshActions();
    }

    public override bool RegisterBonus(SculptorStatue _sculptorStatue)
    {
        bool registered = base.RegisterBonus(_sculptorStatue);
        // Running tasks are rescaled only when the base class accepted the statue.
        if (registered)
            RefreshActions();
        return registered;
    }

    public override void RefreshActions()
    {
        base.RefreshActions();
        List<Task<TaskTypes>> activeTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.HEALING);
        for (int i = 0; i < activeTasks.Count; i++)
        {
            Task<TaskTypes> task = activeTasks[i];
            // Progress is read before the length changes and restored after, so a task 40% done
            // stays 40% done under the new duration.
            float progress = task.GetProgress();
            task.ChangeLength(this.GetHealingTime(task.GetTarget() as CityFighter));
            task.SetProgress(progress);
        }
    }

    protected override float GetTimeBonusReduction(BonusTypes _bonusType)
    {
        // The infirmary's own bonus for the requested type is combined with the VIP bonus, whose
        // lookup is fixed to HEALING_TRAINING_TIME.
        base.GetBonus(_bonusType, true, false, out float infirmaryBonus);
        GeneralBonusData vipPlayerBonus = GameFSM.gameData.GetGeneralBonus(GeneralBonusReason.VIPPLAYER, BonusTypes.HEALING_TRAINING_TIME);
        float vipBonus = 1.0f;
        if (vipPlayerBonus != null)
        {
            vipBonus = vipPlayerBonus.bonusValue;
        }
        // With no VIP bonus the factor is 1 and only the infirmary bonus applies; 0.9 times 0.8
        // gives 0.72.
        return infirmaryBonus * vipBonus;
    }
}
