/*
 * Keeps a city-scene fighter's training level decaying over server time, keeps its stats in step
 * with its FighterData, and answers health, task, rank and level queries. Initialize must run
 * first: it binds the FighterData, the stats wrapper and the animator, and it enables the training
 * check that Update runs about once a second. Update, the task handlers and DecreaseTraining all
 * read and move the training loss date through FighterData and FighterManager. Each change to
 * training or level ends in RefreshStats, which rebuilds the stats and copies power back into
 * Data.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using GameSparks.Core;

public class CityFighter : AbstractEntity
{
    private static readonly string EQUIP_TRIGGER = "equip";
    private static readonly string LEVEL_UP_TRIGGER = "levelUp";
    /// <summary>
    /// IsTrainingLossNear counts a loss as near when the remaining time is at or below this many
    /// hours.
    /// </summary>
    private static readonly float MIN_HOURS_TO_NEAR_TRAINING_LOST = 4;

    public string id;

    private Animator animator;
    public FighterData Data { get; private set; }
    public FighterStats GladiatorStats { get; private set; }

    private const float SECONDS_IN_A_YEAR = 31536000f;
    /// <summary>
    /// Stays false until Initialize runs, so Update does nothing while Data is still unset.
    /// </summary>
    private bool checkTrainingLost;
    /// <summary>
    /// Holds the seconds since the last training-loss check. Because it is compared against 1, the
    /// check runs about once per second rather than every frame.
    /// </summary>
    private float checkTrainingCounter;

    /// <summary>
    /// Subscribes only if the task manager already exists. If it does not, this fighter gets no
    /// task events until it is enabled again.
    /// </summary>
    void OnEnable()
    {
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
        }
    }

    /// <summary>
    /// Mirrors OnEnable, so a disabled fighter stops receiving task events and the manager's events
    /// no longer point at it.
    /// </summary>
    void OnDisable()
    {
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
        }
    }

    void Update()
    {
        // Nothing is checked while the game bootstrap is running.
        if (GameFSM.Instance.InitBoostrapRunning) { return; }

        if (checkTrainingLost && Data.HasTrainingLost())
        {
            if (checkTrainingCounter >= 1)
            {
                checkTrainingCounter = 0f;
                
                DateTime serverTime = TimeManager.Instance.GetServerTime();
                // Acts only once the loss date is in the past.
                if (Data.GetTrainingLostDate() < serverTime)
                {
                    // The remaining seconds are negative once the date is overdue, so the absolute
                    // value is how long ago the date passed. A date 5000 seconds back gives 5000.
                    float timeInSeconds = GetTrainingLostReaiminngSeconds();

                    float absSecs = Mathf.Abs(timeInSeconds);
                    // When the date is overdue by a year or more, training is not reduced. Instead
                    // the date is moved 24 hours past now and this frame ends.
                    if (absSecs >= SECONDS_IN_A_YEAR)
                    {
                        Data.SetTrainingLostDate(serverTime.AddHours(24));
                        return;
                    }

                    DecreaseTraining(absSecs);
                    RefreshStats();
                }
            }
            // This also runs right after the reset, so the next check comes about one second after
            // this one.
            checkTrainingCounter += Time.deltaTime;
        }
    }

    /// <summary>
    /// When a training task starts for this fighter while a loss date exists, the date is pushed
    /// later by the task's full length in seconds, so the loss cannot come due during the task.
    /// </summary>
    private void HandleOnTaskAdded(Task<TaskTypes> _task)
    {
        if (_task.GetTarget() == this && _task.type == TaskTypes.TRAINING)
        {
            if (Data.HasTrainingLost())
            {
                float taskTotalTimeInSeconds = _task.GetLength();

                DateTime newLostTraining = Data.GetTrainingLostDate().AddSeconds(taskTotalTimeInSeconds);
                FighterManager.Instance.SetTrainingLost(Data, newLostTraining);
            }
        }
    }

    /// <summary>
    /// When a training task completes, the loss timer is reset through FighterManager if training
    /// is exactly 1 or the task was quick-completed; otherwise the existing date stays. Completed
    /// training and level-up tasks both rebuild stats.
    /// </summary>
    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.GetTarget() == this && _task.type == TaskTypes.TRAINING)
        {
            if (Data.training == 1)
            {
                ResetTrainingLossTask();
            }
            else if (_task.status == Status.QUICK_COMPLETED)
            {
                ResetTrainingLossTask();
            }

            RefreshStats();
        }
        else if (_task.GetTarget() == this && _task.type == TaskTypes.LEVELING_UP)
        {
            RefreshStats();
        }
    }

    /// <summary>
    /// Removes one training point per call and spends the overdue seconds against each level's loss
    /// time, recursing while seconds remain. Example: with training 3, overflow 5000 and a loss
    /// time of 3600 at level 2, training drops to 2 and the call recurses with 1400. If the loss
    /// time at level 1 is 7200, training ends at 1 and the next loss is set 5800 seconds out.
    /// Reaching 0 clears the date.
    /// </summary>
    private void DecreaseTraining(float _secondsOverflow)
        {
            int currentTraining = Data.training - 1;

            // Training is already 0, so there is nothing to lose.
            if (currentTraining < 0)
            {
                return;
            }

            Data.training = currentTraining;
            // The loss time is looked up for the new training value at the fighter's meta level.
            float trainingLossTime = FighterManager.Instance.trainingLossTimes.GetLossTime(Data.GetMetaLevel(), Data.training);

            if (currentTraining == 0)
            {
                RemoveTrainingLostDate();
            }
            else
            {
                if (_secondsOverflow > trainingLossTime)
                {
                    float newOverflow = _secondsOverflow - trainingLossTime;
                    DecreaseTraining(newOverflow);
                }
                else
                {
                    float newTrainingLoss = trainingLossTime - _secondsOverflow;
                    FighterManager.Instance.SetTrainingLost(Data, newTrainingLoss);
                }
            }
        }

        public void ResetTrainingLossTask()
        {
            FighterManager.Instance.ResetTrainingLost(Data);
        }

        public void RemoveTrainingLostDate()
        {
            Data.RemoveTrainingLostDate();
        }

        /// <summary>Checks if remaining time for training lost is under an amount of hours defined in MIN_HOURS_TO_NEAR_TRAINING_LOST</summary>
        public bool IsTrainingLossNear()
        {
            if (!Data.HasTrainingLost()) { return false; }

            float ttl = GetTrainingLostReaiminngSeconds(TimeManager.Instance.GetServerTime());
            float ttlInHours = ttl / 60 / 60;

            // An overdue date gives negative hours and so also counts as near. With 3 hours left,
            // 3 <= 4 gives true.
            return ttlInHours <= MIN_HOURS_TO_NEAR_TRAINING_LOST;
        }

        public float GetTrainingLostReaiminngSeconds()
        {
            return GetTrainingLostReaiminngSeconds(TimeManager.Instance.GetServerTime());
        }

        /// <summary>
        /// Loss date minus server time: positive while the date is ahead, negative once it has
        /// passed.
        /// </summary>
        private float GetTrainingLostReaiminngSeconds(DateTime _serverTime)
        {
            return (float)(Data.GetTrainingLostDate() - _serverTime).TotalSeconds;
        }

        /// <summary>
        /// Must run before the fighter is used, because it sets Data, which most members
        /// dereference.
        /// </summary>
        public void Initialize(FighterData _data)
        {
            Data = _data;
            FighterStatsMonobehaviourWrapper statsWrapper = GetComponent<FighterStatsMonobehaviourWrapper>();
            // GladiatorStats stays null without this component. RefreshStats then does nothing,
            // while GetMaxHealth and GetCurrentHealth depend on it being set.
            if (statsWrapper != null)
            {
                GladiatorStats = statsWrapper.fighterStats;
            }

            animator = GetComponent<Animator>();
            id = Data.id;

            // A fighter that has training but no loss date gets a fresh loss timer from
            // FighterManager.
            if (Data.training > 0 && !Data.HasTrainingLost())
            {
                ResetTrainingLossTask();
            }

            checkTrainingLost = true;
        }

        public override int GetMaxActivesTasks()
        {
            // Reports no practical cap on concurrent tasks for this entity.
            return int.MaxValue;
        }

        public override string GetId()
        {
            return Data.id;
        }

        /// <summary>
        /// A NaN health is replaced by 0.2 and written back into Data before it is returned.
        /// GetCurrentHealth does the same.
        /// </summary>
        public float GetHealthProgress()
        {
            if (float .IsNaN(Data.normalizedHealth))
            {
                Data.normalizedHealth = .2f;
            }
            return Data.normalizedHealth;
        }

        public void InstantHeal()
        {
            FighterManager.Instance.ModifyHealth(Data, 1f);
        }

        public bool IsHealed()
        {
            return Data.IsHealed();
        }

        public int GetMaxHealth()
        {
            return GladiatorStats.GetStat(StatType.HEALTH).GetTotalIntValue();
        }

        public int GetCurrentHealth()
        {
            if (float.IsNaN(Data.normalizedHealth))
            {
                Data.normalizedHealth = .2f;
            }
            // Rounds up, so a max of 250 at 0.201 gives 50.25, which is returned as 51.
            return Mathf.CeilToInt(GetMaxHealth() * Data.normalizedHealth);
        }

        public string GetGladiatorName()
        {
            return Data.name;
        }

        public bool IsIdle()
        {
            return GetCurrentAction() == TaskTypes.NONE;
        }

        public TaskTypes GetCurrentAction()
        {
            Task<TaskTypes> task = GetCurrentTask();
            if (task != null)
            {
                return task.type;
            }

            return TaskTypes.NONE;
        }

        /// <summary>
        /// Returns the first task in the manager's active list for this fighter, or null when the
        /// list is empty. IsIdle and GetCurrentAction build on this.
        /// </summary>
        public Task<TaskTypes> GetCurrentTask()
        {
            List<Task<TaskTypes>> tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(this);

            foreach (Task<TaskTypes> task in tasks)
            {
                return task;
            }

            return null;
        }

        public int GetRank(bool _human = false)
        {
            return Data.GetCurrentRank(_human);
        }

        public int GetLevel(bool _human = false)
        {
            return Data.GetRelativeLevel(_human);
        }

        public void EquipAnimation()
        {
            animator.SetTrigger(EQUIP_TRIGGER);
        }

        public void LevelUpAnimation()
        {
            animator.SetTrigger(LEVEL_UP_TRIGGER);
        }

        /// <summary>
        /// Rebuilds the stats from the meta level plus the global accumulated bonuses, then caches
        /// the resulting power on Data.
        /// </summary>
        public void RefreshStats()
        {
            if (GladiatorStats != null)
            {
                Dictionary<StatType, float> globalAccumulatedStats = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(GladiatorStats);
                FighterManager.Instance.InitializeFighterStats(GladiatorStats, Data, Data.GetMetaLevel(), globalAccumulatedStats);
                Data.power = GladiatorStats.GetPower();
            }
        }
    }
