/// <summary>
/// Level-up costs and times, one entry for each gladiator meta level.
/// </summary>
public class TrainingLevelUpTraskProperty : FENLAREXTaskProperty
{
    public TaskRequirement[] requirements;
}
