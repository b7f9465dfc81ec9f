/*
 * Skill panel that, after the base show, writes the skill's localized name and its description for
 * the button's level, then appends a localized active or passive tag.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class SkillTooltip : FENLAREXTooltip
{
    public Text title;
    public Text descr;

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, System.Action _doAnimation)
    {
        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);

        SkillTooltipButton skillBtn = _target.GetComponent<SkillTooltipButton>();

        // With no skill set, the panel closes at once and Show returns null.
        if(skillBtn.skill == null)
        {
            Hide(false);
            return null; // Validation to avoid showing the tooltip if there's no skill
        }

        if(skillBtn != null)
        {
            title.text = RebornLocalization.Get(skillBtn.skill.nameKey);
            // The skill builds its description text for skillLvl, and that text is then passed
            // through the localizer.
            descr.text = RebornLocalization.Get(skillBtn.skill.GetLocalizedDescriptionWithValues(skillBtn.skillLvl));

            // The tag is appended straight after the description with no separator, so any spacing
            // must come from the localized strings.
            string activeOrPassive = !skillBtn.skill.IsActive()?  RebornLocalization.Get("PASSIVE_SKILL_TOOLTIP") : RebornLocalization.Get("ACTIVE_SKILL_TOOLTIP");             
            descr.text+=activeOrPassive;
        }

        return toolTip;
    }
}
