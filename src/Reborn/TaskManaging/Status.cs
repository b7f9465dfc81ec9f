namespace Reborn.TaskManaging
{
    /// <summary>
    /// The state of a task. Only PROGRESS and PAUSED tasks are active; the others have left the
    /// TaskManager.
    /// </summary>
    public enum Status
    {
        PROGRESS,
        PAUSED,
        COMPLETED,
        QUICK_COMPLETED,
        CANCELLED
    }
}
