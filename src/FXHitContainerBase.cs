using UnityEngine;

/// <summary>
/// Holds a fighter's effect sounds.
/// </summary>
public class FXHitContainerBase : MonoBehaviour
{
    /// <summary>
    /// One clip of the list at random; the list must not be empty.
    /// </summary>
    public AudioClip GetSoundClip(AudioClip[] _clips)
    {
        return _clips[Random.Range(0, _clips.Length)];
    }
}
