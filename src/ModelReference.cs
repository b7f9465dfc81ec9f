using System;

/// <summary>
/// An item's model, by its Resources path: a prefab, or a texture for 2D items.
/// </summary>
[Serializable]
public class ModelReference
{
    public string path;
}
