using System;

/// <summary>
/// A number of orbs of one colour and size.
/// </summary>
[Serializable]
public class OrbCollection
{
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;
    public int quantity;

    public OrbCollection(OrbManager.OrbColor _orbColor, OrbManager.OrbSize _orbSize, int _quantity)
    {
        orbColor = _orbColor;
        orbSize = _orbSize;
        quantity = _quantity;
    }

    /// <summary>
    /// For JsonUtility.
    /// </summary>
    public OrbCollection()
    {
    }
}
