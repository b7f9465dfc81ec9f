using System;

/// <summary>
/// An amount of one resource. As a difference (available − cost), a negative quantity is a
/// shortfall.
/// </summary>
[Serializable]
public class ResourcesCollection<T>
{
    public T type;
    public int quantity;

    /// <summary>
    /// True when nothing is missing: the quantity is 0 or more.
    /// </summary>
    public static bool AllPositives(ResourcesCollection<T> _collection)
    {
        return _collection.quantity >= 0;
    }

    /// <summary>
    /// Sets a positive quantity to 0, so only the shortfall is left.
    /// </summary>
    public static void CleanPositives(ResourcesCollection<T> _collection)
    {
        if (_collection.quantity > 0)
        {
            _collection.quantity = 0;
        }
    }

    public static void CleanPositives(ResourcesCollection<T>[] _collections)
    {
        for (int i = 0; i < _collections.Length; i++)
        {
            CleanPositives(_collections[i]);
        }
    }
}
