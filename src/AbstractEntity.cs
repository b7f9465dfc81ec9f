using UnityEngine;

/// <summary>
/// Something in the city that tasks can target: a building or a gladiator.
/// </summary>
public class AbstractEntity : MonoBehaviour
{
    /// <summary>
    /// The unique id of this entity, by which tasks find it again after a load.
    /// </summary>
    public virtual string GetId()
    {
        return name;
    }

    /// <summary>
    /// How many tasks may run on this entity at the same time.
    /// </summary>
    public virtual int GetMaxActivesTasks()
    {
        return 1;
    }
}
