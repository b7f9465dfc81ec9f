using System;

/// <summary>
/// The saved data of a weapon or armour piece.
/// </summary>
[Serializable]
public class EquipableItemData : GenericItemData
{
    public int forgeLevel;
    /// <summary>
    /// A locked item can't be sold.
    /// </summary>
    public bool locked;

    public EquipableItemData(string _objPath) : base(_objPath)
    {
    }

    /// <summary>
    /// From 0, or from 1 with _humanReadable.
    /// </summary>
    public int GetForgeLevel(bool _humanReadable = false)
    {
        return _humanReadable ? forgeLevel + 1 : forgeLevel;
    }

    /// <summary>
    /// Locks the item and saves it, wherever it is kept.
    /// </summary>
    public void LockItem()
    {
        locked = true;
        CityManager.Instance.Save();
    }

    public void UnlockItem()
    {
        locked = false;
        CityManager.Instance.Save();
    }

    /// <summary>
    /// An item with more than one stat.
    /// </summary>
    public bool IsSpecial()
    {
        return FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(objPath).equipmentInfo.HasMoreThanOneStat();
    }
}
