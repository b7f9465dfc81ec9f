using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The name plate over a fighter in a match.
/// </summary>
public class FighterNameInfo : MonoBehaviour
{
    public Text nameLabel;

    public CombatFighter Fighter
    {
        get { return GetComponentInParent<CombatFighter>(); }
    }

    void Start()
    {
        nameLabel.text = Fighter.Data.name;
    }
}
