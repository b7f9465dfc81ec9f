using System;

/// <summary>
/// The saved data of a weapon or armour piece.
/// </summary>
[Serializable]
public class EquipableItemData : GenericItemData
{
    public int forgeLevel;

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
}
