using System;

/// <summary>
/// The saved data of a consumable.
/// </summary>
[Serializable]
public class ConsumableItemData : GenericItemData
{
    public ConsumableItemData(string _objPath) : base(_objPath)
    {
    }
}
