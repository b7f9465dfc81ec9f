using System;

/// <summary>
/// A chained match: stages played one after another, some of them checkpoints, each opening at a
/// headquarters level.
/// </summary>
[Serializable]
public class SerializableChainedMatch
{
    [Serializable]
    public class Stage
    {
        public MatchMode matchMode;
        public bool isCheckpoint;
        /// <summary>
        /// The headquarters level from which the stage can be played.
        /// </summary>
        public int minHqLevel;
        public int rounds = 1;

        public bool StageCanBePlayed(int _stageIdx, int _hqLevel)
        {
            return _hqLevel >= minHqLevel;
        }

        /// <summary>
        /// With _onlyPlayable, none while the headquarters level is too low.
        /// </summary>
        public int GetRoundsCount(bool _onlyPlayable, int _hqLevel)
        {
            return _onlyPlayable && _hqLevel < minHqLevel ? 0 : rounds;
        }
    }

    public Stage[] stages;

    /// <summary>
    /// All the stages, or with _onlyPlayable those that can be played at that headquarters level.
    /// </summary>
    public int GetStagesCount(bool _onlyPlayable, int _hqLevel)
    {
        int count = 0;
        for (int i = 0; i < stages.Length; i++)
        {
            if (!_onlyPlayable || stages[i].StageCanBePlayed(i, _hqLevel))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Whether a stage after _stageIdx can be played at that headquarters level.
    /// </summary>
    public bool ThereIsAnotherStage(int _stageIdx, int _hqLevel)
    {
        for (int i = _stageIdx + 1; i < stages.Length; i++)
        {
            if (stages[i].StageCanBePlayed(i, _hqLevel))
            {
                return true;
            }
        }
        return false;
    }
}
