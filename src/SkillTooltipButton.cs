/*
 * Tooltip button holding a skill and level for SkillTooltip. It shows the skill's icon and level
 * number when those UI parts are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTooltipButton : FENLAREXTooltipButton
{
    public SkillScriptableObject skill;
    public int skillLvl;
    public Image skillImg;
    public Text levelTxt;

    public void Initialize(SkillScriptableObject _skill, int _skillLvl)
    {
        if(skillImg != null)
        {
            skillImg.sprite = _skill.spriteIcon;
        }

        if(levelTxt != null)
        {
            // Levels are stored from zero and shown from one: a stored level of 2 reads 3.
            levelTxt.text = (_skillLvl + 1).ToString();
        }
        skill = _skill;
        skillLvl = _skillLvl;
    }
}
