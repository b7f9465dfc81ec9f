/*
 * Infirmary card for one gladiator, built on the shared action-card base. InitializeData shows
 * gold cost and heal time only for an injured, idle gladiator. UpdateStatus then picks one of
 * three layouts: a running heal with a progress bar and a finish-now button, a health readout when
 * healing can start, or a full-health readout. Both task handlers re-run UpdateStatus. The info
 * button is hooked only while the object is enabled, and starting or finishing a heal goes through
 * the building's components.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Reborn.TaskManaging;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXGladiatorInfirmaryInfo : FENLAREXGladiatorActionInfo
{
    public Text goldToHealTxt;

    public Text timeToHealTxt;

    public Text lifePercentTxt;

    public GameObject needHealingGrp;

    public GameObject healingGrp;

    public GameObject clockImg;

    public GameObject GoldImg;

    public Slider lifeBar;

    public Slider healingBar;

    public FENLAREXBuyHardButton hardButton;

    public RebornButton btnInfo;

    private float currentPercentLife;

    /// <summary>
    /// Heal time and cost are written by InitializeData only for an injured, idle gladiator; in
    /// other states they keep their earlier values.
    /// </summary>
    private float timeToHealInSeconds;

    public int goldCost;

    public FENLAREXGladiatorInfirmaryInfo()
    {
    }

    /// <summary>
    /// Logs the tap, then passes the gladiator, the INFIRMARY_BUILDING key and the healing bar to
    /// the Infirmary component.
    /// </summary>
    protected override void DoAction()
    {
        EventTracker.Instance.UIInteraction("StartAction", "Infirmary", "Fighter");
        this.myBuilding.GetComponent<Infirmary>().DoAction(this.gladiator, "INFIRMARY_BUILDING", this.healingBar);
    }

    /// <summary>
    /// A task for this gladiator changes its state, and one for another gladiator can take the
    /// last free slot, so every added task refreshes this card.
    /// </summary>
    private void HandleOnTaskAdded(Task<TaskTypes> _task)
    {
        this.UpdateStatus();
    }

    /// <summary>
    /// Completion refreshes too, so the card leaves the healing layout once the heal task ends.
    /// </summary>
    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        this.UpdateStatus();
    }

    /// <summary>
    /// An unpaid push does nothing further here. A paid push logs the hard-coin spend as a HEALING
    /// speed-up for the button's total cost, then completes the action at once through
    /// ActionBuilding.
    /// </summary>
    private void HardButtonPush(bool _paid)
    {
        EventTracker.Instance.UIInteraction("FinishNow", "Infirmary", "Fighter");
        if (_paid)
        {
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, this.hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.SpeedUp, TaskTypes.HEALING.ToString());
            this.myBuilding.GetComponent<ActionBuilding>().QuickCompleteAction(this.gladiator);
        }
    }

    protected override void InitializeData()
    {
        if (this.gladiator.Data.CanLevelUp() || this.gladiator.Data.CanPromote())
        {
            this.levelUpBadge.SetActive(true);
        }
        else
        {
            this.levelUpBadge.SetActive(false);
        }
        // Cost and time are only meaningful for an injured gladiator with no task; in every other
        // case the cost panel is hidden.
        if (!this.gladiator.IsHealed() && this.gladiator.IsIdle())
        {
            int quantity = ((Infirmary)this.myBuilding).GetHealingCost(this.gladiator).quantity;
            this.goldCost = quantity;
            this.goldToHealTxt.text = quantity.ToString("n0");
            float healingTime = ((Infirmary)this.myBuilding).GetHealingTime(this.gladiator);
            this.timeToHealInSeconds = healingTime;
            this.timeToHealTxt.text = Task<ResourceTypes>.GetFormatedDate(healingTime);
            // The bonus color is applied when the building reports a healing/training time bonus;
            // nothing here resets the color when the bonus is absent.
            if (this.myBuilding.GetBonus(BonusTypes.HEALING_TRAINING_TIME, true, false, out _))
            {
                this.timeToHealTxt.color = CityHud.Instance.bonusTextColor;
                this.clockImg.GetComponent<Image>().color = CityHud.Instance.bonusTextColor;
            }
            this.timeAndMoneyBackground.gameObject.SetActive(true);
        }
        else
        {
            this.timeAndMoneyBackground.gameObject.SetActive(false);
        }
    }

    private void OpenDetailGladiator(GameObject _sender)
    {
        CityHud.Instance.FighterWindow.OpenWithOwnedFighter(this.gladiator);
    }

    private void OnDisable()
    {
        // btnInfo may be left unassigned; hooking on enable and unhooking on disable keeps one
        // handler attached per enabled period.
        if (this.btnInfo != null)
        {
            this.btnInfo.OnClickEvent -= new RebornButton.SourceDelegate(this.OpenDetailGladiator);
        }
    }

    private void OnEnable()
    {
        if (this.btnInfo != null)
        {
            this.btnInfo.OnClickEvent += new RebornButton.SourceDelegate(this.OpenDetailGladiator);
        }
    }

    public override void UpdateStatus()
    {
        base.UpdateStatus();
        // Only HEALING tasks count; when several are active, the first drives the finish-now
        // button and the progress bar.
        List<Task<TaskTypes>> activeTasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(this.gladiator, TaskTypes.HEALING);
        Infirmary infirmary = this.myBuilding.GetComponent<Infirmary>();
        ActionBuilding.ActionError actionError = infirmary.CanDoAction(this.gladiator, "INFIRMARY_BUILDING", false);
        // canStartHealing means not healing, not healed and allowed by the building.
        // isCardDisabled means healed, or neither healing nor allowed.
        bool isHealing = activeTasks.Count > 0;
        bool isHealed = this.gladiator.IsHealed();
        bool canDoAction = actionError.canDoAction;
        this.disabledTxt.text = actionError.errorMsg;
        bool showHealingGroup = isHealing;
        bool canStartHealing = !(isHealing || isHealed) && canDoAction;
        // Example: a heal is running and the building reports an error, so isHealing is true and
        // canDoAction false; canStartHealing is then false and isCardDisabled false, and the card
        // shows healing progress undimmed.
        bool isCardDisabled = (!isHealing && !canDoAction) || isHealed;
        this.healingGrp.SetActive(showHealingGroup);
        this.needHealingGrp.SetActive(canStartHealing);
        this.disabledTxt.gameObject.SetActive(isCardDisabled);
        this.actionButton.interactable = canStartHealing;
        // Disabled cards get the greyed thumbnail material and the other listed images are toggled
        // off through the base helper.
        this.iconGladiator.rawImg.material = (!isCardDisabled ? this.originalThumbnailImageMaterial : this.disabledMatForThumbnails);
        this.ToggleImagesToDisable(!isCardDisabled);
        
        if (showHealingGroup)
        {
            // The finish-now button receives the remaining seconds of the first healing task, and
            // the bar is bound to the Infirmary and that task.
            this.hardButton.Initialize((float)activeTasks[0].GetRemainingSeconds(), string.Empty, "Infirmary", new Action<bool>(this.HardButtonPush));
            this.healingBar.GetComponent<FENLAREXProgressBar>().InitBar(infirmary, activeTasks[0]);
        }
        else if (canStartHealing)
        {
            float healthProgress = this.gladiator.GetHealthProgress();
            // The percentage is floored, so a health progress of 0.456 reads as "45%".
            this.lifePercentTxt.text = string.Concat(Mathf.FloorToInt(healthProgress * 100f), "%");
            this.lifeBar.value = healthProgress;
        }
        else if (isHealed)
        {
            this.lifeBar.value = this.gladiator.GetHealthProgress();
            this.needHealingGrp.SetActive(true);
            this.lifePercentTxt.text = "100%";
            this.clockImg.SetActive(false);
            this.GoldImg.SetActive(false);
            this.timeAndMoneyBackground.gameObject.SetActive(false);
        }
    }
}
