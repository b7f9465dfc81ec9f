/*
 * Training-grounds card for one gladiator, built on the shared action-card base. The normal layout
 * shows training cost, time and the power gain of one more training step, or the progress of a
 * running TRAINING task. The level-up layout needs both CAN_LEVEL_UP and a pending level-up or
 * promotion, and shows the level-up offer or a running LEVELING_UP task. DoAction and
 * HardButtonPush test the same condition to choose between the promote window, a max-training
 * error, and starting or instantly finishing the building action. InitializeData starts a pulsing
 * badge tween, and OnDisable kills it.
 */
using DG.Tweening;
using Reborn.TaskManaging;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXGladiatorTrainingInfo : FENLAREXGladiatorActionInfo
{
    public Text goldToTrainTxt;

    public Text timeToTrainTxt;

    public Text levelUp;

    public Text maxTrained;

    public Text power;

    public Text extraPower;

    public GameObject canTrainGrp;

    public GameObject trainingGrp;

    public GameObject powerGrp;

    public Image clock;

    public Slider TrainingBar;

    public TrainingProgressSlider TrainingProgress;

    public FENLAREXBuyHardButton hardButton;

    /// <summary>
    /// Last time and cost written by ConfigureForTraining or ConfigureForLevelUp, which also
    /// display them.
    /// </summary>
    public float timeToTrainInSeconds;

    public int goldCost;

    /// <summary>
    /// Static gate for every level-up path in this class; without it the card only offers plain
    /// training.
    /// </summary>
    private static readonly bool CAN_LEVEL_UP;

    public FENLAREXGladiatorTrainingInfo()
    {
    }

    /// <summary>
    /// Asks the training building for level-up cost and time with 0 as the second argument; "n0"
    /// formats with group separators and no decimals, e.g. 12500 as 12,500 under an English
    /// culture.
    /// </summary>
    private void ConfigureForLevelUp(CityFighter _fighter)
    {
        TrainingBuilding trainingBuilding = (TrainingBuilding)this.myBuilding;
        this.goldCost = trainingBuilding.GetLevelingUpCost(_fighter, 0).quantity;
        this.timeToTrainInSeconds = trainingBuilding.GetLevelingUpTime(_fighter, 0);
        this.goldToTrainTxt.text = this.goldCost.ToString("n0");
        this.timeToTrainTxt.text = Task<ResourceTypes>.GetFormatedDate(this.timeToTrainInSeconds);
        this.timeAndMoneyBackground.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as the level-up setup but with training cost and time, and it adds the one-step power
    /// preview.
    /// </summary>
    private void ConfigureForTraining(CityFighter _fighter)
    {
        TrainingBuilding trainingBuilding = (TrainingBuilding)this.myBuilding;
        this.goldCost = trainingBuilding.GetTrainingCost(_fighter).quantity;
        this.timeToTrainInSeconds = trainingBuilding.GetTrainingTime(_fighter);
        this.goldToTrainTxt.text = this.goldCost.ToString("n0");
        this.timeToTrainTxt.text = Task<ResourceTypes>.GetFormatedDate(this.timeToTrainInSeconds);
        this.timeAndMoneyBackground.gameObject.SetActive(true);
        this.SetupPower(_fighter);
    }

    /// <summary>
    /// The order of checks matters: an allowed level-up or promotion wins and closes all windows
    /// before the promote screen opens; next, a gladiator at exactly maxTraining gets an error;
    /// only otherwise does the building start training with TrainingBar.
    /// </summary>
    protected override void DoAction()
    {
        EventTracker.Instance.UIInteraction("StartAction", "Training", "Fighter");
        if (FENLAREXGladiatorTrainingInfo.CAN_LEVEL_UP && (this.gladiator.Data.CanLevelUp() || this.gladiator.Data.CanPromote()))
        {
            FENLAREXWindow.CloseAll(null);
            CityHud.Instance.OpenPromoteFighter(this.gladiator, false, (TrainingBuilding)this.myBuilding, "Training Window");
        }
        else if (this.gladiator.Data.training == FighterManager.Instance.maxTraining)
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GLADIATOR_MAX_TRAINED"), true);
        }
        else
        {
            this.myBuilding.GetComponent<ActionBuilding>().DoAction(this.gladiator, "TRAINING_BUILDING", this.TrainingBar);
        }
    }

    /// <summary>
    /// An unpaid push opens the gladiator shop with the "Training" source. A paid push logs the
    /// hard-coin spend as LEVELING_UP or TRAINING, using the same test as DoAction, then completes
    /// the building action at once.
    /// </summary>
    private void HardButtonPush(bool _paid)
    {
        EventTracker.Instance.UIInteraction("FinishNow", "Training", "Fighter");
        if (!_paid)
        {
            GladiatorShopWindows.Instance.Open("Training", true);
        }
        else
        {
            if (FENLAREXGladiatorTrainingInfo.CAN_LEVEL_UP && (this.gladiator.Data.CanLevelUp() || this.gladiator.Data.CanPromote()))
            {
                FENLAREXWindow.CloseAll(null);
                EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, this.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.SpeedUp, TaskTypes.LEVELING_UP.ToString());
            }
            else
            {
                EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, this.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.SpeedUp, TaskTypes.TRAINING.ToString());
            }
            this.myBuilding.GetComponent<ActionBuilding>().QuickCompleteAction(this.gladiator);
        }
    }

    protected override void InitializeData()
    {
        bool isIdle = this.gladiator.IsIdle();
        int metaLevel = this.gladiator.Data.GetMetaLevel(false);
        bool canLevelUpOrPromote = this.gladiator.Data.CanLevelUp() || this.gladiator.Data.CanPromote();
        this.levelUpBadge.SetActive(canLevelUpOrPromote);
        if (canLevelUpOrPromote)
        {
            // Loops of -1 repeat forever, so the badge scales up to 1.2 over one second and back,
            // until OnDisable kills the tween.
            this.levelUpBadge.transform.DOScale(Vector3.one * 1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
        }
        if (FENLAREXGladiatorTrainingInfo.CAN_LEVEL_UP && canLevelUpOrPromote)
        {
            if (this.gladiator.Data.CanPromote())
            {
                // Only the label switches to the promote text; cost and time still come from the
                // requirement check below.
                this.levelUp.text = RebornLocalization.Get("_PROMOTE");
            }
            // When the requirement list has no entry past the next meta level, the card falls back
            // to training cost and time. For example, 5 requirements and meta level 4 give
            // nextMetaLevel 5, so training is used.
            int nextMetaLevel = metaLevel + 1;
            TrainingLevelUpTraskProperty trainingLevelUpTraskProperty = this.myBuilding.GetComponent<TrainingBuilding>().trainingLevelUpTaskProperty;
            if (trainingLevelUpTraskProperty.requirements.Length <= nextMetaLevel)
            {
                this.ConfigureForTraining(this.gladiator);
            }
            else
            {
                this.ConfigureForLevelUp(this.gladiator);
            }
        }
        else if (isIdle && this.gladiator.Data.training < FighterManager.Instance.maxTraining)
        {
            this.ConfigureForTraining(this.gladiator);
            this.goldCost = ((TrainingBuilding)this.myBuilding).GetTrainingCost(this.gladiator).quantity;
        }
        if (this.myBuilding.GetBonus(BonusTypes.HEALING_TRAINING_TIME, true, false, out _))
        {
            this.timeToTrainTxt.color = CityHud.Instance.bonusTextColor;
            this.clock.color = CityHud.Instance.bonusTextColor;
        }
    }

    private void OnDisable()
    {
        // Kills the badge scaling tween started in InitializeData; passing true asks DOTween to
        // complete it as it is killed.
        this.levelUpBadge.transform.DOKill(true);
    }

    /// <summary>
    /// Shows a running task: the power preview, a finish-now button fed with the task's remaining
    /// seconds, and the progress bar bound to this building and task.
    /// </summary>
    private void ShowTrainingGroup(Task<TaskTypes> _task, CityFighter _fighter)
    {
        this.SetupPower(_fighter);
        this.hardButton.Initialize((float)_task.GetRemainingSeconds(), string.Empty, "Training", new Action<bool>(this.HardButtonPush));
        this.TrainingBar.GetComponent<FENLAREXProgressBar>().InitBar(this.myBuilding, _task);
    }

    /// <summary>
    /// Previews power after one more training step. It adds 1/maxTraining to the current progress
    /// and clamps it to 0..1, then rebuilds a cloned stat set at the same meta level with global
    /// bonuses and shows the difference. For example, with maxTraining 10 and progress 0.95, the
    /// preview uses 1.0, and a preview power of 130 against 120 shows "+10".
    /// </summary>
    private void SetupPower(CityFighter _fighter)
    {
        FighterStats gladiatorStats = this.gladiator.GladiatorStats;
        int currentPower = gladiatorStats.GetPower(false);
        this.power.text = currentPower.ToString();
        FighterStats previewStats = gladiatorStats.Clone();
        float trainingStep = 1f / FighterManager.Instance.maxTraining;
        float progress = gladiatorStats.GetProgress() + trainingStep;
        progress = Mathf.Clamp01(progress);
        Dictionary<StatType, float> globalAccumulatedStatsBonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(previewStats);
        FighterManager.Instance.InitializeFighterStats(previewStats, _fighter.Data, _fighter.Data.GetMetaLevel(false), globalAccumulatedStatsBonus, progress);
        this.extraPower.text = string.Format("+{0}", previewStats.GetPower(false) - currentPower);
        this.extraPower.gameObject.SetActive(true);
        this.powerGrp.gameObject.SetActive(true);
        this.extraPower.gameObject.SetActive(true);
        this.powerGrp.gameObject.SetActive(true);
    }

    public override void UpdateStatus()
    {
        base.UpdateStatus();
        Task<TaskTypes> currentTask = this.gladiator.GetCurrentTask();
        bool canLevelUpOrPromote = this.gladiator.Data.CanLevelUp() || this.gladiator.Data.CanPromote();
        // showLevelUpLayout requires both CAN_LEVEL_UP and a pending level-up or promotion.
        bool showLevelUpLayout = FENLAREXGladiatorTrainingInfo.CAN_LEVEL_UP && canLevelUpOrPromote;
        TrainingBuilding trainingBuilding = this.myBuilding.GetComponent<TrainingBuilding>();
        this.SetLevelText();
        this.levelUpBadge.SetActive(canLevelUpOrPromote);
        if (!showLevelUpLayout)
        {
            // Normal layout: the building's verdict sets the disabled text whether or not it is
            // shown.
            ActionBuilding.ActionError actionError = trainingBuilding.CanDoAction(this.gladiator, "TRAINING_BUILDING", false);
            bool canDoAction = actionError.canDoAction;
            this.disabledTxt.text = actionError.errorMsg;
            this.goldToTrainTxt.transform.parent.gameObject.SetActive(true);
            this.timeToTrainTxt.transform.parent.gameObject.SetActive(true);
            this.maxTrained.gameObject.SetActive(false);
            // isTrainingHere means the training runs in this building's fighter type, so progress
            // is shown here. isCardDisabled disables the card when nothing can start, or when
            // training runs under a different type.
            bool isTraining = currentTask != null && currentTask.type == TaskTypes.TRAINING;
            bool isTrainingHere = isTraining && this.gladiator.Data.type == ((TrainingBuilding)this.myBuilding).type;
            bool canStartTraining = !isTraining && canDoAction;
            bool isCardDisabled = (!isTraining && !canDoAction) || (isTraining && this.gladiator.Data.type != ((TrainingBuilding)this.myBuilding).type);
            this.trainingGrp.SetActive(isTrainingHere);
            this.canTrainGrp.SetActive(canStartTraining);
            this.disabledTxt.gameObject.SetActive(isCardDisabled);
            this.actionButton.interactable = canStartTraining;
            // Background and info image use a null material for the normal look and disabledMat
            // when disabled.
            this.bgImg.material = (!isCardDisabled ? null : this.disabledMat);
            this.iconGladiator.rawImg.material = (!isCardDisabled ? this.originalThumbnailImageMaterial : this.disabledMatForThumbnails);
            this.infoImage.material = (!isCardDisabled ? null : this.disabledMat);
            if (isTrainingHere)
            {
                this.ShowTrainingGroup(currentTask, this.gladiator);
            }
            else if (canStartTraining)
            {
                this.ConfigureForTraining(this.gladiator);
                // When training is already at maxTraining, the cost and time rows give way to the
                // max-trained label and the power gain is hidden, while the background panel stays
                // visible.
                if (this.gladiator.Data.training == FighterManager.Instance.maxTraining)
                {
                    this.goldToTrainTxt.transform.parent.gameObject.SetActive(false);
                    this.timeToTrainTxt.transform.parent.gameObject.SetActive(false);
                    this.maxTrained.gameObject.SetActive(true);
                    this.timeAndMoneyBackground.gameObject.SetActive(true);
                    this.extraPower.gameObject.SetActive(false);
                }
                this.levelUp.gameObject.SetActive(false);
                this.TrainingProgress.gameObject.SetActive(true);
                // Shows the training progress slider, animated with an InExpo ease.
                this.TrainingProgress.Initialize(this.gladiator, false, Ease.InExpo, null, null);
            }
            else
            {
                // Neither training here nor able to start: power and badge are hidden, overriding
                // the badge state set from canLevelUpOrPromote above.
                this.powerGrp.gameObject.SetActive(false);
                this.levelUpBadge.gameObject.SetActive(false);
            }
        }
        else
        {
            this.canTrainGrp.SetActive(true);
            this.TrainingBar.gameObject.SetActive(false);
            this.maxTrained.gameObject.SetActive(false);
            // With no LEVELING_UP task running, the building decides between a disabled card
            // carrying its error message and the level-up offer; a running LEVELING_UP task shows
            // its progress instead.
            if (currentTask == null || currentTask.type != TaskTypes.LEVELING_UP)
            {
                ActionBuilding.ActionError actionError = trainingBuilding.CanDoAction(this.gladiator, "TRAINING_BUILDING", false);
                if (!actionError.canDoAction)
                {
                    this.trainingGrp.SetActive(false);
                    this.canTrainGrp.SetActive(false);
                    this.levelUp.gameObject.SetActive(false);
                    this.disabledTxt.gameObject.SetActive(true);
                    this.disabledTxt.text = actionError.errorMsg;
                    this.actionButton.interactable = false;
                    this.bgImg.material = this.disabledMat;
                    this.iconGladiator.rawImg.material = this.disabledMatForThumbnails;
                    // Returning here keeps the disabled materials, since the lines that restore
                    // the normal look come after this branch.
                    return;
                }
                this.disabledTxt.gameObject.SetActive(false);
                this.bgImg.material = null;
                this.iconGladiator.rawImg.material = this.originalThumbnailImageMaterial;
                this.trainingGrp.SetActive(false);
                this.canTrainGrp.SetActive(true);
                this.levelUp.gameObject.SetActive(true);
                this.TrainingProgress.gameObject.SetActive(false);
            }
            else
            {
                this.trainingGrp.SetActive(true);
                this.canTrainGrp.SetActive(false);
                this.ShowTrainingGroup(currentTask, this.gladiator);
            }
        }
    }
}
