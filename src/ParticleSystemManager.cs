using UnityEngine;

/// <summary>
/// Plays one-shot particle effects: each Emit makes a copy of the effect that is removed once it
/// has played.
/// </summary>
public class ParticleSystemManager : MonoBehaviour
{
    private static readonly float EFFECT_LIFETIME = 3.0f;

    public static ParticleSystemManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the effect at the position. Nothing plays when the prefab is null. _flag is passed by
    /// some callers; it changes nothing here.
    /// </summary>
    public void Emit(GameObject _prefab, Vector3 _position, bool _flag = false)
    {
        if (_prefab == null)
            return;
        GameObject effect = Instantiate(_prefab, _position, Quaternion.identity);
        Destroy(effect, EFFECT_LIFETIME);
    }
}
