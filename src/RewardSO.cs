using UnityEngine;

/// <summary>
/// A kind of reward (a resource, an orb, an item) that a RewardCollection grants in a quantity.
/// Registries key rewards by the instance, so two assets never merge.
/// </summary>
public abstract class RewardSO : ScriptableObject
{
    /// <summary>
    /// Grants the collection's quantity; _context tells the tracking where it came from.
    /// </summary>
    public abstract void ApplyReward(RewardCollection _reward, string _context);

    /// <summary>
    /// Null or empty when the collection can be granted, otherwise the localized reason. With
    /// _force, a reward that fits in part passes.
    /// </summary>
    public abstract string CanApplyReward(RewardCollection _reward, bool _force);

    /// <summary>
    /// The Resources path the reward is loaded back from (RewardCollection.LoadAndIni); the key
    /// of the saved pending rewards.
    /// </summary>
    public abstract string GetResourcesPath();

    public abstract AudioClip GetAudioClip();

    /// <summary>
    /// The reward's icon; none unless the kind of reward has one.
    /// </summary>
    public virtual Sprite GetSprite()
    {
        return null;
    }
}
