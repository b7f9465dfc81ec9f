using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill row of the fighter tooltip.
/// </summary>
public class SkillInfo : MonoBehaviour
{
    public Image icon;
    public Text nameTxt;
    public Text levelTxt;

    /// <summary>
    /// _level is shown as given.
    /// </summary>
    public void Initialize(SkillScriptableObject _skill, int _level)
    {
        icon.sprite = _skill.spriteIcon;
        nameTxt.text = RebornLocalization.Get(_skill.nameKey);
        levelTxt.text = _level.ToString();
    }
}
