using System;

/// <summary>
/// The saved data of a weapon or armour piece.
/// </summary>
[Serializable]
public class EquipableItemData : GenericItemData
{
}
