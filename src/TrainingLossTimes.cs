using System;

/// <summary>
/// How long a gladiator keeps a training level before losing it.
/// </summary>
[Serializable]
public class TrainingLossTimes
{
    /// <summary>
    /// Hours, by training level from 0 to maxTraining.
    /// </summary>
    public float[] hoursByTraining;
    /// <summary>
    /// Factor on those hours, by zero-based rank.
    /// </summary>
    public float[] factorByRank;

    /// <summary>
    /// Seconds the training level lasts. Example: 12 hours at rank factor 1.5 gives 64800.
    /// </summary>
    public float GetLossTime(int _metaLevel, int _training)
    {
        return hoursByTraining[_training] * factorByRank[_metaLevel / FighterManager.LEVELS_PER_RANK] * 3600f;
    }
}
