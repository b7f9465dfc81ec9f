using System;

/// <summary>
/// The saved data of an item the user owns.
/// </summary>
[Serializable]
public class GenericItemData
{
    public string id;
    /// <summary>
    /// Resources path of the item's definition prefab.
    /// </summary>
    public string objPath;

    /// <summary>
    /// A new item of that definition, with a new id.
    /// </summary>
    public GenericItemData(string _objPath)
    {
        id = Guid.NewGuid().ToString();
        objPath = _objPath;
    }
}
