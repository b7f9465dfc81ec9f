using UnityEngine;

namespace Reborn.TaskManaging
{
    /// <summary>
    /// Designer data of a kind of task (costs, times, levels), handed to TaskManager.CreateTask.
    /// The game's subclasses hold the data.
    /// </summary>
    public class TaskProperty : ScriptableObject
    {
    }
}
