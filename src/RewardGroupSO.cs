using UnityEngine;

[CreateAssetMenu(menuName = "Rebel Factions/Rewards/New reward group")]
public class RewardGroupSO : ScriptableObject
{
    [SerializeField] public RewardSO[] rewards;

    /// <summary>
    /// Returns a random possible reward, whether there will be a reward granted or not.
    /// </summary>
    /// <returns></returns>
    public RewardSO GetRandom()
    {
        // The int Random.Range excludes the upper bound, so each entry is equally likely. An empty
        // array throws when indexed.
        return rewards[Random.Range(0, rewards.Length)];
    }
}
