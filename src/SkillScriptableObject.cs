using UnityEngine;

/// <summary>
/// A fighter skill. The assets are under Resources "Skills/Active/" or "Skills/Passive/", named
/// by the skill's id.
/// </summary>
[CreateAssetMenu(menuName = "Rebel Factions/Fighters/New skill", fileName = "Skill")]
public class SkillScriptableObject : ScriptableObject
{
    public string nameKey;
    public string descriptionKey;
    public Sprite spriteIcon;
    /// <summary>
    /// The skill's value at each level, from level 0; it fills {0} of the description.
    /// </summary>
    public float[] valuesPerLevel;

    /// <summary>
    /// The description with the value of the level.
    /// </summary>
    public string GetLocalizedDescriptionWithValues(int _level)
    {
        return RebornLocalization.Get(descriptionKey, valuesPerLevel[_level].ToString());
    }

    public virtual bool IsActive()
    {
        return true;
    }
}
