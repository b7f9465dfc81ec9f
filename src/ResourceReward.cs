/*
 * Grants a quantity of one resource type through the resources manager and can block the claim
 * when capacity would be exceeded. ApplyReward also records the gain with the event tracker.
 * ApplyRewardWithParticleEffects passes a source transform and records nothing.
 */
using UnityEngine;

public class ResourceReward : RewardSO
{
    public ResourceTypes resourceType;

    public override void ApplyReward(RewardCollection _reward, string _context)
    {
        FENLAREXResourcesManager.Instance.TryAdd(resourceType, _reward.quantity, null, true);
        EventTracker.Instance.RegisterResourceFromReward(_reward, _context);
    }

    public void ApplyRewardWithParticleEffects(RewardCollection _reward, Transform _source)
    {
        FENLAREXResourcesManager.Instance.TryAdd(resourceType, _reward.quantity, _source, true);
    }

    public override Sprite GetSprite()
    {
        return FENLAREXResourcesManager.Instance.GetResourceIcon(resourceType).sprite;
    }

    public override AudioClip GetAudioClip()
    {
        return FENLAREXResourcesManager.Instance.GetResourceOption(resourceType).sound;
    }

    public override string GetResourcesPath()
    {
        return name;
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        string error = null;

        // Check capacity to know if we can claim the reward.
        float capacityDiff = FENLAREXResourcesManager.Instance.GetCapacityDiff(resourceType, _reward.quantity);
        // A negative difference is treated as not fitting. If its magnitude differs from the
        // quantity, force mode returns no error. If it equals the quantity, the error is returned
        // even with force. Example: quantity 100 with a difference of -30 passes under force, but
        // -100 does not.
        if (capacityDiff < 0)
        {
            // If not force mode, return an error to prevent any loss of resource.
            if (Mathf.Abs(capacityDiff) != _reward.quantity)
            {
                if (_force)
                {
                    return error;
                }
            }

            // The resource name is localized from the enum name prefixed with an underscore.
            string resourceName = RebornLocalization.Get("_" + resourceType.ToString());
            error = RebornLocalization.Get("RESOURCE_MAX_CAPACITY_ERROR", resourceName);
        }

        return error;
    }
}
