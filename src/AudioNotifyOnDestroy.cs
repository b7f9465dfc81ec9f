using UnityEngine;

/// <summary>
/// Sits on a pooled AudioSource object. When the object is destroyed (a scene unload, for
/// instance) it asks the SoundManager to renew the lost slot of the pool.
/// </summary>
public class AudioNotifyOnDestroy : MonoBehaviour
{
    /// <summary>
    /// The slot number of the pooled source.
    /// </summary>
    public int number;

    private void OnDestroy()
    {
        // The manager itself is going away: nothing to renew.
        if (SoundManager.hasBeenDestroyed)
        {
            return;
        }
        SoundManager.Instance.RemoveAudioPool(GetComponent<AudioSource>(), this);
    }
}
