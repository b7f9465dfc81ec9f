using UnityEngine;

/// <summary>
/// Holds the stats of the fighter on its object.
/// </summary>
public class FighterStatsMonobehaviourWrapper : MonoBehaviour
{
    public FighterStats fighterStats = new FighterStats();
}
