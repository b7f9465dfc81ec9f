/*
 * Building that runs training and level-up tasks for city fighters of one FighterTypes value.
 * CanDoAction checks slots, level cap, type and idleness. DoAction picks the cost and time for the
 * context and either pays directly or through a hard-currency window, and StartAction deducts
 * resources, creates a task sourced from this building and spawns a visual fighter. Per-level
 * arrays are indexed by building level minus one. When a task completes or is cancelled, the
 * visual is detached and GetGladiatorAnimation looks for another active task to show. asyncId
 * marks whether a visual has been requested, and bonus changes rescale running tasks while keeping
 * their progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Reborn.TaskManaging;
using UnityEngine.UI;

public class TrainingBuilding : ActionBuilding
{
    /// <summary>
    /// Highest fighter meta level this building accepts, with one entry per building level starting
    /// at index 0.
    /// </summary>
    public int[] maxGladiatorLevelLevels;
    /// <summary>
    /// Shared slot count per building level. Training and level-up tasks both count against it.
    /// </summary>
    public int[] maxGladiators;
    /// <summary>
    /// Indexed directly by building level minus one in GetTrainingTime, so it needs an entry for
    /// every level the building can reach.
    /// </summary>
    public float[] timeFactor;
    public FighterTypes type;
    public GameObject hitParticles;
    public AudioClip[] hitAudioClip;
    public Transform particlesAnchor;
    public Transform fighterAnchor;
    public TrainingLevelUpTraskProperty trainingLevelUpTaskProperty;

    bool alreadyRotated = false;
    /// <summary>
    /// An empty string means no visual fighter has been requested. It is set before the async load
    /// starts and cleared in DettachFighter.
    /// </summary>
    string asyncId = string.Empty;
    Task<TaskTypes> currentActionTask;
    TrainingTaskProperty trainingTaskProperty;
    /// <summary>
    /// Shown instead of a 3D fighter when the city has reached its fighter limit.
    /// </summary>
    GladiatorThumbnail thumbnailInstance;
    GameObject currentAttchedFighter;

    public int GetMaxGladiatorLevel()
    {
        // GetLevel is one-based, so building level 3 reads index 2.
        return GetMaxGladiatorLevel(this.GetLevel() - 1);
    }

    public int GetMaxGladiatorLevel(int _level)
    {
        // Out-of-range levels give 0. At building level 0, index -1 returns 0, so no fighter above
        // meta level 0 fits.
        if (_level >= this.maxGladiatorLevelLevels.Length || _level < 0)
        {
            return 0;
        }
        return this.maxGladiatorLevelLevels[_level];
    }

    public override int GetMaxGladiatorsHealing()
    {
        return GetMaxGladiatorsHealing(GetLevel() - 1);
    }

    public override int GetMaxGladiatorsHealing(int _level)
    {
        // A result of 0 means no slots, so StartAction's capacity check then always fails.
        if (_level >= maxGladiators.Length || _level < 0)
        {
            return 0;
        }

        return maxGladiators[_level];
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Rebuilds the visual fighter once the scene and its existing tasks are ready.
        GameFSM.SceneInitialized += TasksInitialized;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        GameFSM.SceneInitialized -= TasksInitialized;
    }

    void TasksInitialized(UserInfo _user)
    {
        this.GetGladiatorAnimation();
    }

    public void GetGladiatorAnimation()
    {
        List<Task<TaskTypes>> trainingTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.TRAINING);
        List<Task<TaskTypes>> levelingUpTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.LEVELING_UP);
        CityFighter gladiator = null;

        // Targets are cast directly, so every task from this source must target a CityFighter.
        // Only fighters of this building's type count, and the last match wins.
        for (int i = 0; i < trainingTasks.Count; i++)
        {
            CityFighter fighter = (CityFighter)trainingTasks[i].GetTarget();
            if (fighter.Data.type == this.type)
            {
                gladiator = fighter;
            }
        }

        // Level-up tasks are scanned after training tasks, so a levelling-up fighter wins over a
        // training one.
        for(int i = 0; i < levelingUpTasks.Count; i++)
        {
            CityFighter fighter = (CityFighter)levelingUpTasks[i].GetTarget();
            if (fighter.Data.type == this.type)
            {
                gladiator = fighter;
            }
        }

        // Skips the spawn when a visual has already been requested, so the same building never
        // loads two.
        if(gladiator != null && string.IsNullOrEmpty(this.asyncId))
        {
            this.InstantiateGladiatorForTrain(gladiator);
        }
    }

    public void AttachFighter(GameObject _fighter)
    {
        // If a fighter is already attached, _fighter is not stored and the current fighter is
        // re-parented instead.
        if (this.currentAttchedFighter == null)
        {
            this.currentAttchedFighter = _fighter;
        }

        // Zeroing the local pose places the fighter exactly on fighterAnchor.
        this.currentAttchedFighter.transform.parent = this.fighterAnchor;
        this.currentAttchedFighter.transform.localPosition = Vector3.zero;
        this.currentAttchedFighter.transform.localRotation = Quaternion.identity;
        // Each hit event from the fighter's animation plays the building's hit sound and
        // particles.
        this.currentAttchedFighter.GetComponent<AnimationNotifier>().OnHit += this.HandleOnHit;

        this.currentAttchedFighter.GetComponent<FighterCityController>().StartTraining();
    }

    public void DettachFighter()
    {
        // Dropping the request and clearing the id lets GetGladiatorAnimation or StartAction
        // request a new visual.
        FighterManager.Instance.RemoveAsyncRequest(this.asyncId);
        this.asyncId = string.Empty;

        if (this.currentAttchedFighter != null)
        {
            // Balances the increment made in the load callback of InstantiateGladiatorForTrain.
            CityManager.Instance.gladiatorsAlive--;
            this.currentAttchedFighter.transform.parent = null;
            // Unsubscribes before destroying the fighter so the handler no longer references it.
            this.currentAttchedFighter.GetComponent<AnimationNotifier>().OnHit -= this.HandleOnHit;
            this.currentAttchedFighter.GetComponent<FighterCityController>().StopTraining();

            GameObject.Destroy(this.currentAttchedFighter);
        }
        else if (this.thumbnailInstance != null)
        {
            this.thumbnailInstance.gameObject.SetActive(false);
            this.thumbnailInstance = null;
        }
    }

    void HandleOnHit()
    {
        this.DoAnimationAction();
        // hitAudioClip must be non-empty, because with length 0 Random.Range returns 0 and the
        // index is out of bounds. The integer overload excludes its upper bound, so any clip can
        // be picked. The last argument is a random factor between 0.9 and 1.1.
        SoundManager.Instance.Play3DSound(this.hitAudioClip[UnityEngine.Random.Range(0, this.hitAudioClip.Length)], this.particlesAnchor.position, UnityEngine.Random.Range(0.9f, 1.1f));
        ParticleSystemManager.Instance.Emit(hitParticles, particlesAnchor.position);
    }

    string GetAsyncId(FighterData _fighter)
    {
        // A fighter id of "abc" gives "abc_TRAINING".
        return _fighter.id + "_TRAINING";
    }

    protected override void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.TRAINING || _task.type == TaskTypes.LEVELING_UP)
        {
            // Reference comparison, so tasks from other buildings are ignored.
            if (_task.GetSource() == (System.Object)this)
            {
                CityFighter gladiator = _task.GetTarget() as CityFighter;
                if (gladiator != null)
                {
                    // The base completion runs only for CityFighter targets, but detaching and
                    // re-scanning happen in every case.
                    base.HandleOnTaskComplete(_task);
                }

                this.DettachFighter();

                this.GetGladiatorAnimation();
            }
        }
    }

    protected override void HandleOnTaskCancel(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.TRAINING || _task.type == TaskTypes.LEVELING_UP)
        {
            if (_task.GetSource() == (System.Object)this)
            {
                // Unlike completion, the base cancel runs without checking the target type.
                base.HandleOnTaskCancel(_task);
                this.DettachFighter();
                this.GetGladiatorAnimation();
            }
        }
    }

    public override ActionError CanDoAction(CityFighter _gladiator, string _context, bool _showErrors = true)
    {
        ActionError res = new ActionError();

        // A leveling-up request happens only from the "PROMOTE_WINDOW" context and only when the
        // fighter can level up or be promoted.
        bool isLevelingUp = _context == "PROMOTE_WINDOW" && (_gladiator.Data.CanLevelUp() || _gladiator.Data.CanPromote());
        // A fighter already in this building passes the slot check even when all slots are taken.
        bool alreadyInside = currentGladiator != null && currentGladiator.GetId() == _gladiator.GetId();
        // With 2 slots, one training task plus one level-up task leaves no space.
        int currentTrainingGladiators = GetActiveActionsInThisBuilding(TaskTypes.TRAINING) + GetActiveActionsInThisBuilding(TaskTypes.LEVELING_UP);
        bool hasSpaceInTraining = alreadyInside || currentTrainingGladiators < this.GetMaxGladiatorsHealing();
        int gladiatorLevel = _gladiator.Data.GetMetaLevel(true);
        bool fitsTrainingLevel = GetMaxGladiatorLevel() >= gladiatorLevel;
        bool hasResources = true;
        // The last-level limit blocks only level-up requests, not training.
        bool isMaxLevel = FighterManager.Instance.IsLastLevel(_gladiator.Data) && isLevelingUp;
        bool idle = _gladiator.IsIdle();
        bool correctType = _gladiator.Data.type == this.type;

        res.canDoAction = hasSpaceInTraining && fitsTrainingLevel && hasResources && !isMaxLevel && idle && correctType;

        // Only the first failing check, in this order, sets the error key: type, level fit, max
        // level, busy, then space.
        if (!correctType)
        {
            res.errorKey = "GLADIATOR_TYPE_TRAINING";
        }
        else if(!hasResources)
        {
            res.errorKey = "GLADIATOR_MAX_TRAINED";
        }
        else if (!fitsTrainingLevel)
        {
            res.errorKey = "UPGRADE_TRAINING_TO_TRAIN";
        }
        else if (isMaxLevel)
        {
            res.errorKey = "GLADIATOR_MAX_LEVEL";
        }
        else if (!idle)
        {
            res.errorKey = "GLADIATOR_BUSY";   
        }
        else if (!hasSpaceInTraining)
        {
            List<BaseBuilding> trainings = CityManager.Instance.GetEntitiesOfType<TrainingBuilding>();

            // With one training building and one active task here, the message is WAIT_TO_TRAIN.
            // With three buildings and two active tasks, it asks to upgrade and includes this
            // building's name.
            if (trainings.Count <= currentTrainingGladiators)
            {
                res.errorKey = "WAIT_TO_TRAIN";
            }
            else
            {
                res.errorKey = "UPGRADE_TRAINING_TO_TRAIN_MORE_GLADIATORS";
                res.errorMsg = RebornLocalization.Get(res.errorKey, RebornLocalization.Get(nameKey));
            }
        }

        if (string.IsNullOrEmpty(res.errorMsg))
        {
            res.errorMsg = RebornLocalization.Get(res.errorKey);
        }

        // This key overrides the plain message from the earlier step with one that includes the
        // building's localized name.
        if (res.errorKey == "UPGRADE_TRAINING_TO_TRAIN")
        {
            res.errorMsg = RebornLocalization.Get(res.errorKey, RebornLocalization.Get(nameKey));
        }

        if (_showErrors && !res.canDoAction)
        {
            ErrorMessageManager.Instance.ShowError(res.errorMsg);
        }

        return res;
    }

    public override void DoAction(CityFighter _gladiator, string _context, Slider _taskBar = null)
    {
        bool isLevelingUp = _context == "PROMOTE_WINDOW" && (_gladiator.Data.CanLevelUp() || _gladiator.Data.CanPromote());
        ActionError actionError = this.CanDoAction(_gladiator, _context, true);

        // A level-up may go ahead even when CanDoAction fails, for example when the fighter is
        // busy training, as long as its level is within this building's cap. StartAction then
        // pauses or cancels the fighter's current task.
        if(actionError.canDoAction || (isLevelingUp && GetMaxGladiatorLevel() >= _gladiator.GetLevel(false)))
        {
            FENLAREXResourcesCollection cost = null;
            if (isLevelingUp)
            {
                cost = GetLevelingUpCost(_gladiator);
            }
            else
            {
                cost = this.GetTrainingCost(_gladiator);
            }

            float time = 0;
            if (isLevelingUp)
            {
                time = GetLevelingUpTime(_gladiator);
            }
            else
            {
                time = GetTrainingTime(_gladiator);
            }

            // AllPositives on the difference means every required resource is covered. Otherwise
            // the buy window receives the shortfall.
            ResourcesCollection<ResourceTypes> difference = FENLAREXResourcesManager.Instance.GetResourcesDiff(cost);

            int hardCoinCost = 0;
            if (ResourcesCollection<ResourceTypes>.AllPositives(difference))
            {
                StartAction(_gladiator, time, cost, _taskBar, false, 0, _context, false);
            }
            else
            {
                string message = RebornLocalization.Get("BUY_RESOURCES_MESSAGE_TRAINING", _gladiator.Data.name);
                // The action starts only if the player completes the hard-currency purchase.
                FENLAREXBuyHardWindow.Instance.Open(message, (paid) =>
                {
                    if (paid)
                    {
                        StartAction(_gladiator, time, cost, _taskBar, true, FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost, _context, false);
                    }
                }, null, difference);

                // Read right after the window opens, for the OPEN tracking event below.
                hardCoinCost = FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost;
            }

            // The OPEN event is sent in both paths. In the purchase path, it is sent before the
            // player answers.
            if (isLevelingUp)
            {
                EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorLevelUp", EventTracker.ProcessStatus.OPEN, time, this, hardCoinCost, null, new FENLAREXResourcesCollection[] { cost }, null);
            }
            else
            {
                EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorTrain", EventTracker.ProcessStatus.OPEN, time, this, hardCoinCost, null, new FENLAREXResourcesCollection[] { cost }, null);
            }
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(actionError.errorMsg);
        }
    }

    void InstantiateGladiatorForTrain(CityFighter _fighter)
    {
        if (CityManager.Instance.gladiatorsAlive < QualitySettingsConfigurator.Instance.MaxNumberOfFightersInCity)
        {
            this.asyncId = this.GetAsyncId(_fighter.Data);
            FighterManager.Instance.InstantiateAsyncFighter(this.asyncId, _fighter.Data, true, true, (go, data) =>
            {
                // Counted once loaded: a request dropped before then takes no slot.
                CityManager.Instance.gladiatorsAlive++;
                Animator anim = go.GetComponent<Animator>();

                if (anim != null)
                {
                    anim.Play("IdleCombat");
                }

                this.AttachFighter(go);
            }, null, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY);
        }
        else 
        {

            this.asyncId = this.GetAsyncId(_fighter.Data);
            FighterManager.Instance.InstantiateAsyncFighter(this.asyncId, _fighter.Data, true, true, (go, data) =>
            {
                this.thumbnailInstance = CityHud.Instance.CreateGladiatorThumbnail(this, _fighter.Data.id + "_FULL", _fighter.Data.name, go, "FIGHTER_WINDOW_3D");
            }, null, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY);
        }
    }

    /// <summary>
    /// Deducts the cost, creates the task with this building as its source, then spawns the visual
    /// unless the building already holds one.
    /// </summary>
    public override void StartAction(CityFighter _gladiator, float _time, FENLAREXResourcesCollection _cost, Slider _taskBar, bool _paidWithHardCoins, int _hardCoins, string _context, bool consumable = false)
    {
        // An as-cast, so this is null when taskProperty is not a TrainingTaskProperty.
        trainingTaskProperty = this.taskProperty as TrainingTaskProperty;

        // Slots are checked again here. When all are full, nothing is deducted and no task is
        // created.
        if(GetActiveActionsInThisBuilding(TaskTypes.TRAINING) + GetActiveActionsInThisBuilding(TaskTypes.LEVELING_UP) < GetMaxGladiatorsHealing())
        {
            FENLAREXResourcesManager.Instance.TrySubstract(_cost, transform);
            currentGladiator = _gladiator;

            bool isLevelingUp = _context == "PROMOTE_WINDOW" && (_gladiator.Data.CanLevelUp() || _gladiator.Data.CanPromote());
            if (isLevelingUp)
            {
                // Before a level-up, a healing task is cancelled and a training task is paused, so
                // the fighter can take the new level-up task.
                TaskTypes actionTask = _gladiator.GetCurrentAction();
                if (actionTask != TaskTypes.NONE)
                {
                    if (actionTask == TaskTypes.HEALING)
                    {
                        _gladiator.GetCurrentTask().ChangeStatus(Status.CANCELLED, true);
                    }
                    else if (actionTask == TaskTypes.TRAINING)
                    {
                        _gladiator.GetCurrentTask().ChangeStatus(Status.PAUSED, true);
                    }
                }
            }

            if (isLevelingUp)
            {
                // Level-up tasks use trainingLevelUpTaskProperty, and training tasks use the cast
                // taskProperty.
                currentActionTask = TaskManager<TaskTypes>.Instance.CreateTask(currentGladiator, _time, TaskTypes.LEVELING_UP, false, trainingLevelUpTaskProperty, false, this);
                EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Gladiator, "LevelUp");
                EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorLevelUp", EventTracker.ProcessStatus.START, _time, this, _hardCoins, null, new FENLAREXResourcesCollection[] { _cost }, null);
            }
            else
            {
                currentActionTask = TaskManager<TaskTypes>.Instance.CreateTask(currentGladiator, _time, TaskTypes.TRAINING, false, trainingTaskProperty, false, this);
                EventTracker.Instance.RemoveResource(_cost.type, _cost.quantity, EventTracker.ResourcesEventsTypes.Gladiator, "Training");
                EventTracker.Instance.GladiatorActionDDNA(_gladiator.Data, "gladiatorTrain", EventTracker.ProcessStatus.START, _time, this, _hardCoins, null, new FENLAREXResourcesCollection[] { _cost }, null);
            }

            if (_taskBar != null)
            {
                // Binds the caller's progress bar to the task just created.
                _taskBar.GetComponent<FENLAREXProgressBar>().InitBar(this, currentActionTask);
            }

            // If a visual already exists, it stays in place, even if it shows a different fighter.
            if (string.IsNullOrEmpty(this.asyncId))
                this.InstantiateGladiatorForTrain(_gladiator);

            if (_paidWithHardCoins)
            {
                // The hard cost is read from the buy window's button at the time the task starts.
                int hard = FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost;
                if (isLevelingUp)
                {
                    EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hard, EventTracker.ResourcesEventsTypes.Gladiator, "LevelUp");
                }
                else
                {
                    EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hard, EventTracker.ResourcesEventsTypes.Gladiator, "Training");
                }
            }
        }
    }

    public float GetTrainingTime(CityFighter _fighter)
    {
        // The fighter's meta level selects the requirements entry, and the building level selects
        // timeFactor. If the base time is 100 and the bonus factor is 0.8, the result is 80.
        int metaLevel = _fighter.Data.GetMetaLevel(false);
        int level = GetLevel() - 1;

        int training = _fighter.Data.training;
        float baseTime = ((TrainingTaskProperty)taskProperty).requirements[metaLevel].GetTaskTime(training, timeFactor[level]);
        float bonusReduction = GetTimeBonusReduction(BonusTypes.HEALING_TRAINING_TIME);
        return baseTime * bonusReduction;
    }

    public FENLAREXResourcesCollection GetTrainingCost(CityFighter _gladiator)
    {
        int metaLevel = _gladiator.Data.GetMetaLevel(false);
        TrainingTaskProperty.TaskBaseRequirements[] taskRequirements = ((TrainingTaskProperty)taskProperty).requirements;
        // The cost depends on the fighter's meta level and its current training value.
        return taskRequirements[metaLevel].GetTaskCost(_gladiator.Data.training);
    }

    public FENLAREXResourcesCollection GetLevelingUpCost(CityFighter _gladiator, int _levelOffset = 0)
    {
        // Targets the next meta level. With meta level 2 and no offset, the code reads index 3 and
        // uses only its first cost entry.
        int metaLevel = _gladiator.Data.GetMetaLevel(false) + 1 + _levelOffset;
        return this.trainingLevelUpTaskProperty.requirements[metaLevel].cost[0];
    }

    public float GetLevelingUpTime(CityFighter _gladiator, int _levelOffset = 0)
    {
        int metaLevel = _gladiator.Data.GetMetaLevel(false) + 1 + _levelOffset;
        // Uses the same next-level index as the cost, then scales by the same bonus factor as
        // training.
        float baseTime = this.trainingLevelUpTaskProperty.requirements[metaLevel].time;
        float bonusReduction = GetTimeBonusReduction(BonusTypes.HEALING_TRAINING_TIME);
        return baseTime * bonusReduction;
    }

    protected override void InstantiateModel(int _level)
    {
        base.InstantiateModel(_level);

        // The anchor is rotated around the building by the mesh's yaw only once, so later model
        // rebuilds, such as on upgrade, do not add to the rotation.
        if(!this.alreadyRotated)
        {
            this.fighterAnchor.RotateAround(this.transform.position, Vector3.up, this.meshTransform.eulerAngles.y);
            this.alreadyRotated = true;
        }
    }

    public override void ClearBonus(SculptorStatue _statue)
    {
        base.ClearBonus(_statue);

        // Running tasks are recomputed so they stop using the removed bonus.
        RefreshActions();
    }

    public override bool RegisterBonus(SculptorStatue _sculptorStatue)
    {
        bool success = base.RegisterBonus(_sculptorStatue);

        if(success)
        {
            // Only a successful registration changes task times.
            RefreshActions();
        }

        return success;
    }

    public override void RefreshActions()
    {
        base.RefreshActions();

        List<Task<TaskTypes>> trainingTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.TRAINING);
        for (int i = 0; i < trainingTasks.Count; i++)
        {
            Task<TaskTypes> task = trainingTasks[i];
            // Progress is saved before the length changes and reapplied afterwards, so a task
            // keeps its progress under the new duration.
            float progress = task.GetProgress();
            float time = GetTrainingTime(task.GetTarget() as CityFighter);
            task.ChangeLength(time);
            task.SetProgress(progress);
        }

        List<Task<TaskTypes>> levelupTasks = TaskManager<TaskTypes>.Instance.GetActiveTasksFromSource(this, TaskTypes.LEVELING_UP);
        for (int i = 0; i < levelupTasks.Count; i++)
        {
            Task<TaskTypes> task = levelupTasks[i];
            float progress = task.GetProgress();
            float time = GetLevelingUpTime(task.GetTarget() as CityFighter);
            task.ChangeLength(time);
            task.SetProgress(progress);
        }
    }
}
