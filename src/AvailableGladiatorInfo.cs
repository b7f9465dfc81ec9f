/*
 * Fills one roster card for an owned gladiator, or shows an empty-slot placeholder when no fighter
 * is given. Open writes the card's name, power, rank, experience and health. It picks a status
 * label and icon from the fighter's current task, then hooks the thumbnail's show event and the
 * card button. The thumbnail is a snapshot of an async fighter instance whose request id is built
 * from the fighter id. Close destroys that thumbnail, removes the request and unhooks both
 * handlers, so each Open is meant to be followed by a Close. Tapping the card opens the fighter
 * window for this fighter.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Reborn.TaskManaging;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AvailableGladiatorInfo : MonoBehaviour
{
    /// <summary>
    /// Status icons set by Open: healingSp for HEALING, trainingSp for both TRAINING and
    /// LEVELING_UP, and restingSp for no task or any other task type.
    /// </summary>
    public Sprite healingSp;

    public Sprite trainingSp;

    public Sprite restingSp;

    public Text gladiatorNameTxt;

    public Text statusTxt;

    public Text powerTxt;

    public Text rankLvlTxt;

    public Image gladiatorClassImg;

    public Image statusImg;

    public Thumbnail gladiatorThumb;

    public Slider expSlider;

    public Slider healthSlider;

    public GameObject levelUpBadge;

    public BetterWeaponAvailableBadge weaponBadge;

    public GameObject availableGrp;

    public GameObject statusGrp;

    public FENLAREXEmptySlot emptySlot;

    public RebornButton btn;

    /// <summary>
    /// Assigned only when Open receives a fighter, so opening an empty slot leaves the previous
    /// value in place; Close and GetAsyncId both read it.
    /// </summary>
    public CityFighter fighter;

    /// <summary>
    /// _unlockAt is shown plus one, so a value of 0 renders as the UNLOCKED_AT text followed by 1;
    /// an empty slot is drawn locked when _isAvailableSlot is false.
    /// </summary>
    public void Open(CityFighter _fighter, bool _isAvailableSlot, int _unlockAt)
    {
        bool hasFighter = _fighter != null;
        // Exactly one of the fighter group and the empty slot is visible at a time.
        availableGrp.SetActive(hasFighter);
        emptySlot.gameObject.SetActive(!hasFighter);
        if (!hasFighter)
        {
            emptySlot.Initialize(!_isAvailableSlot, RebornLocalization.Get("UNLOCKED_AT") + " " + (_unlockAt + 1));
            return;
        }
        fighter = _fighter;
        FighterStats gladiatorStats = _fighter.GladiatorStats;
        gladiatorNameTxt.text = fighter.Data.name;
        powerTxt.text = gladiatorStats.GetPower(false).ToString();
        rankLvlTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(fighter.Data.GetMetaLevel(false));
        expSlider.value = fighter.Data.GetExpProgress(false, false);
        healthSlider.value = fighter.GetHealthProgress();
        gladiatorClassImg.sprite = FighterManager.Instance.GetClassSprite(fighter.Data.type);
        bool canLevelUp = fighter.Data.CanLevelUp();
        bool canPromote = fighter.Data.CanPromote();
        // The badge needs a possible level-up or promotion and no LEVELING_UP task already queued
        // for this fighter, so it hides while a level-up is under way.
        levelUpBadge.SetActive((canLevelUp || canPromote) && !TaskManager<TaskTypes>.Instance.HasTaskType(fighter, TaskTypes.LEVELING_UP));
        weaponBadge.Initialize(_fighter.Data, _fighter.GladiatorStats, SlotType.Generic);
        Task<TaskTypes> task = fighter.GetCurrentTask();
        if (task == null)
        {
            statusTxt.text = RebornLocalization.Get("STATUS_RESTING");
            statusImg.sprite = restingSp;
        }
        else
        {
            switch (task.type)
            {
                case TaskTypes.TRAINING: {
                        statusTxt.text = RebornLocalization.Get("GLADIATOR_TRAINING_STATUS");
                        statusImg.sprite = trainingSp;
                        break;
                    }
                case TaskTypes.HEALING: {
                        statusTxt.text = RebornLocalization.Get("GLADIATOR_HEALING_STATUS");
                        statusImg.sprite = healingSp;
                        break;
                    }
                case TaskTypes.LEVELING_UP: {
                        statusTxt.text = RebornLocalization.Get("TRAINING_LEVELING_UP");
                        statusImg.sprite = trainingSp;
                        break;
                    }
                // Any other task type leaves the gladiator free, so it reads as resting.
                default: {
                        statusTxt.text = RebornLocalization.Get("STATUS_RESTING");
                        statusImg.sprite = restingSp;
                        break;
                    }
            }
        }
        // The refresh runs before the enabled check, so the check sees the thumbnail's state after
        // the refresh and decides whether to snapshot now or wait for onShow.
        gladiatorThumb.GetComponent<ScrollAutoHideElement>().ForceRefresh();
        if (gladiatorThumb.enabled)
        {
            SetThumbnail();
        }
        // SetThumbnail also runs on every later show of the thumbnail; Close removes this handler
        // and the click handler with matching delegates.
        gladiatorThumb.onShow += new Thumbnail.OnShowHideEvent(SetThumbnail);
        btn.OnClickEvent += new RebornButton.SourceDelegate(OnFighterTouch);
    }

    /// <summary>
    /// Builds a fighter filter for an item. Helmet and both util slots match the item's canBeUsedBy
    /// type, and each weapon kind maps to one fixed fighter type, with one-hand and shield both
    /// mapping to SWORD_SHIELD. Any other equip type returns null.
    /// </summary>
    private Predicate<FighterData> GetFilterItems(EquipableItemPrefab _itemPrefab)
    {
        Predicate<FighterData> predicate = null;
        switch (_itemPrefab.equipmentInfo.type)
        {
            case EquipableType.HELMET:
                {
                    predicate = (FighterData x) => x.type == _itemPrefab.equipmentInfo.canBeUsedBy;
                    break;
                }
            case EquipableType.UTIL1:
                {
                    predicate = (FighterData x) => x.type == _itemPrefab.equipmentInfo.canBeUsedBy;
                    break;
                }
            case EquipableType.UTIL2:
                {
                    predicate = (FighterData x) => x.type == _itemPrefab.equipmentInfo.canBeUsedBy;
                    break;
                }
            case EquipableType.DUAL:
                {
                    predicate = (FighterData x) => x.type == FighterTypes.DUAL_WEAPON;
                    break;
                }
            case EquipableType.ONEHAND:
                {
                    predicate = (FighterData x) => x.type == FighterTypes.SWORD_SHIELD;
                    break;
                }
            case EquipableType.SHIELD:
                {
                    predicate = (FighterData x) => x.type == FighterTypes.SWORD_SHIELD;
                    break;
                }
            case EquipableType.SPEAR:
                {
                    predicate = (FighterData x) => x.type == FighterTypes.SPEAR;
                    break;
                }
            case EquipableType.TWOHANDS:
                {
                    predicate = (FighterData x) => x.type == FighterTypes.TWO_HANDED;
                    break;
                }
            default:
                {
                    break;
                }
        }
        return predicate;
    }

    public void Close()
    {
        // The thumbnail and async request exist only once a fighter has been set, so teardown of
        // both is skipped when none was.
        if (fighter != null)
        {
            gladiatorThumb.DestroyThumbnail();
            FighterManager.Instance.RemoveAsyncRequest(GetAsyncId());
        }
        gladiatorThumb.onShow -= new Thumbnail.OnShowHideEvent(SetThumbnail);
        btn.OnClickEvent -= new RebornButton.SourceDelegate(OnFighterTouch);
    }

    /// <summary>
    /// One id shared by SetThumbnail and Close, so the same request is checked, started and
    /// removed; fighter id 42 gives "42_AVAILABLE_FIGHTER".
    /// </summary>
    private string GetAsyncId()
    {
        return fighter.Data.id + "_AVAILABLE_FIGHTER";
    }

    private void OnFighterTouch(GameObject _source)
    {
        CityHud.Instance.FighterWindow.OpenWithOwnedFighter(fighter);
    }

    private void SetThumbnail()
    {
        // A request with this id still pending means a snapshot is already on its way, so repeated
        // show events do not start another instantiation.
        if (FighterManager.Instance.IsRequesting(GetAsyncId()))
        {
            return;
        }
        // Requests the visual and city prefabs; the callback turns on the spawned object's
        // Animator before the snapshot is taken under the USER_FIGHTERS_WINDOW key.
        FighterManager.Instance.InstantiateAsyncFighter(GetAsyncId(), fighter.Data, true, false, (GameObject go, FighterData data) => {
            go.GetComponent<Animator>().enabled = true;
            gladiatorThumb.TakeSnapshot(fighter.Data.id, go, "USER_FIGHTERS_WINDOW", true, new Vector2(), false);
        }, null, new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY });
    }
}
