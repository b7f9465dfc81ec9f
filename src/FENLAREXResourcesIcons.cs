using System;
using UnityEngine;

/// <summary>
/// The icon and the colour that show a resource.
/// </summary>
[Serializable]
public class FENLAREXResourcesIcons
{
    public ResourceTypes type;
    public Sprite sprite;
    public Color color = Color.white;
}
