/*
 * Shows a skill icon with its level, or goes back to the sprite captured in Awake when the slot
 * has no skill. The optional SkillTooltipButton on the same object receives the skill and level,
 * and is interactable only while a skill is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailSkill : MonoBehaviour {
	
	public Image skillImg;
	public Text levelTxt;
	
	private Sprite originalSprite;
	private SkillTooltipButton skillTooltipButton;

	private void Awake() {
		// Must run before any Initialize replaces the sprite, or EmptySkill would restore the
		// wrong image.
		originalSprite = skillImg.sprite;
		skillTooltipButton = GetComponent<SkillTooltipButton>();
	}

	public void Initialize(SkillScriptableObject _skill, int _skillLvl) {
		skillImg.sprite = _skill.spriteIcon;
		levelTxt.transform.parent.gameObject.SetActive(true);
		// Levels are shown starting at one: a stored 0 displays "1".
		levelTxt.text = (_skillLvl + 1).ToString();
		
		if (skillTooltipButton != null){
			skillTooltipButton.btn.interactable = true;
			skillTooltipButton.skill = _skill;
			skillTooltipButton.skillLvl = _skillLvl;
		}
	}
	
	public void EmptySkill() {
		skillImg.sprite = originalSprite;
		levelTxt.transform.parent.gameObject.SetActive(false);

		if (skillTooltipButton != null){
			skillTooltipButton.btn.interactable = false;
		}
	}
}
