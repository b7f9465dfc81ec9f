using System;

/// <summary>
/// An amount of one of the game's resources.
/// </summary>
[Serializable]
public class FENLAREXResourcesCollection : ResourcesCollection<ResourceTypes>
{
    public FENLAREXResourcesCollection(ResourceTypes _type, int _quantity)
    {
        type = _type;
        quantity = _quantity;
    }

    /// <summary>
    /// For JsonUtility.
    /// </summary>
    public FENLAREXResourcesCollection()
    {
    }
}
