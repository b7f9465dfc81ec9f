using UnityEngine;

/// <summary>
/// A stat as shown to the player: its icon. The assets are under Resources "Fighter Stats/",
/// named after their StatType.
/// </summary>
[CreateAssetMenu(menuName = "Rebel Factions/Fighters/New fighter stat", fileName = "FighterStat")]
public class FighterStatSO : ScriptableObject
{
    public const string RESOURCES_PATH = "Fighter Stats/";

    public Sprite sprite;
    public StatType statType;
}
