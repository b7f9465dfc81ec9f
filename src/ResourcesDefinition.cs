using UnityEngine;

/// <summary>
/// Designer data of the resources: one icon and one options entry for each resource type.
/// </summary>
public class ResourcesDefinition : ScriptableObject
{
    public FENLAREXResourcesIcons[] icons;
    public ResourcesOptions<ResourceTypes>[] options;

    /// <summary>
    /// The icon of a resource, or null when it has none.
    /// </summary>
    public FENLAREXResourcesIcons GetResource(ResourceTypes _type)
    {
        for (int i = 0; i < icons.Length; i++)
        {
            if (icons[i].type == _type)
                return icons[i];
        }
        return null;
    }

    /// <summary>
    /// The options of a resource, or null when it has none.
    /// </summary>
    public ResourcesOptions<ResourceTypes> GetOption(ResourceTypes _type)
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (options[i].type == _type)
                return options[i];
        }
        return null;
    }
}
