/*
 * Keeps the city HUD's notification badges in step with game state. The badges count overflowing
 * armory items, volatile items that would upgrade a fighter, fighters needing healing, fighters
 * able to level up or promote, and pending normal and gift rewards. When the scene is initialized
 * for the local user, it computes every count, subscribes to the events that recompute them and
 * wires each badge's click to open its window. In another user's city, all six badges are hidden
 * instead. Scene exit removes the subscriptions. The weapon count also records the single fighter
 * that every found upgrade fits, so its click can open that fighter directly.
 */
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;

public class FENLAREXCityNotifications : MonoBehaviour
{
    public NotificationButton armory;
    public NotificationButton weapon;
    public NotificationButton infirmary;
    public NotificationButton level;

    public NotificationButton pendingRewards;
    public NotificationButton pendingGiftRewards;

    /// <summary>
    /// Set by UpdateWeaponNotifications only when every counted item picks the same fighter as its
    /// first match; otherwise null, which makes the weapon click fall back to the gladiator list.
    /// </summary>
    private FighterData fighterToEquip;

    private void Awake()
    {
        GameFSM.SceneInitialized += SubscribeToEvents;
        GameFSM.SceneExit += OnSceneExit;
    }

    #region EVENT_MANAGEMENT

    private void SubscribeToEvents(UserInfo _userInfo)
    {
        // Removed on the first call, so a later scene initialization cannot add the handlers a
        // second time.
        GameFSM.SceneInitialized -= SubscribeToEvents;
        // Compares the loaded city's owner with the saved user: only the player's own city gets
        // live counts and click handlers.
        if (_userInfo.GetUserId(false) == GameFSM.userSaveGame.user.GetUserId(false))
        {
            UpdateArmoryNotifications();
            UpdateGladiatorLevelNotification();
            UpdateWeaponNotifications();
            UpdateInfirmaryNotifications();
            // The flag is ignored by UpdatePendingRewards; it only fits the event's signature.
            UpdatePendingRewards(false);

            TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleTaskComplete;

            GameFSM.gameData.armory.OnItemAdded += UpdateArmoryNotifications;
            GameFSM.gameData.armory.OnItemRemoved += UpdateArmoryNotifications;
            GameFSM.gameData.armory.OnItemRemoved += WeaponNotifications_ItemRemoved;
            Forge.OnItemForged += Forge_OnItemForged;
            FighterManager.Instance.OnAddExpHandler += UpdateGladiatorLevelNotification;
            FighterManager.Instance.OnHealthModified += UpdateInfirmaryNotifications;
            CityHud.Instance.armoryWindow.OnArmoryOpen += ClearVolatileArmory;
            FighterDetailItemsOverlay.OnWeaponsViewed += ClearVolatileWeapons;
            GameFSM.gameData.OnPendingRewardsModified += UpdatePendingRewards;
            CityManager.Instance.OnGladiatorSold += CityManager_Instance_OnGladiatorSold;

            armory.button.OnClickEvent += OpenArmory;
            level.button.OnClickEvent += OpenGladiators;
            weapon.button.OnClickEvent += OpenGladiatorsEquipment;
            infirmary.button.OnClickEvent += OpenInfirmary;
            pendingRewards.button.OnClickEvent += OpenRewardsWindow;
            pendingGiftRewards.button.OnClickEvent += OpenGiftRewardsWindow;
        }
        else
        {
            weapon.Initialize(false);
            infirmary.Initialize(false);
            level.Initialize(false);
            armory.Initialize(false);
            pendingRewards.Initialize(false);
            pendingGiftRewards.Initialize(false);
        }
    }

    private void OnSceneExit()
    {
        // Removing a handler that was never added is a no-op for C# events, so this also works
        // after the visited-city branch. The singleton instances are checked for null first, so
        // exit still works when one of them is gone.
        GameFSM.SceneExit -= OnSceneExit;
        GameFSM.gameData.armory.OnItemAdded -= UpdateArmoryNotifications;
        GameFSM.gameData.armory.OnItemRemoved -= UpdateArmoryNotifications;
        GameFSM.gameData.armory.OnItemRemoved -= WeaponNotifications_ItemRemoved;
        GameFSM.gameData.OnPendingRewardsModified -= UpdatePendingRewards;
        Forge.OnItemForged -= Forge_OnItemForged;
        if (FighterManager.Instance != null)
        {
            FighterManager.Instance.OnAddExpHandler -= UpdateGladiatorLevelNotification;
            FighterManager.Instance.OnHealthModified -= UpdateInfirmaryNotifications;
        }
        if (CityHud.Instance != null)
        {
            CityHud.Instance.armoryWindow.OnArmoryOpen -= ClearVolatileArmory;
            FighterDetailItemsOverlay.OnWeaponsViewed -= ClearVolatileWeapons;
        }

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleTaskComplete;
        }
        if (CityManager.Instance != null)
        {
            CityManager.Instance.OnGladiatorSold -= CityManager_Instance_OnGladiatorSold;
        }
        armory.button.OnClickEvent -= OpenArmory;
        level.button.OnClickEvent -= OpenGladiators;
        weapon.button.OnClickEvent -= OpenGladiatorsEquipment;
        infirmary.button.OnClickEvent -= OpenInfirmary;
        pendingRewards.button.OnClickEvent -= OpenRewardsWindow;
        pendingGiftRewards.button.OnClickEvent -= OpenGiftRewardsWindow;
    }
    #endregion // EVENT_MANAGEMENT

    public void ClearVolatileArmory()
    {
        // Empties the shared static volatile list when the armory window opens; the weapon badge
        // is not recounted here.
        FENLAREXEquipableItemManager.volatileItems.Clear();
    }

    public void ClearVolatileWeapons(EquipableType type = EquipableType.NONE)
    {
        // When IsWeaponUtilOrHelmet rejects the type, nothing is removed but the weapon badge is
        // still recounted.
        if (FENLAREXEquipableItemManager.IsWeaponUtilOrHelmet(type))
        {
            // Removes every volatile item whose prefab type, looked up through the item's objPath,
            // equals the viewed type.
            FENLAREXEquipableItemManager.volatileItems.RemoveAll(x => type == FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(x.objPath).equipmentInfo.type);
        }
        UpdateWeaponNotifications();
    }

    /// <summary>
    /// Unlike ClearVolatileWeapons, this does not recount the weapon badge itself.
    /// </summary>
    public void ClearVolatileWeaponsList(List<EquipableItemData> _itemsList)
    {
        foreach (EquipableItemData item in _itemsList)
        {
            EquipableType itemType = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath).equipmentInfo.type;
            if (FENLAREXEquipableItemManager.IsWeaponUtilOrHelmet(itemType))
            {
                // List.Remove drops the first entry equal to item and does nothing if none
                // matches.
                FENLAREXEquipableItemManager.volatileItems.Remove(item);
            }
        }
    }

    /// <summary>
    /// Handles one item taken out of the armory; null is ignored and types outside weapon, utility
    /// or helmet stay in the list.
    /// </summary>
    public void ClearVolatileWeapon(GenericItemData _item)
    {
        if (_item != null)
        {
            EquipableType itemType = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath).equipmentInfo.type;
            if (FENLAREXEquipableItemManager.IsWeaponUtilOrHelmet(itemType))
            {
                FENLAREXEquipableItemManager.volatileItems.Remove(_item);
            }
        }
    }

    #region TASK
    void HandleTaskAdded(Task<TaskTypes> _task)
    {
        // A new healing task takes its fighter out of the infirmary count. A level-up task changes
        // both the level count and the infirmary count, because the infirmary count also skips
        // fighters that are leveling up.
        if (_task.type == TaskTypes.HEALING)
        {
            UpdateInfirmaryNotifications();
        }
        else if (_task.type == TaskTypes.LEVELING_UP)
        {
            UpdateGladiatorLevelNotification();
            UpdateInfirmaryNotifications();
        }
    }

    void HandleTaskComplete(Task<TaskTypes> _task)
    {
        // Only a finished level-up changes a count here; finished healing tasks are not handled.
        if (_task.type == TaskTypes.LEVELING_UP)
        {
            UpdateGladiatorLevelNotification();
        }
    }

    #endregion // TASK

    #region FIGHTER_MANAGER

    /// <summary>
    /// Selling a gladiator can change all three fighter-based counts.
    /// </summary>
    void CityManager_Instance_OnGladiatorSold(FighterData _fighter)
    {
        UpdateWeaponNotifications();
        UpdateInfirmaryNotifications();
        UpdateGladiatorLevelNotification();
    }

    void WeaponNotifications_ItemRemoved(ItemSlot<EquipableItemData> _item)
    {
        if (_item != null)
        {
            // Taking an item out of the volatile list here does not itself recount the weapon
            // badge.
            ClearVolatileWeapon(_item.itemData);
        }
    }

    void Forge_OnItemForged(EquipableItemData _item, List<EquipableItemData> _secondaryItems)
    {
        // Only the secondary items are cleared; the forged item is left untouched.
        ClearVolatileWeaponsList(_secondaryItems);
    }

    public void OpenArmory(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "Armory", "Notification");
        Building armoryBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.ARMORY);
        // A level above zero is taken as the building existing; otherwise a localized error asks
        // the player to build it.
        if (armoryBuilding != null && armoryBuilding.GetLevel() > 0)
            CityHud.Instance.armoryWindow.Open(armoryBuilding);
        else
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_ARMORY"), true);
    }

    public void OpenGladiators(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "GladiatorResidence", "Notification");
        Building gladResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        if (gladResidence != null && gladResidence.GetLevel() > 0)
            CityHud.Instance.userFightersWindow.Open(gladResidence, null, "Notification Button");
        else
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_RESIDENCE"), true);
    }

    public void OpenInfirmary(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "Infirmary", "Notification");
        Building infirmaryBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY);
        if (infirmaryBuilding != null && infirmaryBuilding.GetLevel() > 0)
            CityHud.Instance.infirmaryWindow.Open(CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY), null, "Notification Button");
        else
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_INFIRMARY"), true);
    }

    public void OpenGladiatorsEquipment(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "BetterEquipment", "Notification");
        // Opens the one fighter all upgrades fit, if UpdateWeaponNotifications found one;
        // otherwise it opens the gladiator list, which checks that the residence is built.
        if (fighterToEquip != null)
            CityHud.Instance.FighterWindow.OpenWithOwnedFighter((CityFighter)CityManager.Instance.GetEntity(fighterToEquip.id));
        else
            OpenGladiators(_sender);
    }

    private void OpenRewardsWindow(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("Button", "ClaimRewards", "Notification");
        // Opens on the first pending reward; false here and true below mirror which of the two
        // badges was clicked.
        CityHud.Instance.OpenPendingRewardsWindow(GameFSM.gameData.GetFirstPendingReward(false));
    }

    private void OpenGiftRewardsWindow(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("Button", "ClaimGiftRewards", "Notification");
        CityHud.Instance.OpenPendingGiftsRewardsWindow(GameFSM.gameData.GetFirstPendingReward(true));
    }

    // Sets the new number on the Button
    public void UpdateArmoryNotifications(ItemSlot<EquipableItemData> _item = null)
    {
        // The item argument only fits the armory events and is ignored. Three overflow items show
        // a badge with "3"; zero hides it.
        int overflowCount = GameFSM.gameData.armory.GetAllOverflowItems().Count;
        if (armory != null)
        {
            armory.Initialize(overflowCount > 0, overflowCount.ToString());
        }
        // Also recounts the weapon badge, so every armory add or remove refreshes both badges.
        UpdateWeaponNotifications();
    }

    public void UpdateWeaponNotifications()
    {
        int found = 0;
        // Reset on each pass, so a fighter chosen earlier does not stay once it is no longer the
        // only match.
        fighterToEquip = null;
        foreach (EquipableItemData item in FENLAREXEquipableItemManager.volatileItems)
        {
            // Exact type check: items whose runtime type is a subclass of EquipableItemData are
            // skipped.
            if (item.GetType() == typeof(EquipableItemData))
            {
                var prefabData = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
                List<CityFighter> cityFighters = CityManager.Instance.GetAllFighters();
                bool isUpgradeForAFighter = false;
                foreach (CityFighter cf in cityFighters)
                {
                    var slots = cf.Data.inventory.GetSlotsByType(prefabData.equipmentInfo.slotType).ToArray();
                    // Fighters with no slot of this item's slot type are skipped; only the first
                    // matching slot is looked at.
                    if (slots == null || slots.Length == 0) continue;
                    var slot = slots[0];
                    if (!cf.Data.CanEquip(prefabData))
                    {
                        continue;
                    }
                    bool isBetter = false;
                    if (slot.itemData != null)
                    {
                        // A positive result from IsFighterBetterEquipped counts as an improvement;
                        // an empty slot always counts as one.
                        isBetter = FighterManager.Instance.IsFighterBetterEquipped(cf.Data, cf.GladiatorStats, prefabData.equipmentInfo, item) > 0;
                    }
                    else
                    {
                        isBetter = true;
                    }
                    if (isBetter)
                    {
                        // Example: items A and B both first fit fighter F, so A sets F and B keeps
                        // it. If B first fits G instead, fighterToEquip becomes null. It stays
                        // null for the rest of the pass, because found is then above zero.
                        if (fighterToEquip == null && found == 0)
                        {
                            fighterToEquip = cf.Data;
                        }
                        else if (fighterToEquip != cf.Data)
                        {
                            fighterToEquip = null;
                        }
                        isUpgradeForAFighter = true;
                        // Stops at the first fighter the item improves, so each item is counted at
                        // most once however many fighters it suits.
                        break;
                    }
                }
                if (isUpgradeForAFighter)
                {
                    ++found;
                }
            }
        }
        if (weapon != null)
        {
            // The badge shows the number of upgrade items, not the number of fighters.
            weapon.Initialize(found > 0, found.ToString());
        }
    }

    // Sets the new number on the Button
    public void UpdateInfirmaryNotifications(FighterData _fighter = null, float _newHealth = 0)
    {
        int fightersNeedingHealing = 0;
        foreach (CityFighter fighter in CityManager.Instance.fighterEntities)
        {
            // A fighter counts when it is not healed and has neither a healing nor a level-up
            // task; the method's arguments only fit the health event and are ignored.
            if (!fighter.Data.IsHealed() && !TaskManager<TaskTypes>.Instance.HasTaskType(fighter, TaskTypes.HEALING) && !TaskManager<TaskTypes>.Instance.HasTaskType(fighter, TaskTypes.LEVELING_UP))
            {
                ++fightersNeedingHealing;
            }
        }
        if (infirmary != null)
            infirmary.Initialize(fightersNeedingHealing > 0, fightersNeedingHealing.ToString());
    }

    // Sets the new number on the Button
    public void UpdateGladiatorLevelNotification(FighterData _gladiator = null, int _addedXP = 0)
    {
        int foundGladiators = 0;
        foreach (CityFighter fighter in CityManager.Instance.fighterEntities)
        {
            // A fighter that can level up or promote counts once, unless it already has a level-up
            // task; the arguments only fit the experience event.
            if (fighter.Data.CanLevelUp() || fighter.Data.CanPromote())
            {
                if (!TaskManager<TaskTypes>.Instance.HasTaskType(fighter, TaskTypes.LEVELING_UP))
                {
                    ++foundGladiators;
                }
            }
        }
        if (level != null)
            level.Initialize(foundGladiators > 0, foundGladiators.ToString());
    }

    // Sets the new number on the Button
    public void UpdatePendingRewards(bool _removed)
    {
        // The event flag is ignored; both counts are read fresh from gameData on every call.
        int numRewards = GameFSM.gameData.pendingRewards.Count;
        if (pendingRewards != null)
            pendingRewards.Initialize(numRewards > 0, numRewards.ToString());
        int numRewardsFromGifts = GameFSM.gameData.pendingRewardsFromGifts.Count;
        if (pendingGiftRewards != null)
            pendingGiftRewards.Initialize(numRewardsFromGifts > 0, numRewardsFromGifts.ToString());
    }
    #endregion // FIGHTER_MANAGER
}
