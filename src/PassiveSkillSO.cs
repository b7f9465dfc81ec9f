using UnityEngine;

/// <summary>
/// A skill that works on its own. A silent one is not listed to the player.
/// </summary>
[CreateAssetMenu(menuName = "Rebel Factions/Fighters/New passive skill", fileName = "PassiveSkill")]
public class PassiveSkillSO : SkillScriptableObject
{
    public bool silently;

    public override bool IsActive()
    {
        return false;
    }
}
