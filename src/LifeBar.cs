using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The health bar over a fighter in a match.
/// </summary>
public class LifeBar : MonoBehaviour
{
    public Slider bar;

    public CombatFighter Fighter
    {
        get { return GetComponentInParent<CombatFighter>(); }
    }

    void Update()
    {
        bar.value = Fighter.Data.normalizedHealth;
    }
}
