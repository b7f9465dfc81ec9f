/// <summary>
/// Heal costs and times, one entry for each gladiator meta level.
/// </summary>
public class HealingTaskProperty : FENLAREXTaskProperty
{
    public TaskRequirement[] requirements;
}
