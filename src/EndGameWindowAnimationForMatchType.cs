using DG.Tweening;
using UnityEngine;

/// <summary>
/// The end screen's extra reveal for the matches of one event type.
/// </summary>
public abstract class EndGameWindowAnimationForMatchType : MonoBehaviour
{
    /// <summary>
    /// The name of the event type whose matches show this reveal.
    /// </summary>
    public string matchType;

    /// <summary>
    /// Builds the reveal for the result; null when there is nothing to show.
    /// </summary>
    public abstract Sequence CustomAnimation(MatchResult _result);
}
