using UnityEngine;

/// <summary>
/// The device's quality settings and the limits that follow from them.
/// </summary>
public class QualitySettingsConfigurator : MonoBehaviour
{
    public static QualitySettingsConfigurator Instance { get; private set; }

    [SerializeField]
    private int maxNumberOfFightersInCity = 10;

    /// <summary>
    /// How many gladiator models the city shows at once.
    /// </summary>
    public int MaxNumberOfFightersInCity
    {
        get { return maxNumberOfFightersInCity; }
    }

    void Awake()
    {
        Instance = this;
    }
}
