using System;
using System.Collections.Generic;

/// <summary>
/// The user's game state that the managers keep and the save holds.
/// </summary>
[Serializable]
public class GameData
{
    /// <summary>
    /// Resource amounts, kept by FENLAREXResourcesManager.
    /// </summary>
    public List<FENLAREXResourcesCollection> resources = new List<FENLAREXResourcesCollection>();

    /// <summary>
    /// Orb amounts, kept by OrbManager.
    /// </summary>
    public List<OrbCollection> orbs = new List<OrbCollection>();

    /// <summary>
    /// Running tasks, kept by TaskManager.
    /// </summary>
    public List<Reborn.TaskManaging.Task<TaskTypes>> tasks = new List<Reborn.TaskManaging.Task<TaskTypes>>();

    /// <summary>
    /// The city's buildings as CityManager.Save last wrote them.
    /// </summary>
    public List<BuildingData> buildings = new List<BuildingData>();

    /// <summary>
    /// The user's live-ops campaign records, kept by CampaignManager.
    /// </summary>
    public List<CampaignData> campaigns = new List<CampaignData>();

    public Inventory<EquipableItemData> armory = new Inventory<EquipableItemData>();
    public Inventory<ConsumableItemData> inventoryConsumable = new Inventory<ConsumableItemData>();

    public void AddArmorySlots(int _count)
    {
        armory.AddSlots(_count);
    }

    public void AddConsumableSlots(int _count)
    {
        inventoryConsumable.AddSlots(_count);
    }
}
