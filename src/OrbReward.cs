/*
 * Grants orbs of a configured color and size to the orb manager and records the gain with the
 * event tracker. CanApplyReward never reports an error, so an orb reward can always be claimed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rebel Factions/Resources/New orbs reward", fileName = "OrbReward")]
public class OrbReward : RewardSO
{
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;

    public override Sprite GetSprite()
    {
        return OrbManager.Instance.GetSprite(orbColor, orbSize);
    }

    public override AudioClip GetAudioClip()
    {
        return OrbManager.Instance.orbSound;
    }

    public override void ApplyReward(RewardCollection _reward, string _context)
    {
        OrbManager.Instance.Add(OrbManager.GetKey(orbColor, orbSize), _reward.quantity, null);
        EventTracker.Instance.RegisterResourceFromReward(_reward, _context);
    }

    public override string GetResourcesPath()
    {
        // The path is "Orbs/" followed by this asset's name.
        return "Orbs/" + name;
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        return null;
    }

    public override string ToString()
    {
        return $"{orbColor} {orbSize}";
    }
}
