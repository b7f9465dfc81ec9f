using System.Collections.Generic;

/// <summary>
/// How a match ended: who won, and each round's winner and loser with their fighters' results.
/// </summary>
public class MatchResult
{
    /// <summary>
    /// One fighter's result in a round, or over the whole match once the rounds are merged.
    /// </summary>
    public class FighterResult
    {
        /// <summary>
        /// Why the fighter got the XP it got: its damage in the fight, no more than what fills its
        /// level (the rest is lost until it levels up), or a boss's fixed reward.
        /// </summary>
        public enum XpGainReason
        {
            Combat,
            LevelClamped,
            Boss
        }

        public string fighterId;
        public int xp;
        public XpGainReason xpGainReason;
        /// <summary>
        /// Progress in the fighter's level after the fight: 1 when the level is full.
        /// </summary>
        public float currentLevelProgress;
        public float normalizedHealth;
        /// <summary>
        /// Health after the fight less health before, e.g. -0.25.
        /// </summary>
        public float healthProgressDiff;
        /// <summary>
        /// The fight started the fighter's training loss time over.
        /// </summary>
        public bool trainingLossRefreshedFeedback;
    }

    /// <summary>
    /// One round: the winning player and both sides' fighters, by fighter id.
    /// </summary>
    public class RoundResult
    {
        public string winnerId;
        public Dictionary<string, FighterResult> winnerFightersResults = new Dictionary<string, FighterResult>();
        public Dictionary<string, FighterResult> loserFighterResults = new Dictionary<string, FighterResult>();

        public bool IAmTheWinner(string _userId)
        {
            return winnerId == _userId;
        }
    }

    public MatchSnapshot matchSnapshot;
    public List<RoundResult> roundResults = new List<RoundResult>();
    public string winnerId;

    public MatchResult(MatchSnapshot _matchSnapshot)
    {
        matchSnapshot = _matchSnapshot;
    }

    /// <summary>
    /// Whether the player of the snapshot won the match.
    /// </summary>
    public bool IAmTheWinner()
    {
        return winnerId == matchSnapshot.playerInfo.id;
    }

    public RoundResult GetRoundResult(int _index)
    {
        return roundResults[_index];
    }

    /// <summary>
    /// A new dictionary with one result for each of that player's fighters over all rounds: the XP
    /// and the health change added up, the rest as the last round left it.
    /// </summary>
    public Dictionary<string, FighterResult> GetMergeRoundsFighterResults(string _playerId)
    {
        Dictionary<string, FighterResult> merged = new Dictionary<string, FighterResult>();
        foreach (RoundResult round in roundResults)
        {
            Dictionary<string, FighterResult> side = round.IAmTheWinner(_playerId) ? round.winnerFightersResults : round.loserFighterResults;
            foreach (KeyValuePair<string, FighterResult> pair in side)
            {
                if (!merged.TryGetValue(pair.Key, out FighterResult total))
                {
                    total = new FighterResult();
                    total.fighterId = pair.Key;
                    merged.Add(pair.Key, total);
                }
                total.xp += pair.Value.xp;
                total.healthProgressDiff += pair.Value.healthProgressDiff;
                total.xpGainReason = pair.Value.xpGainReason;
                total.currentLevelProgress = pair.Value.currentLevelProgress;
                total.normalizedHealth = pair.Value.normalizedHealth;
                total.trainingLossRefreshedFeedback |= pair.Value.trainingLossRefreshedFeedback;
            }
        }
        return merged;
    }
}
