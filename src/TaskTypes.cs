/// <summary>
/// What a task does to its target.
/// </summary>
public enum TaskTypes
{
    NONE,
    PRODUCTION,
    UPGRADE,
    TRAINING,
    HEALING,
    LEVELING_UP
}
