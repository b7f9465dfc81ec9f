using System;
using UnityEngine;

/// <summary>
/// Training costs and times, one entry for each gladiator meta level. Each training already done
/// makes the next one longer and dearer.
/// </summary>
public class TrainingTaskProperty : FENLAREXTaskProperty
{
    [Serializable]
    public class TaskBaseRequirements
    {
        public FENLAREXResourcesCollection cost;
        public float time;
        /// <summary>
        /// Share added to time and cost by each training done. Example: 0.5 makes the third
        /// training (2 done) twice the base.
        /// </summary>
        public float increasePerTraining;

        public float GetTaskTime(int _training, float _timeFactor)
        {
            return time * (1f + _training * increasePerTraining) * _timeFactor;
        }

        public FENLAREXResourcesCollection GetTaskCost(int _training)
        {
            return new FENLAREXResourcesCollection(cost.type, Mathf.CeilToInt(cost.quantity * (1f + _training * increasePerTraining)));
        }
    }

    public TaskBaseRequirements[] requirements;
}
